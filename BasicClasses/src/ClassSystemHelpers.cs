/*
 * Parses text as an invariant-culture double with commas read as dots, so "3,5" gives 3.5; null or
 * unparsable text gives 0.
 */
using System;
using System.Globalization;

namespace BasicClasses
{
    public class ClassSystemHelpers
    {
        public static double ToDouble(string value)
        {
            value = (value ?? "").Replace(',', '.');
            double dv;
            if (double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out dv) == false) return 0;
            return dv;
        }
    }
}
