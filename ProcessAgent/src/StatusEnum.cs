/*
 * Two-value result status where zero is Error, so a default value reads as error.
 */
namespace ProcessAgent
{
    public enum StatusEnum
    {
        Error = 0,
        OK = 1
    }
}
