/*
 * Code-behind for a project tree panel: it sends key presses, double-taps and context-menu clicks
 * on a TreeView of folder, file, link and reference items to a ProjectViewModel, and it answers
 * view-model events that ask the tree to select an item or start renaming it. The view model is
 * read from DataContext on the first Loaded event, so ThisModel is null until then. Renaming works
 * through each item's IsEditMode flag. Enter copies the text box contents into DisplayName, and
 * Escape writes DisplayName back into the box. Selection requests expand every ancestor folder so
 * that the chosen node becomes visible.
 */
using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Templates;
using Avalonia.Input;
using Avalonia.Interactivity;
using DiagramDesigner.UserControls;
using DiagramDesigner.Views;
using DiagramDesigner.ViewModels;
using Avalonia.LogicalTree;
using Avalonia;
using Avalonia.Markup.Xaml;
using Avalonia.Layout;
using AvaloniaEdit.Highlighting.Xshd;
using Avalonia.Threading;
using System.Linq.Expressions;
using AvaloniaEdit.CodeCompletion;
using AvaloniaEdit;
using AvaloniaEdit.Indentation.CSharp;
using AvaloniaEdit.Document;
using Avalonia.Skia;
using AvaloniaEdit.Folding;
using PropertyModels.Extensions;

namespace DiagramDesigner.Views
{
    public partial class ProjectView : UserControl
    {
        /// <summary>
        /// Set once from DataContext in ProjectView_Loaded; the menu handlers use ?. on it, so a
        /// click before that load does nothing.
        /// </summary>
        private ProjectViewModel ThisModel;
        /// <summary>
        /// Every handler reads SelectedItem from this tree, and the constructor attaches a
        /// tunnelling key handler to it.
        /// </summary>
        internal TreeView TreeProjectStructure;
        /// <summary>
        /// Loaded can fire again when the control is re-attached; this flag keeps the view-model
        /// subscriptions to a single pass so that handlers are not added twice.
        /// </summary>
        private bool IsFirstLoaded = true;
        public ProjectView()
        {
            this.InitializeComponent();
            // In the designer previewer the constructor returns before any wiring, so no Loaded or
            // key handler runs there.
            if (Avalonia.Controls.Design.IsDesignMode)
            {
                return;
            }
            this.Loaded += ProjectView_Loaded;
            // Tunnel routing runs this handler as the event passes the TreeView on its way down,
            // before the in-place text box or the TreeView's own key handling sees it; setting
            // Handled then stops those later handlers.
            this.TreeProjectStructure.AddHandler(InputElement.KeyDownEvent, this.TreeProjectStructure_KeyDown, Avalonia.Interactivity.RoutingStrategies.Tunnel);
        }
    
