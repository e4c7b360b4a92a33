/*
 * Resolves a view for a view model by replacing every "ViewModel" in its full type name with
 * "View". For example, Request_Constructor.ViewModels.MainWindowViewModel becomes
 * Request_Constructor.Views.MainWindowView. A name that Type.GetType cannot resolve yields a
 * TextBlock reading "Not Found:" plus the name. Match accepts only ViewModelBase instances.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Request_Constructor.ViewModels;

namespace Request_Constructor;

/// <summary>
/// Given a view model, returns the corresponding view if possible.
/// </summary>
[RequiresUnreferencedCode(
    "Default implementation of ViewLocator involves reflection which may be trimmed away.",
    Url = "https://docs.avaloniaui.net/docs/concepts/view-locator")]
public class ViewLocator : IDataTemplate
{

    public Control? Build(object? param)
    {
        if (param is null)
            return null;
        
        var name = param.GetType().FullName!.Replace("ViewModel", "View", StringComparison.Ordinal);
        var type = Type.GetType(name);

        if (type != null)
        {
            return (Control)Activator.CreateInstance(type)!;
        }
        
        return new TextBlock { Text = "Not Found: " + name };
    }

    public bool Match(object? data)
    {
        return data is ViewModelBase;
    }
}
