/*
 * Code-behind for a tree of a solution's projects, folders, files, links and references. It keeps
 * the tree's selection in step with a SolutionViewModel in both directions and routes keyboard and
 * context-menu actions to the view model, to the project owning the clicked node, or to
 * App.MainModel. The model is read from DataContext on the first Loaded; its PropertyChanged
 * handler is hooked on each Loaded and unhooked on Unloaded. Tree-to-model selection goes through
 * SelectionChanged and SetSelectedItem, and model-to-tree through SelectedItem notifications and
 * SelectSingleItem, with _selectionSyncInProgress stopping the two from echoing into each other.
 */
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Threading;
using DiagramDesigner.ViewModels;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;


namespace DiagramDesigner.Views;

public partial class SolutionView : UserControl
{
	#region Variables

	/// <summary>
	/// True until the first Loaded has read DataContext; later Loaded events only rehook the stored
	/// model, so a DataContext assigned afterwards is not picked up.
	/// </summary>
	private bool IsFirstLoaded = true;
	/// <summary>
	/// Null when the DataContext was not a SolutionViewModel; every model call below then does
	/// nothing through null-conditional access.
	/// </summary>
	private SolutionViewModel ThisModel;
	/// <summary>
	/// Set while SelectSingleItem writes the tree's selection, so SelectionChanged raised by those
	/// writes is not pushed back to the model and a nested SelectSingleItem call returns at once.
	/// </summary>
	private bool _selectionSyncInProgress;
	#endregion

	#region Constructor

	public SolutionView()
	{
		InitializeComponent();

		// In the designer no handlers are attached at all, including the key handler below, so no
		// model is ever hooked.
		if (Avalonia.Controls.Design.IsDesignMode)
		{
			return;
		}
		this.Loaded += SolutionView_Loaded;
		this.Unloaded += SolutionView_Unloaded;
		// Added as a tunnel handler so the tree sees Enter and Escape before the inline
		// rename TextBox consumes them; Delete is left to the TextBox while it is being typed in.
		TreeSolutionStructure.AddHandler(InputElement.KeyDownEvent, TreeSolutionStructure_KeyDown, RoutingStrategies.Tunnel);
	}

	private void SolutionView_Loaded(object sender, RoutedEventArgs e)
	{
		// A repeat load only rehooks the handler removed in Unloaded; the tree's selection is not
		// pushed from the model again.
		if (!IsFirstLoaded)
		{
			if (ThisModel != null)
			{
				ThisModel.PropertyChanged += ThisModel_PropertyChanged;
			}
			return;
		}
		ThisModel = DataContext as SolutionViewModel;
		if (ThisModel != null)
		{
			ThisModel.PropertyChanged += ThisModel_PropertyChanged;
			// The first selection comes from the model, falling back to Root when the model has
			// nothing selected yet.
			SelectSingleItem(ThisModel.SelectedItem ?? ThisModel.Root);
		}
		IsFirstLoaded = false;
	}

	/// <summary>
	/// Unhooks the model so it does not keep this view alive. Loaded rehooks it when the view
	/// comes back.
	/// </summary>
	private void SolutionView_Unloaded(object sender, RoutedEventArgs e)
	{
		if (ThisModel != null)
		{
			ThisModel.PropertyChanged -= ThisModel_PropertyChanged;
		}
	}

	private void ThisModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
	{
		// Only SelectedItem changes are mirrored into the tree; other properties are ignored.
		if (e.PropertyName == nameof(SolutionViewModel.SelectedItem))
		{
			SelectSingleItem(ThisModel?.SelectedItem);
		}
	}
	#endregion

	#region Keyboard and context menu operations