        /// <summary>
        /// Enter commits a rename and Escape cancels one, both for the selected folder or file.
        /// Delete removes the selection unless it is being renamed. Any other key passes through
        /// unhandled.
        /// </summary>
        private void TreeProjectStructure_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter && this.TreeProjectStructure.SelectedItem != null)
            {
                var vModel = this.TreeProjectStructure.SelectedItem;
                // Only folder and file items take part in committing; for a link item nothing
                // changes, but Enter is still marked handled below.
                if (vModel is ProjectFolderItem)
                {
                    var folder = (vModel as ProjectFolderItem);
                    if (folder.IsEditMode)
                    {
                        try
                        {
                            // The box is found by the name "textBox" inside the item's container.
                            // If the container or box is missing, the resulting exception is
                            // swallowed and DisplayName keeps its old value, but edit mode is
                            // still ended on the next step.
                            var textBoxFolder = this.TreeProjectStructure.TreeContainerFromItem(vModel).FindChild<TextBox>("textBox");
                            folder.DisplayName = textBoxFolder.Text;
                        }
                        catch { }
                        folder.IsEditMode = false;
                    }
                }
                else if (vModel is ProjectFileItem)
                {
                    var file = (vModel as ProjectFileItem);
                    if (file.IsEditMode)
                    {
                        try
                        {
                            var textBoxFile = this.TreeProjectStructure.TreeContainerFromItem(vModel).FindChild<TextBox>("textBox");
                            file.DisplayName = textBoxFile.Text;
                        }
                        catch { }
                        file.IsEditMode = false;
                    }
                }
                // Enter is consumed even when no item was being edited, so the TreeView never acts
                // on it while a selection exists.
                e.Handled = true;
                return;
            }
            else if (e.Key == Key.Escape && this.TreeProjectStructure.SelectedItem != null)
            {
                var vModel = this.TreeProjectStructure.SelectedItem;
                if (vModel is ProjectFolderItem)
                {
                    var folder = (vModel as ProjectFolderItem);
                    if (folder.IsEditMode)
                    {
                        try
                        {
                            // Putting the stored DisplayName back into the box throws the typed
                            // text away, so a later edit starts from the current name.
                            var textBoxFolder = this.TreeProjectStructure.TreeContainerFromItem(vModel).FindChild<TextBox>("textBox");
                            if (textBoxFolder != null)
                            {
                                textBoxFolder.Text = folder.DisplayName;
                            }
                        }
                        catch { }
                    }
                    // Here IsEditMode is cleared whether or not the folder was in edit mode, which
                    // leaves the item showing its normal template.
                    folder.IsEditMode = false;
                }
                else if (vModel is ProjectFileItem)
                {
                    var file = (vModel as ProjectFileItem);
                    if (file.IsEditMode)
                    {
                        try
                        {
                            var textBoxFile = this.TreeProjectStructure.TreeContainerFromItem(vModel).FindChild<TextBox>("textBox");
                            if (textBoxFile != null)
                            {
                                textBoxFile.Text = file.DisplayName;
                            }
                        }
                        catch { }
                    }
                    file.IsEditMode = false;
                }
                e.Handled = true;
                return;
            }
            else if (e.Key == Key.Delete)
            {
                var selectedItem = this.TreeProjectStructure.SelectedItem;
                // While any folder, file or link is being renamed, Delete returns without setting
                // Handled, so the key still reaches the text box and deletes characters there.
                if ((selectedItem as ProjectFolderItem)?.IsEditMode == true || (selectedItem as ProjectFileItem)?.IsEditMode == true || (selectedItem as ProjectLinkItem)?.IsEditMode == true)
                {
                    return;
                }
                // The selection is passed as-is; with nothing selected OnItemDelete receives null,
                // and how it treats that is up to the view model.
                this.ThisModel.OnItemDelete(this.TreeProjectStructure.SelectedItem);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Subscribes the view-model events that let the model drive selection and renaming in the
        /// tree.
        /// </summary>
        private void ProjectView_Loaded(object sender, RoutedEventArgs e)
        {
            if (!IsFirstLoaded)
            {
                return;
            }
            try
            {
                // If DataContext is not a ProjectViewModel, the cast yields null, the first
                // subscription throws, and the empty catch swallows the error. IsFirstLoaded still
                // becomes false, so a later Loaded does not retry.
                this.ThisModel = this.DataContext as ProjectViewModel;
                
                this.ThisModel.StartEditFolderItem += ThisModel_StartEditFolderItem;
                this.ThisModel.StartEditFileItem += ThisModel_StartEditFileItem;

                this.ThisModel.SelectFolderItem += ThisModel_SelectFolderItem;
                this.ThisModel.SelectFileItem += ThisModel_SelectFileItem;
                this.ThisModel.SelectLinkItem += ThisModel_SelectLinkItem;

                // Runs only in this first Loaded pass, after all five event subscriptions have
                // succeeded.
                this.ConfigureDragDrop(this.TreeProjectStructure);
            }
            catch { }
            this.IsFirstLoaded = false;
        }

        /// <summary>
        /// Selects a link and expands its folders. For a link inside folder B, which sits in folder
        /// A, the loop expands B and then A, stopping when Folder is null at the root.
        /// </summary>
        private void ThisModel_SelectLinkItem(object sender, ProjectLinkItem e)
        {
            try
            {
                // Focusing the tree first makes the selection show as the active one rather than
                // an inactive highlight.
                this.TreeProjectStructure.Focus();
                this.TreeProjectStructure.UpdateLayout();

                e.IsSelected = true;
                var parent = e.Folder;
                while (parent != null)
                {
                    parent.IsExpanded = true;
                    parent = parent.Folder;
                }
                // A second layout pass realizes the containers of the folders that were just
                // expanded.
                this.TreeProjectStructure.UpdateLayout();

            }
            catch { }
        }

        /// <summary>
        /// Starts an in-place rename. The item is selected and laid out so that its container
        /// exists, then switched to edit mode, and focus is moved to the edit box later.
        /// </summary>
        private void ThisModel_StartEditFolderItem(object sender, ProjectFolderItem e)
        {
            try
            {

                this.TreeProjectStructure.Focus();
                this.TreeProjectStructure.UpdateLayout();

                e.IsSelected = true;
                this.TreeProjectStructure.UpdateLayout();
                // Edit mode is set after the layout pass so that the template change applies to a
                // container that already exists.
                e.IsEditMode = true;

                // Posting at Render priority lets the edit-mode template build its EditBoxLibrary
                // before focus is requested; at this point the box does not exist yet.
                Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() =>
                {
                    // The lambda looks up SelectedItem, not the event's item; the two match as
                    // long as the selection does not change before the posted work runs.
                    var container = this.TreeProjectStructure.TreeContainerFromItem(this.TreeProjectStructure.SelectedItem);
                    if (container == null) return;
                    var editbox = container.FindChild<EditBoxLibrary>();
                    if (editbox != null)
                    {
                        editbox.Focus(NavigationMethod.Directional);
                    }
                }, DispatcherPriority.Render);
            }
            catch { }
        }

