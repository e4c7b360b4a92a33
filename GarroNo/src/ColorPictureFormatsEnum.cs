namespace GarroNo
{
	using System;


	/// <summary>
	///	Types of color picture formats.
	/// </summary>
	[Flags]
	public enum ColorPictureFormatsEnum
	{
		/// <summary>
		///	JPEG image
		/// </summary>
		CPF_Jpeg = 0x00000001,

		/// <summary>
		///	ZIP image
		/// </summary>
		CPF_Zip = 0x00000002,

		/// <summary>
		///	LZW image
		/// </summary>
		CPF_LZW = 0x00000004,

		/// <summary>
		///	Jpeg2000 image
		/// </summary>
		CPF_J2K = 0x00000008,

		/// <summary>
		///	PNG image
		/// </summary>
		CPF_Png = 0x00000010,


		/// <summary>
		///	Auto detect image type
		/// </summary>
		CPF_Auto = 0x00000020,
	}

}
