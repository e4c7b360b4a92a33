// Stand-in for the macOS host's keyboard: the macOS virtual keycodes (kVK_* of Apple's public
// Events.h) that the agent sends, mapped to the X keysyms the X display types them with.
namespace SherpaAXUI.X11Host;

internal static class MacKeycodes
{
    private static readonly Dictionary<ushort, nuint> ToKeysym = new()
    {
        [0x00] = 'a', [0x01] = 's', [0x02] = 'd', [0x03] = 'f', [0x04] = 'h', [0x05] = 'g', [0x06] = 'z', [0x07] = 'x',
        [0x08] = 'c', [0x09] = 'v', [0x0B] = 'b', [0x0C] = 'q', [0x0D] = 'w', [0x0E] = 'e', [0x0F] = 'r', [0x10] = 'y',
        [0x11] = 't', [0x12] = '1', [0x13] = '2', [0x14] = '3', [0x15] = '4', [0x16] = '6', [0x17] = '5', [0x18] = '=',
        [0x19] = '9', [0x1A] = '7', [0x1B] = '-', [0x1C] = '8', [0x1D] = '0', [0x1E] = ']', [0x1F] = 'o', [0x20] = 'u',
        [0x21] = '[', [0x22] = 'i', [0x23] = 'p', [0x25] = 'l', [0x26] = 'j', [0x27] = '\'', [0x28] = 'k', [0x29] = ';',
        [0x2A] = '\\', [0x2B] = ',', [0x2C] = '/', [0x2D] = 'n', [0x2E] = 'm', [0x2F] = '.', [0x31] = ' ', [0x32] = '`',
        [0x24] = 0xFF0D, // Return
        [0x30] = 0xFF09, // Tab
        [0x33] = 0xFF08, // Delete (backspace)
        [0x35] = 0xFF1B, // Escape
        [0x36] = 0xFFEC, // right Command -> Super_R
        [0x37] = 0xFFEB, // Command -> Super_L
        [0x38] = 0xFFE1, // Shift_L
        [0x39] = 0xFFE5, // Caps_Lock
        [0x3A] = 0xFFE9, // Option -> Alt_L
        [0x3B] = 0xFFE3, // Control_L
        [0x3C] = 0xFFE2, // Shift_R
        [0x3D] = 0xFFEA, // Alt_R
        [0x3E] = 0xFFE4, // Control_R
        [0x4C] = 0xFF8D, // keypad Enter
        [0x72] = 0xFF6A, // Help
        [0x73] = 0xFF50, // Home
        [0x74] = 0xFF55, // Page_Up
        [0x75] = 0xFFFF, // forward Delete
        [0x77] = 0xFF57, // End
        [0x79] = 0xFF56, // Page_Down
        [0x7B] = 0xFF51, // Left
        [0x7C] = 0xFF53, // Right
        [0x7D] = 0xFF54, // Down
        [0x7E] = 0xFF52, // Up
        [0x7A] = 0xFFBE, [0x78] = 0xFFBF, [0x63] = 0xFFC0, [0x76] = 0xFFC1, [0x60] = 0xFFC2, [0x61] = 0xFFC3, // F1..F6
        [0x62] = 0xFFC4, [0x64] = 0xFFC5, [0x65] = 0xFFC6, [0x6D] = 0xFFC7, [0x67] = 0xFFC8, [0x6F] = 0xFFC9, // F7..F12
    };

    private static readonly Dictionary<nuint, ushort> FromKeysym = ToKeysym.GroupBy(p => p.Value).ToDictionary(g => g.Key, g => g.First().Key);

    public static nuint Keysym(ushort macKeycode) => ToKeysym.TryGetValue(macKeycode, out var keysym) ? keysym : 0;

    /// <summary>The macOS keycode of an X keysym (lower case for letters); ushort.MaxValue when there is none.</summary>
    public static ushort MacKeycode(nuint keysym)
    {
        if (keysym >= 'A' && keysym <= 'Z') keysym += 'a' - 'A';
        return FromKeysym.TryGetValue(keysym, out var code) ? code : ushort.MaxValue;
    }

    /// <summary>The keysym X types a character with: Latin-1 as is, the rest as Unicode keysyms.</summary>
    public static nuint CharKeysym(char c)
    {
        if (c == '\n' || c == '\r') return 0xFF0D;
        if (c == '\t') return 0xFF09;
        if (c >= 0x20 && c <= 0xFF) return c;
        return 0x01000000u | c;
    }
}