	private void TreeSolutionStructure_KeyDown(object sender, KeyEventArgs e)
	{
		// Enter and Escape are marked handled whenever a node is selected, even if nothing was
		// being renamed, so the tree does no further processing for them.
		if (e.Key == Key.Enter && TreeSolutionStructure.SelectedItem != null)
		{
			var selectedItem = TreeSolutionStructure.SelectedItem;
			if (selectedItem is ProjectFolderItem folder)
			{
				if (folder.IsEditMode)
				{
					// The typed name is committed first and edit mode is left afterwards; Escape
					// below leaves edit mode without committing, discarding the text.
					TryApplyEditedValue(folder);
					folder.IsEditMode = false;
				}
			}
			else if (selectedItem is ProjectFileItem file && file.IsEditMode)
			{
				TryApplyEditedValue(file);
				file.IsEditMode = false;
			}
			e.Handled = true;
		}
		else if (e.Key == Key.Escape && TreeSolutionStructure.SelectedItem != null)
		{
			var selectedItem = TreeSolutionStructure.SelectedItem;
			if (selectedItem is ProjectFolderItem folder)
			{
				folder.IsEditMode = false;
			}
			else if (selectedItem is ProjectFileItem file)
			{
				file.IsEditMode = false;
			}
			e.Handled = true;
		}
		else if (e.Key == Key.Delete && e.Source is not TextBox)
		{
			// Delete works on the multi-selection when several nodes are chosen, otherwise on the
			// single selected node; see GetDeleteCommandParameter.
			ThisModel?.ItemDeleteCommand.Execute(GetDeleteCommandParameter());
			e.Handled = true;
		}
	}

	/// <summary>
	/// Finds the node's tree container, then its child TextBox named "textBox", and copies the text
	/// into DisplayName; any exception during the lookup is swallowed, leaving DisplayName as it
	/// was.
	/// </summary>
	private void TryApplyEditedValue(ProjectFolderItem folder)
	{
		try
		{
			var item = TreeSolutionStructure.TreeContainerFromItem(folder);
			var txtFolder = item.FindChild<TextBox>("textBox");
			folder.DisplayName = txtFolder.Text;
		}
		catch
		{
		}
	}

	/// <summary>
	/// Same lookup and commit as the folder overload, for files.
	/// </summary>
	private void TryApplyEditedValue(ProjectFileItem file)
	{
		try
		{
			var item = TreeSolutionStructure.TreeContainerFromItem(file);
			var txtFile = item.FindChild<TextBox>("textBox");
			file.DisplayName = txtFile.Text;
		}
		catch
		{
		}
	}

	private ProjectViewModel GetProject(object context)
	{
		// Uses the project the model resolves for the node, or the active project when it resolves
		// none.
		return ThisModel?.GetProjectByItem(context) ?? ThisModel?.ActiveProject;
	}

	private object GetProjectContextArgument(object context)
	{
		// A project node yields its loaded project's full path, else its stored ProjectPath; any
		// other node yields its string form, and null becomes an empty string.
		if (context is SolutionProjectItem solutionProjectItem)
		{
			return solutionProjectItem.Project?.Instance?.ThisPath?.FullName ?? solutionProjectItem.ProjectPath;
		}
		return $"{context}";
	}

