using Desktop.Robot;

namespace ProcessAgent
{
    /// <summary>
    /// Types text character by character through the agent's input service, for layouts where the
    /// characters are not reached by key names. With IsAltShift or IsCtrlShift set, the layout is
    /// switched with that key combination before a character of the other layout (Cyrillic or
    /// Latin) and back afterwards; IsRussionLayoutON tells which layout is on at the start.
    /// </summary>
    public class TextKeySymEmulator
    {
        public bool IsAltShift { get; set; }
        public bool IsCtrlShift { get; set; }
        public bool IsRussionLayoutON { get; set; }
        public bool IsOnlyText { get; set; }
        public bool AutoDepressing { get; set; }

        public void Processed(string text)
        {
            if (string.IsNullOrEmpty(text)) return;
            bool russian = IsRussionLayoutON;
            foreach (char c in text)
            {
                bool cyrillic = c >= '\u0400' && c <= '\u04FF';
                bool latin = (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z');
                if ((cyrillic && !russian) || (latin && russian))
                {
                    SwitchLayout();
                    russian = !russian;
                }
                App.cWork.MacAutomation.TypeChar(c);
                if (AutoDepressing) Thread.Sleep(20);
            }
            // The layout the typing started with is restored.
            if (russian != IsRussionLayoutON) SwitchLayout();
        }

        /// <summary>Selects all text of the focused field (Command+A).</summary>
        public void SendSelectAll()
        {
            App.cWork.MacAutomation.CombineKeys((ushort)Key.LeftCommand.GetKeycode().Keycode, (ushort)Key.A.GetKeycode().Keycode);
        }

        private void SwitchLayout()
        {
            if (!IsAltShift && !IsCtrlShift) return;
            var modifier = IsAltShift ? Key.ALT : Key.CTRL;
            App.cWork.MacAutomation.CombineKeys((ushort)modifier.GetKeycode().Keycode, (ushort)Key.SHIFT.GetKeycode().Keycode);
        }
    }
}
