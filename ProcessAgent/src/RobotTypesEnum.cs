/*
 * Robot types start at 1, so a default zero value names neither type.
 */
namespace ProcessAgent
{
    public enum RobotTypesEnum
    {
        Group = 1,
        Single = 2
    }
}
