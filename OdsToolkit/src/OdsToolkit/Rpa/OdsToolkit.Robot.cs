namespace OdsToolkit.Rpa;

/// <summary>
/// The logging method.
/// </summary>
/// <param name="message"></param>
/// <param name="level"></param>
public delegate void OdsAutomationLogger(string message, OdsMessageLevel level);

/// <summary>
/// Direction to move to when reaching the border of its final table.
/// </summary>
public enum OdsExitDirection
{
    Default = 0,
    Right = 1,
    Bottom = 2,
}

/// <summary>
/// The mode to search tables.
/// </summary>
public enum OdsSearchOrder
{
    ByRows = 0,
    ByColumns = 1,
}

/// <summary>
/// The way to move cells to delete.
/// </summary>
public enum OdsDeleteMode
{
    Row = 0,
    Column = 1,
    CellUp = 2,
    CellLeft = 3,
}

/// <summary>
/// The way to move cells to insert.
/// </summary>
public enum OdsInsertMode
{
    Row = 0,
    Column = 1,
    CellDown = 2,
    CellRight = 3,
}

/// <summary>
/// The logging detail level.
/// </summary>
public enum OdsMessageLevel
{
    Default = 0,
    Release = 1,
    Debug = 2,
    Detailed = 3,
}

/// <summary>
/// The format to cast a cell.
/// </summary>
public enum OdsValueType
{
    Default = 0,
    Text = 1,
    Number = 2,
    Money = 3,
    Url = 4,
}

/// <summary>
/// The mode to copy data.
/// </summary>
public enum OdsCopyType
{
    All = 0,
    Values = 1,
    Formulas = 2,
}
