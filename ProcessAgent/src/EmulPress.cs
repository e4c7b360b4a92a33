using System.Text;

namespace ProcessAgent
{
    /// <summary>
    /// Turns text into a key string for VirtualKeys that types it by key positions: a Cyrillic
    /// letter becomes the key that carries it on the Russian layout (ЙЦУКЕН over QWERTY), and
    /// wherever the text moves between Cyrillic and Latin letters the layout is switched with
    /// Alt+Shift or Ctrl+Shift ([+ALT][SHIFT][-ALT]), then switched back at the end.
    /// </summary>
    public class EmulPress
    {
        private const string Russian = "йцукенгшщзхъфывапролджэячсмитьбюё";
        private const string Keys = "qwertyuiop[]asdfghjkl;'zxcvbnm,.`";

        public bool IsAltShift { get; set; }
        public bool IsCtrlShift { get; set; }
        public bool isRussionLayoutON { get; set; }

        public string Convert(string value)
        {
            if (string.IsNullOrEmpty(value)) return value;
            var sb = new StringBuilder();
            bool russian = isRussionLayoutON;
            foreach (char c in value)
            {
                char lower = char.ToLowerInvariant(c);
                int index = Russian.IndexOf(lower);
                bool latin = lower >= 'a' && lower <= 'z';
                if ((index >= 0 && !russian) || (latin && russian))
                {
                    sb.Append(SwitchLayout());
                    russian = !russian;
                }
                if (index >= 0)
                {
                    char key = Keys[index];
                    sb.Append(char.IsUpper(c) ? char.ToUpperInvariant(key) : key);
                }
                else
                {
                    sb.Append(c);
                }
            }
            if (russian != isRussionLayoutON) sb.Append(SwitchLayout());
            return sb.ToString();
        }

        private string SwitchLayout()
        {
            if (IsAltShift) return "[+ALT][SHIFT][-ALT]";
            if (IsCtrlShift) return "[+CTRL][SHIFT][-CTRL]";
            return "";
        }
    }
}
