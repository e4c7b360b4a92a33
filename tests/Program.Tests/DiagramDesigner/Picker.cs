using System.Reflection;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Platform;
using Avalonia.Platform.Storage;

namespace Program.Tests.DiagramDesigner;

/// <summary>
/// The file picker a user answers: the headless platform has none, so the windows get this one.
/// A picker is answered by the path <see cref="Answer"/> gives for its title (none: cancelled).
/// </summary>
internal class Picker : DispatchProxy, IStorageProviderFactory
{
    public static Func<string, string> Answer;
    private string path;

    public static void Install()
    {
        // the locator's registration is not public in Avalonia 12
        const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
        var locator = typeof(AvaloniaLocator).GetProperty("CurrentMutable", all)!.GetValue(null)!;
        var bind = locator.GetType().GetMethod("Bind", all)!.MakeGenericMethod(typeof(IStorageProviderFactory)).Invoke(locator, null)!;
        bind.GetType().GetMethod("ToConstant", all)!.MakeGenericMethod(typeof(IStorageProviderFactory)).Invoke(bind, new object[] { new Picker() });
    }

    public IStorageProvider CreateProvider(TopLevel topLevel) => Create<IStorageProvider, Picker>();

    private static T File<T>(string title) where T : class
    {
        var answer = Answer?.Invoke(title);
        if (answer == null)
            return null;
        var file = Create<T, Picker>();
        ((Picker)(object)file).path = answer;
        return file;
    }

    protected override object Invoke(MethodInfo method, object[] args)
    {
        switch (method.Name)
        {
            case "get_CanSave":
            case "get_CanOpen":
                return true;
            case "SaveFilePickerAsync":
                return Task.FromResult(File<IStorageFile>(((FilePickerSaveOptions)args[0]).Title));
            case "OpenFilePickerAsync":
                var file = File<IStorageFile>(((FilePickerOpenOptions)args[0]).Title);
                return Task.FromResult<IReadOnlyList<IStorageFile>>(file == null ? Array.Empty<IStorageFile>() : new[] { file });
            case "OpenFolderPickerAsync":
                var folder = File<IStorageFolder>(((FolderPickerOpenOptions)args[0]).Title);
                return Task.FromResult<IReadOnlyList<IStorageFolder>>(folder == null ? Array.Empty<IStorageFolder>() : new[] { folder });
            case "get_Path":
                return new Uri(path);
            case "get_Name":
                return Path.GetFileName(path);
            default:
                return method.ReturnType.IsValueType ? Activator.CreateInstance(method.ReturnType) : null;
        }
    }
}
