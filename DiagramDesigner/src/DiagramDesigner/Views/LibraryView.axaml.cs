using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Input;
using DiagramDesigner.ViewModels;
using Languages.Properties;

namespace DiagramDesigner.Views;

public partial class LibraryView : UserControl
{
    private bool IsFirstLoaded = true;

    public LibraryView()
    {
        this.InitializeComponent();
        // In the designer previewer the constructor stops here, so the Loaded handler is attached
        // only at run time.
        if (Avalonia.Controls.Design.IsDesignMode)
        {
            return;
        }

        this.Loaded += LibraryView_Loaded;
    }

    private void LibraryView_Loaded(object? sender, RoutedEventArgs e)
    {
    }

    /// <summary>
    /// Adds the double-tapped tree node's template to the project, but only when the selected item
    /// is a FileViewModel; any other node type does nothing.
    /// </summary>
    private void TreeView_DoubleTapped(object? sender, TappedEventArgs e)
    {
        try
        {
            if (this.TreeFilesStructure.SelectedItem is not FileViewModel model)
            {
                return;
            }

            // A file in edit mode ignores the double tap, so no template is added while it is
            // being edited.
            if (model.IsEditMode)
            {
                return;
            }

            // Any exception from adding is swallowed, so a failed double tap does nothing visible.
            App.MainModel.AddTemplateToProject(model);
        }
        catch
        {
            // ignored
        }
    }

    /// <summary>
    /// Adds the diagram at the current tab content's ThisPath into the Directory of the folder node
    /// that the menu item is bound to.
    /// </summary>
    private void AddDiagramToLibraryCommand_Click(object? sender, RoutedEventArgs e)
    {
        try
        {
            if (sender is not MenuItem menuItem)
            {
                return;
            }

            if (menuItem.DataContext is not FileSystemViewModel model)
            {
                return;
            }
            // If there is no current tab, the resulting exception is caught below and the click
            // has no effect.
            App.MainModel.Library.AddDiagramToLibrary(App.MainModel.CurrentTabItem.Content.ThisPath, model.Directory);
        }
        catch
        {
            // ignored
        }
    }

    /// <summary>
    /// The menu item's DataContext is passed through without a type check, and this handler has no
    /// try block, so exceptions from Library reach the caller.
    /// </summary>
    private void CreateNewFolderCommand_Click(object? sender, RoutedEventArgs e)
    {
        if (sender is not MenuItem menuItem)
        {
            return;
        }

        App.MainModel.Library.CreateNewFolder(menuItem.DataContext);
    }

    private void CreateNewFolderRootCommand_Click(object? sender, RoutedEventArgs e)
    {
        if (sender is not MenuItem menuItem)
        {
            return;
        }

        App.MainModel.Library.CreateNewFolderRoot(menuItem.DataContext);
    }

    private void DeleteCommand_Click(object? sender, RoutedEventArgs e)
    {
        if (sender is not MenuItem menuItem)
        {
            return;
        }

        App.MainModel.Library.DeleteObject(menuItem.DataContext);
    }

    private void RenameCommand_Click(object? sender, RoutedEventArgs e)
    {
        if (sender is not MenuItem menuItem)
        {
            return;
        }

        App.MainModel.Library.Rename(menuItem.DataContext);
    }

    private void PasteTemplateIntoDiagramCommand_Click(object? sender, RoutedEventArgs e)
    {
        try
        {
            if (sender is not MenuItem menuItem)
            {
                return;
            }

            // Like the template handler below, this leaves the DataContext type check to Library
            // and swallows any failure.
            App.MainModel.Library.PasteTemplateIntoDiagram(menuItem.DataContext);
        }
        catch
        {
            // ignored
        }
    }

    private void AddTemplateToProjectCommand_Click(object? sender, RoutedEventArgs e)
    {
        try
        {
            if (sender is not MenuItem menuItem)
            {
                return;
            }

            App.MainModel.Library.AddTemplateToProject(menuItem.DataContext);
        }
        catch
        {
            // ignored
        }
    }
}
