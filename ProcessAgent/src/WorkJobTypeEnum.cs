/*
 * Work job kinds: Local is zero and the default, Orchestrated is one.
 */
namespace ProcessAgent
{
    public enum WorkJobTypeEnum
    {
        Local = 0,

        Orchestrated = 1
    }
}
