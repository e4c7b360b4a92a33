/*
 * Console message kinds with fixed values, from 0 for a command to 3 for a critical error.
 */
namespace DiagramDesigner.ViewModels;

public enum AddConsoleType
{
    Command = 0,
    Info = 1,
    Error = 2,
    CriticalError = 3,
}
