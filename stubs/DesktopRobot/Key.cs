// Stand-in for the Desktop.Robot package (not served here): the key table its callers read, each
// key with its macOS virtual keycode (kVK_* of Apple's public Events.h), which is what
// MacAutomationService's KeyDown/KeyUp/KeyPress take, and a description.
using System.ComponentModel;
using System.Reflection;

namespace Desktop.Robot
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class KeycodeAttribute : Attribute
    {
        public KeycodeAttribute(int keycode, int scanCode = 0)
        {
            Keycode = keycode;
            ScanCode = scanCode;
        }

        public int Keycode { get; }
        public int ScanCode { get; }
    }

    public enum Key
    {
        None,
        [Keycode(0x00), Description("A")] A, [Keycode(0x0B), Description("B")] B, [Keycode(0x08), Description("C")] C,
        [Keycode(0x02), Description("D")] D, [Keycode(0x0E), Description("E")] E, [Keycode(0x03), Description("F")] F,
        [Keycode(0x05), Description("G")] G, [Keycode(0x04), Description("H")] H, [Keycode(0x22), Description("I")] I,
        [Keycode(0x26), Description("J")] J, [Keycode(0x28), Description("K")] K, [Keycode(0x25), Description("L")] L,
        [Keycode(0x2E), Description("M")] M, [Keycode(0x2D), Description("N")] N, [Keycode(0x1F), Description("O")] O,
        [Keycode(0x23), Description("P")] P, [Keycode(0x0C), Description("Q")] Q, [Keycode(0x0F), Description("R")] R,
        [Keycode(0x01), Description("S")] S, [Keycode(0x11), Description("T")] T, [Keycode(0x20), Description("U")] U,
        [Keycode(0x09), Description("V")] V, [Keycode(0x0D), Description("W")] W, [Keycode(0x07), Description("X")] X,
        [Keycode(0x10), Description("Y")] Y, [Keycode(0x06), Description("Z")] Z,
        [Keycode(0x1D), Description("0")] D0, [Keycode(0x12), Description("1")] D1, [Keycode(0x13), Description("2")] D2,
        [Keycode(0x14), Description("3")] D3, [Keycode(0x15), Description("4")] D4, [Keycode(0x17), Description("5")] D5,
        [Keycode(0x16), Description("6")] D6, [Keycode(0x1A), Description("7")] D7, [Keycode(0x1C), Description("8")] D8,
        [Keycode(0x19), Description("9")] D9,
        [Keycode(0x24), Description("Enter key")] Enter,
        [Keycode(0x30), Description("Tab key")] Tab,
        [Keycode(0x31), Description("Space key")] Space,
        [Keycode(0x33), Description("Backspace key")] Backspace,
        [Keycode(0x75), Description("Delete key")] Delete,
        [Keycode(0x35), Description("Escape key")] Escape,
        [Keycode(0x73), Description("Home key")] Home,
        [Keycode(0x77), Description("End key")] End,
        [Keycode(0x74), Description("Page Up key")] PageUp,
        [Keycode(0x79), Description("Page Down key")] PageDown,
        [Keycode(0x7B), Description("Left arrow key")] Left,
        [Keycode(0x7C), Description("Right arrow key")] Right,
        [Keycode(0x7E), Description("Up arrow key")] Up,
        [Keycode(0x7D), Description("Down arrow key")] Down,
        [Keycode(0x7A), Description("F1 key")] F1, [Keycode(0x78), Description("F2 key")] F2, [Keycode(0x63), Description("F3 key")] F3,
        [Keycode(0x76), Description("F4 key")] F4, [Keycode(0x60), Description("F5 key")] F5, [Keycode(0x61), Description("F6 key")] F6,
        [Keycode(0x62), Description("F7 key")] F7, [Keycode(0x64), Description("F8 key")] F8, [Keycode(0x65), Description("F9 key")] F9,
        [Keycode(0x6D), Description("F10 key")] F10, [Keycode(0x67), Description("F11 key")] F11, [Keycode(0x6F), Description("F12 key")] F12,
        [Keycode(0x3B), Description("CTRL key")] CTRL,
        [Keycode(0x3A), Description("ALT key")] ALT,
        [Keycode(0x38), Description("SHIFT key")] SHIFT,
        [Keycode(0x3B), Description("Left Control key")] LeftControl,
        [Keycode(0x37), Description("Left Command key")] LeftCommand,
        [Keycode(0x37), Description("Left Command key")] Lcommand,
        [Keycode(0x39), Description("Caps Lock key")] CapsLock,
    }

    public static class KeysExtensions
    {
        /// <summary>The key's keycode attribute; throws for a key that has none (None).</summary>
        public static KeycodeAttribute GetKeycode(this Key key)
        {
            var field = typeof(Key).GetField(key.ToString());
            return field?.GetCustomAttribute<KeycodeAttribute>() ?? throw new ArgumentException($"No keycode for {key}");
        }
    }
}
