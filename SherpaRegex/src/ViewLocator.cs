/*
 * Maps view models to views by name and creates the view through reflection; only ViewModelBase
 * instances are matched, and an unresolved name yields a "Not Found" text block.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Sherpa_Regex.ViewModels;

namespace Sherpa_Regex;

[RequiresUnreferencedCode(
    "Default implementation of ViewLocator involves reflection which may be trimmed away.",
    Url = "https://docs.avaloniaui.net/docs/troubleshooting/trimming")]
public class ViewLocator : IDataTemplate
{
    public Control? Build(object? data)
    {
        if (data is null)
            return null;

        // Every occurrence is replaced, so Sherpa_Regex.ViewModels.MainWindowViewModel becomes
        // Sherpa_Regex.Views.MainWindowView.
        var name = data.GetType().FullName!.Replace("ViewModel", "View", StringComparison.Ordinal);
        var type = Type.GetType(name);

        if (type != null)
        {
            return (Control) Activator.CreateInstance(type)!;
        }

        return new TextBlock { Text = "Not Found: " + name };
    }

    public bool Match(object? data)
    {
        return data is ViewModelBase;
    }
}
