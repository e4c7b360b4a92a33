/*
 * Main window view model exposing a fixed greeting text.
 */
namespace Request_Constructor.ViewModels;

public class MainWindowViewModel : ViewModelBase
{
    public string Greeting { get; } = "Welcome to Avalonia!";
}
