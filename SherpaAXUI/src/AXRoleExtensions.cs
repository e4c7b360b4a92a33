/*
 * Converts between macOS accessibility role strings and the AXRole enum in both directions. Both
 * lookup tables are built once, when the class is first used. Matching is exact and
 * case-sensitive, and anything not in the table maps to AXRole.Unknown or to its name "AXUnknown".
 */
namespace SherpaAXUI;

public static class AXRoleExtensions
{
    /// <summary>
    /// The ordinal comparer makes matching case-sensitive: "AXButton" maps to Button, while
    /// "axbutton" is not found and ToAXRole returns Unknown. Adding a role needs only a new entry
    /// here, because the reverse table is derived from this one.
    /// </summary>
    private static readonly IReadOnlyDictionary<string, AXRole> RolesByName = new Dictionary<string, AXRole>(StringComparer.Ordinal)
    {
        ["AXDesktop"] = AXRole.Desktop,
        ["AXApplication"] = AXRole.Application,
        ["AXSystemWide"] = AXRole.SystemWide,
        ["AXWindow"] = AXRole.Window,
        ["AXSheet"] = AXRole.Sheet,
        ["AXDrawer"] = AXRole.Drawer,
        ["AXGrowArea"] = AXRole.GrowArea,
        ["AXImage"] = AXRole.Image,
        ["AXUnknown"] = AXRole.Unknown,
        ["AXButton"] = AXRole.Button,
        ["AXRadioButton"] = AXRole.RadioButton,
        ["AXCheckBox"] = AXRole.CheckBox,
        ["AXPopUpButton"] = AXRole.PopUpButton,
        ["AXMenuButton"] = AXRole.MenuButton,
        ["AXTabGroup"] = AXRole.TabGroup,
        ["AXTable"] = AXRole.Table,
        ["AXColumn"] = AXRole.Column,
        ["AXRow"] = AXRole.Row,
        ["AXOutline"] = AXRole.Outline,
        ["AXBrowser"] = AXRole.Browser,
        ["AXScrollArea"] = AXRole.ScrollArea,
        ["AXScrollBar"] = AXRole.ScrollBar,
        ["AXRadioGroup"] = AXRole.RadioGroup,
        ["AXList"] = AXRole.List,
        ["AXGroup"] = AXRole.Group,
        ["AXValueIndicator"] = AXRole.ValueIndicator,
        ["AXComboBox"] = AXRole.ComboBox,
        ["AXSlider"] = AXRole.Slider,
        ["AXIncrementor"] = AXRole.Incrementor,
        ["AXBusyIndicator"] = AXRole.BusyIndicator,
        ["AXProgressIndicator"] = AXRole.ProgressIndicator,
        ["AXRelevanceIndicator"] = AXRole.RelevanceIndicator,
        ["AXToolbar"] = AXRole.Toolbar,
        ["AXDisclosureTriangle"] = AXRole.DisclosureTriangle,
        ["AXTextField"] = AXRole.TextField,
        ["AXTextArea"] = AXRole.TextArea,
        ["AXStaticText"] = AXRole.StaticText,
        ["AXMenuBar"] = AXRole.MenuBar,
        ["AXMenuBarItem"] = AXRole.MenuBarItem,
        ["AXMenu"] = AXRole.Menu,
        ["AXMenuItem"] = AXRole.MenuItem,
        ["AXSplitGroup"] = AXRole.SplitGroup,
        ["AXSplitter"] = AXRole.Splitter,
        ["AXColorWell"] = AXRole.ColorWell,
        ["AXTimeField"] = AXRole.TimeField,
        ["AXDateField"] = AXRole.DateField,
        ["AXHelpTag"] = AXRole.HelpTag,
        ["AXMatte"] = AXRole.Matte,
        ["AXDockItem"] = AXRole.DockItem,
        ["AXCell"] = AXRole.Cell,
        ["AXDateTimeArea"] = AXRole.DateTimeArea,
        ["AXGrid"] = AXRole.Grid,
        ["AXHandle"] = AXRole.Handle,
        ["AXHeading"] = AXRole.Heading,
        ["AXLayoutArea"] = AXRole.LayoutArea,
        ["AXLayoutItem"] = AXRole.LayoutItem,
        ["AXLevelIndicator"] = AXRole.LevelIndicator,
        ["AXLink"] = AXRole.Link,
        ["AXListMarker"] = AXRole.ListMarker,
        ["AXPage"] = AXRole.Page,
        ["AXPopover"] = AXRole.Popover,
        ["AXRuler"] = AXRole.Ruler,
        ["AXRulerMarker"] = AXRole.RulerMarker,
        ["AXWebArea"] = AXRole.WebArea
    };

    /// <summary>
    /// Reverse table built from RolesByName. Grouping by role keeps a single name per role, so
    /// ToDictionary cannot throw if two names ever map to the same value.
    /// </summary>
    private static readonly IReadOnlyDictionary<AXRole, string> NamesByRole = RolesByName
        .GroupBy(x => x.Value)
        .ToDictionary(x => x.Key, x => x.First().Key);

    /// <summary>
    /// A null or unlisted string returns Unknown instead of throwing, so callers cannot tell an
    /// unlisted role from a real "AXUnknown".
    /// </summary>
    public static AXRole ToAXRole(this string roleName)
    {
        return roleName is not null && RolesByName.TryGetValue(roleName, out var role)
            ? role
            : AXRole.Unknown;
    }

    /// <summary>
    /// Roles missing from the reverse table, such as values cast from undefined numbers, format as
    /// "AXUnknown".
    /// </summary>
    public static string ToAXRoleName(this AXRole role)
    {
        return NamesByRole.TryGetValue(role, out var name) ? name : "AXUnknown";
    }
}
