/*
 * Job statuses with explicit numbers 0 to 8; Aborting and Stopping pair with Aborted and Stopped.
 */
namespace ProcessAgent
{
    public enum JobStatusesEnum
    {
        New = 0,
        Pending = 1,
        Aborting = 2,
        Aborted = 3,
        Success = 4,
        Failed = 5,
        Stopping = 6,
        Stopped = 7,
        Inprogress = 8
    }
}
