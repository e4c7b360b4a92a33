using System.Text.RegularExpressions;

namespace Robot
{
    /// <summary>
    /// Check digits of Russian registration numbers, to tell a real number read from a document
    /// from OCR noise.
    /// </summary>
    public static class Helpers
    {
        /// <summary>
        /// SNILS: 11 digits; the first nine weighted 9..1 give the last two.
        /// </summary>
        public static bool check_SNILS(string value)
        {
            if (value == null || !Regex.IsMatch(value, @"^\d{11}$"))
                return false;
            int sum = 0;
            for (int i = 0; i < 9; i++)
                sum += (value[i] - '0') * (9 - i);
            int check = sum < 100 ? sum : sum % 101 % 100;
            return check == int.Parse(value.Substring(9, 2));
        }

        /// <summary>
        /// INN: 10 digits (a company, one check digit) or 12 digits (a person, two).
        /// </summary>
        public static bool check_INN(string value)
        {
            if (value == null || !Regex.IsMatch(value, @"^(\d{10}|\d{12})$"))
                return false;
            if (value.Length == 10)
                return CheckDigit(value, new[] { 2, 4, 10, 3, 5, 9, 4, 6, 8 }) == value[9] - '0';
            return CheckDigit(value, new[] { 7, 2, 4, 10, 3, 5, 9, 4, 6, 8 }) == value[10] - '0'
                && CheckDigit(value, new[] { 3, 7, 2, 4, 10, 3, 5, 9, 4, 6, 8 }) == value[11] - '0';
        }

        private static int CheckDigit(string value, int[] weights)
        {
            int sum = 0;
            for (int i = 0; i < weights.Length; i++)
                sum += (value[i] - '0') * weights[i];
            return sum % 11 % 10;
        }

        /// <summary>
        /// KPP: four digits of the tax office, two digits or capital letters of the reason, three
        /// digits of the number.
        /// </summary>
        public static bool check_KPP(string value)
        {
            return value != null && Regex.IsMatch(value, @"^\d{4}[\dA-Z]{2}\d{3}$");
        }

        /// <summary>
        /// OGRN: 13 digits, the last being the first twelve mod 11 (mod 10); OGRNIP: 15 digits,
        /// the first fourteen mod 13 (mod 10).
        /// </summary>
        public static bool check_OGRN(string value)
        {
            if (value == null || !Regex.IsMatch(value, @"^(\d{13}|\d{15})$"))
                return false;
            long number = long.Parse(value.Substring(0, value.Length - 1));
            long check = value.Length == 13 ? number % 11 % 10 : number % 13 % 10;
            return check == value[^1] - '0';
        }
    }
}
