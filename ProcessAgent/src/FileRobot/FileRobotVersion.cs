/*
 * File robot format versions, with None first at the default value zero.
 */
namespace ProcessAgent.FileRobot
{
    public enum FileRobotVersion
    {
        None,
        Version100,
        Version125
    }
}
