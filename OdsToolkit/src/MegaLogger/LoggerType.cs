/*
 * Defines the two logger kinds, Files and Dates, with fixed numeric values 0 and 1.
 */
namespace MegaLogger;

public enum LoggerType
{
    Files = 0,
    Dates = 1,
}
