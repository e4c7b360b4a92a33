/*
 * Lets the user add entries to a ReferencesFolder's item list, either by picking files through the
 * main window's storage provider or by typing a name. The opener must set References before any
 * button is clicked. Adding closes the dialog with true, and cancelling closes it with false.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Platform.Storage;
using DiagramDesigner.Infrastructure;
using DiagramDesigner.ViewModels;
using DiagramDesigner.Windows;
using System;
using System.Collections.Generic;

namespace DiagramDesigner.Windows;

public partial class AddReferenceWindow : Window
{
    /// <summary>
    /// The null-forgiving initializer only silences the compiler, so an unassigned folder throws on
    /// the first add.
    /// </summary>
    internal ReferencesFolder References = null!;

    public AddReferenceWindow()
    {
        InitializeComponent();
        // In design mode the constructor returns before binding or hooking Loaded, so the
        // previewer needs no References.
        if (Avalonia.Controls.Design.IsDesignMode)
            return;
        DataContext = this;

        Loaded += AddReferenceWindow_Loaded;
    }

    private void AddReferenceWindow_Loaded(object? sender, RoutedEventArgs e)
    {
    }

    private async void but_browser_Click(object? sender, RoutedEventArgs e)
    {
        try
        {
            var provider = App.ThisMainWindow.StorageProvider;

            var result = await provider.OpenFilePickerAsync(new FilePickerOpenOptions()
            {
                AllowMultiple = true,
                SuggestedStartLocation = Settings.Instance.PreviousDirectory.ToStorage(),
                FileTypeFilter = new List<FilePickerFileType>()
                {
                    new ( Languages.Properties.Resources.FilterReferences ) { Patterns = ["*.dll;*.psm1"], MimeTypes = ["*/*"] },
                    new ( Languages.Properties.Resources.AllFiles ) { Patterns = ["*.*"], MimeTypes = ["*/*"] }
                },
            });


            // An empty selection, as when the picker is dismissed, leaves this window open.
            if (result.Count == 0)
                return;

            foreach (var item in result)
            {
                var file = item.GetPath();

                References.Items.Add(new ReferencesItem(file));
            }
            Close(true);
        }
        catch { }
    }

    private void but_ok_Click(object? sender, RoutedEventArgs e)
    {
        var file = textName.Text ?? "";

        // Blank text adds nothing, yet the dialog still closes with true.
        if (file.IsNotEmpty())
            References.Items.Add(new ReferencesItem(file));

        Close(true);
    }

    private void but_cancel_Click(object? sender, RoutedEventArgs e)
    {
        Close(false);
    }
}
