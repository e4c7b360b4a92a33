using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;

namespace ToolDialogs.Windows
{
    /// <summary>
    /// Shows the key combination the user presses (modifiers and key, as "Ctrl+Shift+F5"). The
    /// combination is taken once its key is released; a double tap closes the dialog without one.
    /// </summary>
    public partial class DialogHotkey : Window
    {
        public DialogHotkey()
        {
            InitializeComponent();
        }

        /// <summary>The combination taken; empty while none is.</summary>
        public string Hotkey { get; private set; } = "";

        private string current = "";

        private static bool IsModifier(Key key) => key is Key.LeftCtrl or Key.RightCtrl or Key.LeftShift or Key.RightShift
            or Key.LeftAlt or Key.RightAlt or Key.LWin or Key.RWin;

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            var parts = new List<string>();
            if (e.KeyModifiers.HasFlag(KeyModifiers.Control)) parts.Add("Ctrl");
            if (e.KeyModifiers.HasFlag(KeyModifiers.Shift)) parts.Add("Shift");
            if (e.KeyModifiers.HasFlag(KeyModifiers.Alt)) parts.Add("Alt");
            if (e.KeyModifiers.HasFlag(KeyModifiers.Meta)) parts.Add("Cmd");
            if (!IsModifier(e.Key)) parts.Add(e.Key.ToString());
            current = string.Join("+", parts);
            txtKeyCombo.Text = current;
            e.Handled = true;
        }

        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
            if (IsModifier(e.Key) || current.Length == 0) return;
            Hotkey = current;
            Close();
        }

        private void Window_DoubleTapped(object sender, TappedEventArgs e)
        {
            Close();
        }
    }
}
