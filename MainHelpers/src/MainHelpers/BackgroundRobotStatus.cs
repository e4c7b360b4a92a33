using System.IO;

namespace MainHelpers
{
    /// <summary>
    /// The job status of a robot running in the background, kept where others can read it:
    /// PathWorkData/background/{sid}_{pid}.status holds the number.
    /// </summary>
    public static class BackgroundRobotStatus
    {
        public static string PathStatus => Path.Combine(Paths.PathWorkData, "background");

        public static void SetStatus(int processId, int sessionId, int status)
        {
            try
            {
                Directory.CreateDirectory(PathStatus);
                File.WriteAllText(Path.Combine(PathStatus, $"{sessionId}_{processId}.status"), status.ToString());
            }
            catch
            {
            }
        }
    }
}
