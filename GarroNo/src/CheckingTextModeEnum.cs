/*
 * Two text checking modes: CTM_HasText is 0 and CTM_ReliableText is 1.
 */
namespace GarroNo
{
	public enum CheckingTextModeEnum
	{
		CTM_HasText,
		CTM_ReliableText
	}
}
