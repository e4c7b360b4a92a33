/*
 * Holds four strings, each starting empty, for incoming and outgoing robot arguments and the code
 * text for each.
 */
namespace ProcessAgent.FileRobot
{
	public class CodeRobotArguments
	{
		public string ProcessedRobotArgumentsIn { get; set; } = "";
		public string ProcessedRobotArgumentsInCode { get; set; } = "";
		public string ProcessedRobotArgumentsOut { get; set; } = "";
		public string ProcessedRobotArgumentsOutCode { get; set; } = "";
	}
}
