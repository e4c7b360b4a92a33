namespace OdsToolkit.Odt.Rpa;

/// <summary>
/// The logging detail level.
/// </summary>
public enum OdtMessageLevel
{
    Default = 0,
    Release = 1,
    Debug = 2,
    Detailed = 3,
}