        /// <summary>
        /// Same sequence as the folder rename: select, lay out, enter edit mode, then focus the
        /// edit box once rendering has built it.
        /// </summary>
        private void ThisModel_StartEditFileItem(object sender, ProjectFileItem e)
        {
            try
            {
                this.TreeProjectStructure.Focus();
                this.TreeProjectStructure.UpdateLayout();

                e.IsSelected = true;
                this.TreeProjectStructure.UpdateLayout();
                e.IsEditMode = true;

                // Deferred for the same reason as in the folder case: the EditBoxLibrary only
                // appears after the template swap has been rendered.
                Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() =>
                {
                    var container = this.TreeProjectStructure.TreeContainerFromItem(this.TreeProjectStructure.SelectedItem);
                    if (container == null) return;
                    var editbox = container.FindChild<EditBoxLibrary>();
                    if (editbox != null)
                    {
                        editbox.Focus(NavigationMethod.Directional);
                    }
                }, DispatcherPriority.Render);
            }
            catch { }
        }

        /// <summary>
        /// Selects a folder and expands each of its ancestors through the Folder chain. The folder
        /// itself is not expanded.
        /// </summary>
        private void ThisModel_SelectFolderItem(object sender, ProjectFolderItem e)
        {
            try
            {
                this.TreeProjectStructure.Focus();
                this.TreeProjectStructure.UpdateLayout();

                e.IsSelected = true;
                var parent = e.Folder;
                while (parent != null)
                {
                    parent.IsExpanded = true;
                    parent = parent.Folder;
                }
                this.TreeProjectStructure.UpdateLayout();

            }
            catch { }
        }

        /// <summary>
        /// Selects a file and expands every enclosing folder up to the root, so the node is visible
        /// in the tree.
        /// </summary>
        private void ThisModel_SelectFileItem(object sender, ProjectFileItem e)
        {
            try
            {
                this.TreeProjectStructure.Focus();
                this.TreeProjectStructure.UpdateLayout();

                e.IsSelected = true;
                var parent = e.Folder;
                while (parent != null)
                {
                    parent.IsExpanded = true;
                    parent = parent.Folder;
                }
                this.TreeProjectStructure.UpdateLayout();
            }
            catch { }
        }

        /// <summary>
        /// Every folder and file menu handler follows this pattern: the MenuItem's DataContext is
        /// formatted into a string and passed to the matching view-model method. A null DataContext
        /// becomes an empty string.
        /// </summary>
        private void FolderAddNewCommand_Click(object sender, RoutedEventArgs e)
        {
            var menu = sender as MenuItem;
            if (menu == null) return;
            this.ThisModel?.OnFolderAddNew($"{menu.DataContext}");
        }
        private void FolderAddExistsCommand_Click(object sender, RoutedEventArgs e)
        {
            var menu = sender as MenuItem;
            if (menu == null) return;
            this.ThisModel?.OnFolderAddExists($"{menu.DataContext}");
        }
        private void FolderNewFolderCommand_Click(object sender, RoutedEventArgs e)
        {
            var menu = sender as MenuItem;
            if (menu == null) return;
            this.ThisModel?.OnFolderNewFolder($"{menu.DataContext}");
        }
        private void FolderAddFolderExistsCommand_Click(object sender, RoutedEventArgs e)
        {
            var menu = sender as MenuItem;
            if (menu == null) return;
            this.ThisModel?.OnFolderAddFolderExists($"{menu.DataContext}");
        }
        private void FolderAddLinkExistsCommand_Click(object sender, RoutedEventArgs e)
        {
            var menu = sender as MenuItem;
            if (menu == null) return;
            this.ThisModel?.OnFolderAddLinkExists($"{menu.DataContext}");
        }
        private void FolderAddUrlLinkExistsCommand_Click(object sender, RoutedEventArgs e)
        {
            var menu = sender as MenuItem;
            if (menu == null) return;
            this.ThisModel?.OnFolderAddUrlLinkExists($"{menu.DataContext}");
        }
        private void ImportAllFromCommand_Click(object sender, RoutedEventArgs e)
        {
            var menu = sender as MenuItem;
            if (menu == null) return;
            this.ThisModel?.OnImportAllFrom($"{menu.DataContext}");
        }
        private void CorrectPathLinksCommand_Click(object sender, RoutedEventArgs e)
        {
            var menu = sender as MenuItem;
            if (menu == null) return;
            this.ThisModel?.OnCorrectPathLinks($"{menu.DataContext}");
        }
        private void FolderCutCommand_Click(object sender, RoutedEventArgs e)
        {
            var menu = sender as MenuItem;
            if (menu == null) return;
            this.ThisModel?.OnFolderCut($"{menu.DataContext}");
        }
        private void FolderCopyCommand_Click(object sender, RoutedEventArgs e)
        {
            var menu = sender as MenuItem;
            if (menu == null) return;
            this.ThisModel?.OnFolderCopy($"{menu.DataContext}");
        }
        private void FolderPasteCommand_Click(object sender, RoutedEventArgs e)
        {
            var menu = sender as MenuItem;
            if (menu == null) return;
            this.ThisModel?.OnFolderPaste($"{menu.DataContext}");
        }
        private void FolderDeleteCommand_Click(object sender, RoutedEventArgs e)
        {
            var menu = sender as MenuItem;
            if (menu == null) return;
            this.ThisModel?.OnFolderDelete($"{menu.DataContext}");
        }
        private void FolderRenameCommand_Click(object sender, RoutedEventArgs e)
        {
            var menu = sender as MenuItem;
            if (menu == null) return;
            this.ThisModel?.OnFolderRename($"{menu.DataContext}");
        }
        private void FolderShowCommand_Click(object sender, RoutedEventArgs e)
        {
            var menu = sender as MenuItem;
            if (menu == null) return;
            this.ThisModel?.OnFolderShow($"{menu.DataContext}");
        }
        private void RemoveUnusedDiagramCommand_Click(object sender, RoutedEventArgs e)
        {
            var menu = sender as MenuItem;
            if (menu == null) return;
            // Uses the same string argument as the other folder commands, although the view-model
            // method has no On prefix.
            this.ThisModel?.RemoveUnusedDiagram($"{menu.DataContext}");
        }

        /// <summary>
        /// The project properties command passes the menu's DataContext as a string, in the same
        /// way as the folder commands.
        /// </summary>
        private void ProjectPropertiesCommand_Click(object sender, RoutedEventArgs e)
        {
            var menu = sender as MenuItem;
            if (menu == null) return;
            this.ThisModel?.OnProjectProperties($"{menu.DataContext}");
        }

        /// <summary>
        /// The file commands below pass the file menu's DataContext string to the view model in the
        /// same way.
        /// </summary>
        private void FileSetMainCommand_Click(object sender, RoutedEventArgs e)
        {
            var menu = sender as MenuItem;
            if (menu == null) return;
            this.ThisModel?.OnFileSetMain($"{menu.DataContext}");
        }
        private void FileCutCommand_Click(object sender, RoutedEventArgs e)
        {
            var menu = sender as MenuItem;
            if (menu == null) return;
            this.ThisModel?.OnFileCut($"{menu.DataContext}");
        }
        private void FileCopyCommand_Click(object sender, RoutedEventArgs e)
        {
            var menu = sender as MenuItem;
            if (menu == null) return;
            this.ThisModel?.OnFileCopy($"{menu.DataContext}");
        }
        private void FileDeleteCommand_Click(object sender, RoutedEventArgs e)
        {
            var menu = sender as MenuItem;
            if (menu == null) return;
            this.ThisModel?.OnFileDelete($"{menu.DataContext}");
        }
        private void FileRenameCommand_Click(object sender, RoutedEventArgs e)
        {
            var menu = sender as MenuItem;
            if (menu == null) return;
            this.ThisModel?.OnFileRename($"{menu.DataContext}");
        }
        private void FileShowCommand_Click(object sender, RoutedEventArgs e)
        {
            var menu = sender as MenuItem;
            if (menu == null) return;
            this.ThisModel?.OnFileShow($"{menu.DataContext}");
        }
        /// <summary>
        /// URL link properties follow the same DataContext-to-string pattern.
        /// </summary>
        private void UrlLinkShowPropertyCommand_Click(object sender, RoutedEventArgs e)
        {
            var menu = sender as MenuItem;
            if (menu == null) return;
            this.ThisModel?.OnUrlLinkShowProperty($"{menu.DataContext}");
        }

        /// <summary>
        /// The add-reference command takes no argument, so only the sender type is checked.
        /// </summary>
        private void AddReferenceCommand_Click(object sender, RoutedEventArgs e)
        {
            var menu = sender as MenuItem;
            if (menu == null) return;
            this.ThisModel?.OnAddReference();
        }
        /// <summary>
        /// Reference commands need a ReferencesItem as DataContext and pass its ItemValue; any
        /// other DataContext is ignored.
        /// </summary>
        private void ReferenceDeleteCommand_Click(object sender, RoutedEventArgs e)
        {
            var menu = sender as MenuItem;
            if (menu == null) return;
            var dataContext = menu.DataContext as ReferencesItem;
            if (dataContext == null) return;
            this.ThisModel?.OnReferenceDelete(dataContext.ItemValue);
        }
        private void ReferenceShowCommand_Click(object sender, RoutedEventArgs e)
        {
            var menu = sender as MenuItem;
            if (menu == null) return;
            var dataContext = menu.DataContext as ReferencesItem;
            if (dataContext == null) return;
            this.ThisModel?.OnReferenceShow(dataContext.ItemValue);
        }
        /// <summary>
        /// Opens the selected file or link through App.MainModel. An item being renamed is skipped,
        /// so a double-tap inside its text box does not open it. Any exception while opening is
        /// swallowed.
        /// </summary>
        private void TreeView_DoubleTapped(object sender, Avalonia.Input.TappedEventArgs e)
        {
            try
            {
                var fileStruct = this.TreeProjectStructure.SelectedItem as ProjectFileItem;
                if (fileStruct != null)
                {
                    if (fileStruct.IsEditMode)
                    {
                        return;
                    }
                    App.MainModel.OpenFileItemProject(fileStruct);
                }
                var linkItem = this.TreeProjectStructure.SelectedItem as ProjectLinkItem;
                if (linkItem != null)
                {
                    if (linkItem.IsEditMode)
                    {
                        return;
                    }
                    App.MainModel.OpenFileItemProject(linkItem);
                }
            }
            catch { }
        }
        /// <summary>
        /// Called once from the first Loaded pass, inside its try block, with the project tree as
        /// the argument.
        /// </summary>
        private void ConfigureDragDrop(TreeView treeView)
        {
        }



    }
}
