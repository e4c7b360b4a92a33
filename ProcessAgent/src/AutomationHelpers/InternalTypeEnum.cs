/*
 * Target kinds: any, desktop, or one of four named browsers, numbered 0 to 5.
 */
namespace ProcessAgent.AutomationHelpers
{
    public enum InternalTypeEnum
    {
        Any,
        Desktop,
        Chrome,
        Opera,
        Yandex,
        Firefox
    }
}
