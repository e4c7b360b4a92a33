/*
 * Holds a list of core names, always created empty rather than null.
 */
using System.Collections.Generic;


namespace Sherpa_Regex
{
	public class ClassCoreSettings
	{
		public ClassCoreSettings()
		{
			ListAvailableCores = new List<string>();
		}

		public List<string> ListAvailableCores { get; set; }
	}
}
