using System;
using System.Text.Json.Serialization;
using System.Xml.Serialization;

namespace DiagramDesigner
{
    /// <summary>
    /// Mutable value type: setting X or Y on a copy, such as one returned by a property, leaves the
    /// original unchanged.
    /// </summary>
    public struct MyVector
    {
        #region Private Fields

        private double _x;
		private double _y;


		#endregion


		#region Public Methods

		public MyVector(double x, double y)
		{
			_x = x;
			_y = y;
		}

		#endregion Public Methods


		#region Public Properties

		/// <summary>Gets or sets the X-coordinate of this <see cref="MyVector" />.</summary>
		/// <returns>The X-coordinate of this <see cref="MyVector" />.</returns>
		public double X
		{
			get
			{
				return _x;
			}
			set
			{
				_x = value;
			}
		}
		/// <summary>Gets or sets the Y-coordinate of this <see cref="MyVector" />.</summary>
		/// <returns>The Y-coordinate of this <see cref="MyVector" />.</returns>
		public double Y
		{
			get
			{
				return _y;
			}
			set
			{
				_y = value;
			}
		}


		/// <summary>Gets the length of a <see cref="MyVector" />.</summary>
		/// <returns>The length of this <see cref="MyVector" />.</returns>
		public double Length
		{
			// Euclidean length, so (3, 4) gives 5. Very large components can overflow the squares
			// to infinity even when the length itself would fit.
			get { return (double)Math.Sqrt((_x * _x) + (_y * _y)); }
		}
		/// <summary>Gets the squared length of a <see cref="MyVector" />.</summary>
		/// <returns>The squared length of this <see cref="MyVector" />.</returns>
		public double LengthSquared
		{
			// Skips the square root; use it to compare lengths, e.g. (3, 4) gives 25.
			get { return (_x * _x) + (_y * _y); }
		}

		#endregion
    }
}
