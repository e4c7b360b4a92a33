/*
 * Carries a success flag, error text and an optional payload. The Ok and Fail factories build it,
 * and only Result can change afterwards.
 */
namespace OdsToolkit.Odt.Rpa;

public sealed class OdtAutomationResult(bool Success, string ErrorText = "")
{
    public bool Success { get; } = Success;
    public string ErrorText { get; } = ErrorText;

    public static OdtAutomationResult Ok() => new(true, "");

    public static OdtAutomationResult Ok(object? result) => new(true, "")
    {
        Result = result
    };

    public static OdtAutomationResult Fail(string errorText) => new(false, errorText);

    public object? Result { get; set; }
}
