namespace Levenshtein
{
    /// <summary>
    /// Fuzzy word search by Levenshtein (edit) distance.
    /// </summary>
    public class ClassLevenshteinDistance
    {
        /// <summary>
        /// True when word matches the text, or a stretch of it as long as the word, with at least
        /// the given percent of similarity (100 = exact).
        /// </summary>
        public bool Contains(string text, string word, int percent)
        {
            if (string.IsNullOrEmpty(word))
                return true;
            if (string.IsNullOrEmpty(text))
                return false;
            if (text.Contains(word))
                return true;
            double best = Similarity(text, word);
            for (int i = 0; i + word.Length <= text.Length; i++)
                best = Math.Max(best, Similarity(text.Substring(i, word.Length), word));
            return best >= percent;
        }

        private static double Similarity(string a, string b)
        {
            int max = Math.Max(a.Length, b.Length);
            return max == 0 ? 100 : 100.0 * (max - Distance(a, b)) / max;
        }

        private static int Distance(string a, string b)
        {
            var d = new int[a.Length + 1, b.Length + 1];
            for (int i = 0; i <= a.Length; i++) d[i, 0] = i;
            for (int j = 0; j <= b.Length; j++) d[0, j] = j;
            for (int i = 1; i <= a.Length; i++)
                for (int j = 1; j <= b.Length; j++)
                    d[i, j] = Math.Min(Math.Min(d[i - 1, j] + 1, d[i, j - 1] + 1), d[i - 1, j - 1] + (a[i - 1] == b[j - 1] ? 0 : 1));
            return d[a.Length, b.Length];
        }
    }
}