	private void TreeView_SelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		if (_selectionSyncInProgress)
		{
			return;
		}
		// An emptied tree selection does not clear the model; the model's item is put back
		// instead.
		if (TreeSolutionStructure.SelectedItem == null)
		{
			RestoreSelectedItemIfNeeded();
			return;
		}
		ThisModel?.SetSelectedItem(TreeSolutionStructure.SelectedItem);
	}

	/// <summary>
	/// Double-tap selects the node in the model, then opens a file or link unless it is being
	/// renamed; exceptions while opening are swallowed.
	/// </summary>
	private void TreeView_DoubleTapped(object sender, Avalonia.Input.TappedEventArgs e)
	{
		try
		{
			ThisModel?.SetSelectedItem(TreeSolutionStructure.SelectedItem);
			if (TreeSolutionStructure.SelectedItem is ProjectFileItem fileItem)
			{
				if (fileItem.IsEditMode)
				{
					return;
				}
				App.MainModel.OpenFileItemProject(fileItem);
			}
			else if (TreeSolutionStructure.SelectedItem is ProjectLinkItem projectLinkItem)
			{
				if (projectLinkItem.IsEditMode)
				{
					return;
				}
				App.MainModel.OpenFileItemProject(projectLinkItem);
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Each menu handler below reads the clicked node from the MenuItem's DataContext, resolves its
	/// project with GetProject and passes GetProjectContextArgument; a sender that is not a
	/// MenuItem, or an unresolved project, does nothing.
	/// </summary>
	private void FolderAddExistsCommand_Click(object sender, RoutedEventArgs e)
	{
		if (sender is not MenuItem menuItem)
		{
			return;
		}
		GetProject(menuItem.DataContext)?.OnFolderAddExists(GetProjectContextArgument(menuItem.DataContext));
	}
	private void FolderAddNewCommand_Click(object sender, RoutedEventArgs e)
	{
		if (sender is not MenuItem menuItem)
		{
			return;
		}
		GetProject(menuItem.DataContext)?.OnFolderAddNew(GetProjectContextArgument(menuItem.DataContext));
	}
	private void FolderNewFolderCommand_Click(object sender, RoutedEventArgs e)
	{
		if (sender is not MenuItem menuItem)
		{
			return;
		}
		GetProject(menuItem.DataContext)?.OnFolderNewFolder(GetProjectContextArgument(menuItem.DataContext));
	}
	private void FolderAddFolderExistsCommand_Click(object sender, RoutedEventArgs e)
	{
		if (sender is not MenuItem menuItem)
		{
			return;
		}
		GetProject(menuItem.DataContext)?.OnFolderAddFolderExists(GetProjectContextArgument(menuItem.DataContext));
	}
	private void FolderAddLinkExistsCommand_Click(object sender, RoutedEventArgs e)
	{
		if (sender is not MenuItem menuItem)
		{
			return;
		}
		GetProject(menuItem.DataContext)?.OnFolderAddLinkExists(GetProjectContextArgument(menuItem.DataContext));
	}

	private void FolderAddUrlLinkExistsCommand_Click(object sender, RoutedEventArgs e)
	{
		if (sender is not MenuItem menuItem)
		{
			return;
		}
		GetProject(menuItem.DataContext)?.OnFolderAddUrlLinkExists(GetProjectContextArgument(menuItem.DataContext));
	}

	private void ImportAllFromCommand_Click(object sender, RoutedEventArgs e)
	{
		if (sender is not MenuItem menuItem)
		{
			return;
		}
		GetProject(menuItem.DataContext)?.OnImportAllFrom(GetProjectContextArgument(menuItem.DataContext));
	}

	private void CorrectPathLinksCommand_Click(object sender, RoutedEventArgs e)
	{
		if (sender is not MenuItem menuItem)
		{
			return;
		}
		GetProject(menuItem.DataContext)?.OnCorrectPathLinks(GetProjectContextArgument(menuItem.DataContext));
	}

	private void FolderShowCommand_Click(object sender, RoutedEventArgs e)
	{
		if (sender is not MenuItem menuItem)
		{
			return;
		}
		GetProject(menuItem.DataContext)?.OnFolderShow(GetProjectContextArgument(menuItem.DataContext));
	}

	private void RemoveUnusedDiagramCommand_Click(object sender, RoutedEventArgs e)
	{
		if (sender is not MenuItem menuItem)
		{
			return;
		}
		GetProject(menuItem.DataContext)?.RemoveUnusedDiagram(GetProjectContextArgument(menuItem.DataContext));
	}

	private void ProjectPropertiesCommand_Click(object sender, RoutedEventArgs e)
	{
		if (sender is not MenuItem menuItem)
		{
			return;
		}
		GetProject(menuItem.DataContext)?.OnProjectProperties(GetProjectContextArgument(menuItem.DataContext));
	}

	private void FileShowCommand_Click(object sender, RoutedEventArgs e)
	{
		if (sender is not MenuItem menuItem)
		{
			return;
		}
		GetProject(menuItem.DataContext)?.OnFileShow(GetProjectContextArgument(menuItem.DataContext));
	}

	private void UrlLinkShowPropertyCommand_Click(object sender, RoutedEventArgs e)
	{
		if (sender is not MenuItem menuItem)
		{
			return;
		}
		GetProject(menuItem.DataContext)?.OnUrlLinkShowProperty(GetProjectContextArgument(menuItem.DataContext));
	}

	private void AddReferenceCommand_Click(object sender, RoutedEventArgs e)
	{
		if (sender is not MenuItem menuItem)
		{
			return;
		}
		// Only the project is resolved from the node; no argument is passed.
		GetProject(menuItem.DataContext)?.OnAddReference();
	}

	private void ReferenceDeleteCommand_Click(object sender, RoutedEventArgs e)
	{
		// Reference actions go to the reference's own OwnerProject with its ItemValue, without
		// GetProject.
		if (sender is not MenuItem menuItem || menuItem.DataContext is not ReferencesItem referenceItem)
		{
			return;
		}
		referenceItem.OwnerProject?.OnReferenceDelete(referenceItem.ItemValue);
	}

	private void ReferenceShowCommand_Click(object sender, RoutedEventArgs e)
	{
		if (sender is not MenuItem menuItem || menuItem.DataContext is not ReferencesItem referenceItem)
		{
			return;
		}
		referenceItem.OwnerProject?.OnReferenceShow(referenceItem.ItemValue);
	}

	private void SolutionAddProjectCommand_Click(object sender, RoutedEventArgs e)
	{
		// Acts on the whole solution, so the clicked node is not needed.
		App.MainModel?.AddExistingProjectToCurrentSolution();
	}

	private void SetActiveProjectCommand_Click(object sender, RoutedEventArgs e)
	{
		if (sender is not MenuItem menuItem)
		{
			return;
		}
		// The clicked node itself is passed; the model decides which project it stands for.
		ThisModel?.SetActiveProject(menuItem.DataContext);
	}

	private void RemoveProjectFromSolutionCommand_Click(object sender, RoutedEventArgs e)
	{
		if (sender is not MenuItem menuItem)
		{
			return;
		}
		App.MainModel?.RemoveProjectFromSolution(menuItem.DataContext);
	}

	private void ProjectItemCutCommand_Click(object sender, RoutedEventArgs e)
	{
		if (sender is not MenuItem menuItem)
		{
			return;
		}
		GetProject(menuItem.DataContext)?.OnFolderCut(GetProjectContextArgument(menuItem.DataContext));
	}

	private void ProjectItemCopyCommand_Click(object sender, RoutedEventArgs e)
	{
		if (sender is not MenuItem menuItem)
		{
			return;
		}
		GetProject(menuItem.DataContext)?.OnFolderCopy(GetProjectContextArgument(menuItem.DataContext));
	}

	private void ProjectItemPasteCommand_Click(object sender, RoutedEventArgs e)
	{
		if (sender is not MenuItem menuItem)
		{
			return;
		}
		GetProject(menuItem.DataContext)?.OnFolderPaste(GetProjectContextArgument(menuItem.DataContext));
	}

	private void ProjectItemDeleteCommand_Click(object sender, RoutedEventArgs e)
	{
		if (sender is not MenuItem menuItem)
		{
			return;
		}
		GetProject(menuItem.DataContext)?.OnFolderDelete(GetProjectContextArgument(menuItem.DataContext));
	}

	private void FileDeleteCommand_Click(object sender, RoutedEventArgs e)
	{
		if (sender is not MenuItem menuItem)
		{
			return;
		}
		// A file's menu Delete can cover the whole selection; see GetDeleteCommandParameter.
		ThisModel?.ItemDeleteCommand.Execute(GetDeleteCommandParameter(menuItem.DataContext));
	}

	private void DeleteSelectedItemsButton_Click(object sender, RoutedEventArgs e)
	{
		// With no menu node, the button deletes the selection or the single selected node.
		ThisModel?.ItemDeleteCommand.Execute(GetDeleteCommandParameter());
	}

	private void ProjectItemRenameCommand_Click(object sender, RoutedEventArgs e)
	{
		if (sender is not MenuItem menuItem)
		{
			return;
		}
		GetProject(menuItem.DataContext)?.OnFolderRename(GetProjectContextArgument(menuItem.DataContext));
	}

	/// <summary>
	/// For a file node from the menu, the whole selection is returned only when it holds more than
	/// one file and includes that same instance: files A and B selected, menu on A gives [A, B],
	/// menu on unselected C gives C. Otherwise, more than one selected item gives the list, else
	/// the context node or the tree's selection, which may be null.
	/// </summary>
	private object GetDeleteCommandParameter(object contextItem = null)
	{
		var selectedItems = GetSelectedItemsSnapshot();
		if (contextItem is ProjectFileItem fileItem)
		{
			var selectedFiles = selectedItems.OfType<ProjectFileItem>().ToList();
			if (selectedFiles.Count > 1 && selectedFiles.Any(item => ReferenceEquals(item, fileItem)))
			{
				return selectedItems;
			}
			return contextItem;
		}

		if (selectedItems.Count > 1)
		{
			return selectedItems;
		}
		return contextItem ?? TreeSolutionStructure.SelectedItem;
	}

	/// <summary>
	/// Copies the selection into a new list without nulls, so the command gets a list that later
	/// tree changes do not alter; falls back to SelectedItem when SelectedItems is null.
	/// </summary>
	private List<object> GetSelectedItemsSnapshot()
	{
		var selectedItems = TreeSolutionStructure.SelectedItems;
		if (selectedItems == null)
		{
			return TreeSolutionStructure.SelectedItem != null
				? new List<object> { TreeSolutionStructure.SelectedItem }
				: new List<object>();
		}
		return selectedItems.Cast<object>().Where(item => item != null).ToList();
	}

	/// <summary>
	/// Makes item the tree's only selection: SelectedItems is cleared, SelectedItem is set, and the
	/// item is added to SelectedItems only if setting SelectedItem did not already put it there
	/// (reference comparison). Null clears the selection.
	/// </summary>
	private void SelectSingleItem(object item)
	{
		if (TreeSolutionStructure == null || _selectionSyncInProgress)
		{
			return;
		}

		_selectionSyncInProgress = true;
		try
		{
			TreeSolutionStructure.SelectedItems?.Clear();
			if (item == null)
			{
				TreeSolutionStructure.SelectedItem = null;
				return;
			}

			TreeSolutionStructure.SelectedItem = item;
			if (TreeSolutionStructure.SelectedItems != null &&
				!TreeSolutionStructure.SelectedItems.Cast<object>().Any(selected => selected == item))
			{
				TreeSolutionStructure.SelectedItems.Add(item);
			}
		}
		finally
		{
			// Reset in finally so the early return for null, or an exception, cannot leave
			// selection syncing blocked.
			_selectionSyncInProgress = false;
		}
	}

	/// <summary>
	/// Puts the model's item back into an emptied tree. The work is posted at Render priority
	/// rather than done inline so it runs after the tree finishes its current selection change; it
	/// re-checks that the tree is still empty and uses the model item captured when the event
	/// fired.
	/// </summary>
	private void RestoreSelectedItemIfNeeded()
	{
		var targetItem = ThisModel?.SelectedItem;
		if (targetItem == null)
		{
			return;
		}

		Dispatcher.UIThread.Post(() =>
		{
			if (TreeSolutionStructure?.SelectedItem == null)
			{
				SelectSingleItem(targetItem);
			}
		}, DispatcherPriority.Render);
	}
	#endregion
}
