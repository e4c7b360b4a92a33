/*
 * Robot statuses numbered 0 to 3, with Disconnect as the default zero.
 */
namespace ProcessAgent
{
    public enum RobotStatusesEnum
    {
        Disconnect = 0,
        Unlicensed = 1,
        Ready = 2,
        Working = 3
    }
}
