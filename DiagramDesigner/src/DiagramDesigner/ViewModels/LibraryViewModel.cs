/*
 * Presents the template library folder as a tree: FileSystem holds one FileSystemViewModel per
 * visible subfolder, followed by the diagram files at the root. Commands add a diagram copy,
 * create, rename and delete folders or files, paste a template into the open diagram or add it to
 * the project. After each disk change the matching item is inserted or removed in place instead of
 * reloading, using the folders-then-files order to find the index, and a null entry stands for an
 * empty root file list. CreateTemplate loads a diagram file and returns its selection without the
 * start and end blocks.
 */
using DiagramDesigner.Functionality;
using DiagramDesigner.Infrastructure;
using DiagramDesigner.Models;
using static DiagramDesigner.Models.Globals;
using LightInject;
using MVVM_Framework;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ToolboxDesigner.Core;
using ToolboxDesigner.Windows;

namespace DiagramDesigner.ViewModels
{
    internal class LibraryViewModel : ViewModelBase
    {
        /// <summary>
        /// Root of the library, taken from MainHelpers.Paths.PathLibrary and created at
        /// construction if it is missing.
        /// </summary>
        private DirectoryInfo libraryDirectory;

        /// <summary>
        /// Items are typed object so that folders, files and the null placeholder fit in one list;
        /// folder items are kept before file items.
        /// </summary>
        public ObservableCollection<object> FileSystem { get; set; } = new ObservableCollection<object>();

        public ICommand DeleteCommand { get; }
        public ICommand CreateNewFolderCommand { get; }

        public ICommand CreateNewFolderRootCommand { get; }
        public ICommand RenameCommand { get; }

        public ICommand AddDiagramToLibraryCommand { get; }

        public ICommand PasteTemplateIntoDiagramCommand { get; }
        public ICommand AddTemplateToProjectCommand { get; }


        public LibraryViewModel()
        {
            try
            {
                this.libraryDirectory = new DirectoryInfo(MainHelpers.Paths.PathLibrary);
                if (!this.libraryDirectory.Exists)
                {
                    this.libraryDirectory.Create();
                }

                var folders = this.libraryDirectory.GetDirectories();
                foreach (var directory in folders)
                {
                    // Hidden subfolders are left out of the tree.
                    if (directory.Attributes.HasFlag(FileAttributes.Hidden))
                        continue;

                    FileSystem.Add(new FileSystemViewModel(directory));

                }

                // Root diagram files are appended after all the folders.
                var diagramFiles = this.libraryDirectory.EnumerateDiagramFiles();
                if (diagramFiles.Count() > 0)
                {
                    this.FileSystem.AddRange(diagramFiles);
                }

                this.AddDiagramToLibraryCommand = ReactiveCommand.Create<object>(OnAddDiagramToLibraryCommand);
                this.CreateNewFolderCommand = ReactiveCommand.Create<object>(this.CreateNewFolder);
                this.DeleteCommand = ReactiveCommand.Create<object>(this.DeleteObject);
                this.RenameCommand = ReactiveCommand.Create<object>(this.Rename);
                this.PasteTemplateIntoDiagramCommand = ReactiveCommand.Create<object>(this.PasteTemplateIntoDiagram);
                this.AddTemplateToProjectCommand = ReactiveCommand.Create<object>(this.AddTemplateToProject);
                this.CreateNewFolderRootCommand = ReactiveCommand.Create<object>(this.CreateNewFolderRoot);

            }
            catch (Exception ex)
            {

            }

        }

        /// <summary>
        /// Adds the clicked library file to the current project by its full path; folders and other
        /// items are ignored.
        /// </summary>
        public void AddTemplateToProject(object obj)
        {
            var file = obj as FileViewModel;
            if (file is null)
                return;


            var path = file.File.FullName;
            App.MainModel.AddToProjectFromFile(null, path);

        }

        public async void PasteTemplateIntoDiagram(object obj)
        {
            var file = obj as FileViewModel;
            if (file is null)
                return;

            // The welcome tab has no diagram to paste into.
            if (App.MainModel.CurrentTabItem.IsWelcome)
                return;

            // Builds the template through App.MainModel.Library; a null result, from a failed
            // import, pastes nothing.
            var template = await App.MainModel.Library.CreateTemplate(file.File);
            if (template is not null)
            {
                App.MainModel.CurrentTabItem.Content.PasteTemplate(template);
            }
        }

        public void OnAddDiagramToLibraryCommand(object obj)
        {
            try
            {
                var folder = obj as FileSystemViewModel;
                if (folder is null)
                    return;

                // Copies the diagram of the current tab into the clicked folder; any exception is
                // swallowed.
                App.MainModel.Library.AddDiagramToLibrary(App.MainModel.CurrentTabItem.Content.ThisPath, folder.Directory);
            }
            catch
            {

            }
        }

        public void Rename(object obj)
        {
            // Only switches the clicked folder or file item into edit mode; nothing is renamed
            // here.
            var sys=obj as FileSystemViewModel;
            if (sys is not null)
            {
                sys.IsEditMode = true;
            }

            var file= obj as FileViewModel;
            if (file is not null)
                file.IsEditMode = true;
        }

        /// <summary>
        /// Loads a diagram file into a new DiagramViewModel and returns its content as a template.
        /// Everything is selected, then blocks whose InternalName is Start or ReturnOrStop, in any
        /// case, are dropped from the selection when their flag is set. A remaining selection is
        /// copied into Diagram; otherwise only Properties are returned. A failed import or any
        /// exception gives null.
        /// </summary>
        public async Task<Template> CreateTemplate(FileInfo template, bool remove_Start=true, bool remove_ReturnOrStop=true)
        {
            try
            {
                // Palette translation is on only while the template loads; the finally block turns
                // it off on every exit.
                App.MainModel.Toolbox.paletteService.EnableTranslate = true;

                DiagramViewModel templateDiagram =  App.Container.Create<DiagramViewModel>();
                templateDiagram.IsFastLoad = false;

                if (await templateDiagram.ImportFromFile(template.FullName, true))
                {
                    // Everything is selected first so that removing the Start and ReturnOrStop
                    // blocks leaves all other blocks selected.
                    templateDiagram.SelectionService.SelectAllForTemplate();

                    foreach (var block in templateDiagram.Blocks
                        .Where(block =>
                        (block.Content is ToolboxItemSettings x) &&
                        (
                          (remove_Start && string.Equals(x.InternalName, "Start", StringComparison.InvariantCultureIgnoreCase)) ||
                          (remove_ReturnOrStop == true && string.Equals(x.InternalName, "ReturnOrStop", StringComparison.InvariantCultureIgnoreCase))
                        )

                    ))
                    {
                        templateDiagram.SelectionService.RemoveFromSelection(block);

                    }

                    if (templateDiagram.SelectionService.CurrentSelection.Count > 0)
                        return new()
                        {
                            Diagram = templateDiagram.Copy()    ,
                            Properties = templateDiagram.Properties,
                        };
                    else
                    {
                        return new()
                        {
                            Properties = templateDiagram.Properties
                        };
                    }

                }
            }
            catch
            {

            }
            finally
            {
                App.MainModel.Toolbox.paletteService.EnableTranslate = false;
            }

                return null;
        }


        /// <summary>
        /// Asks for a template name, defaulting to the diagram's file name, and copies the diagram
        /// into the target folder as that name plus DiagramExtension; a null target means the
        /// library root. Cancelling, or a failing copy such as an existing file name, ends the
        /// method with the tree unchanged.
        /// </summary>
        public async void AddDiagramToLibrary(FileInfo diagramFile, DirectoryInfo targetDirectory)
        {
            var name = await ShowInputDialog(
                Languages.Properties.Resources.EnterNewDiagramTemplateName,
                Path.GetFileNameWithoutExtension(diagramFile.Name)
            );
            if (name is null)
            {
                return;
            }

            if (targetDirectory is null)
            {
                targetDirectory = this.libraryDirectory;
            }

            var diagramFileName = Path.Combine(targetDirectory.FullName, name + "." + Variables.DiagramExtension);
            FileInfo fileCopy;
            try
            {
                fileCopy = diagramFile.CopyTo(diagramFileName);
            }
            catch (Exception ex)
            {
                return;
            }

            // Paths are compared normalized, so case and trailing separators do not matter.
            if (NormalizePath(targetDirectory.FullName) == NormalizePath(libraryDirectory.FullName))
            {
                // File items start right after the folder items, so the search for the insert
                // position begins at the folder count, e.g. 3 folders give index 3.
                var index = this.FileSystem.OfType<FileSystemViewModel>().Count();

                foreach (var file in this.libraryDirectory.EnumerateDiagramFiles().Select(f => f.File))
                {
                    // The first diagram file on disk that has no item yet is taken as the new copy.
                    // The item is built from fileCopy whatever file matched.
                    if (!this.FileSystem.OfType<FileViewModel>().Any(f => f.File.FullName == file.FullName))
                    {
                        this.FileSystem.Insert(index, new FileViewModel(fileCopy));
                        // Drops the null placeholder that marks a root without file items.
                        if (this.FileSystem.OfType<FileViewModel>().Count() > 0)
                        {
                            this.FileSystem.Remove(null);
                        }


                        return;
                    }

                    index++;
                }
            }
            else
            {
                // For a subfolder, each top-level folder item is asked to refresh the target; the
                // first that reports success ends the search.
                foreach (var child in this.FileSystem.OfType<FileSystemViewModel>())
                {
                    if (child.Update(targetDirectory))
                    {
                        return;
                    }
                }
            }
        }




        public void CreateNewFolderRoot(object obj)
        {
            // Passing null makes CreateNewFolder fall back to the library root.
            this.CreateNewFolder(null);
        }

        /// <summary>
        /// Asks for a name, then creates the folder under the clicked folder, under the folder of a
        /// clicked file, or under the root. A cancelled dialog gives a null name and nothing is
        /// created; a failing create, such as an invalid name, is ignored.
        /// </summary>
        public async void CreateNewFolder(object obj)
        {

            var name = await ShowInputDialog(Languages.Properties.Resources.EnterNewFolderName, Languages.Properties.Resources.NewFolder);

            DirectoryInfo selectedDirectory = null;
            if (obj is FileSystemViewModel vm1)
            {
                selectedDirectory = vm1.Directory;
            }

            if (obj is FileViewModel vm2)
            {
                selectedDirectory = vm2.Directory;
            }


            if (selectedDirectory is null)
            {
                selectedDirectory = this.libraryDirectory;
            }

            if (name is not null)
            {
                try
                {
                    selectedDirectory.CreateSubdirectory(name);
                }
                catch (Exception ex)
                {
                    return;
                }
                if (NormalizePath(selectedDirectory.FullName) == NormalizePath(libraryDirectory.FullName))
                {
                    // Walks the root folders on disk in order and inserts the first one without an
                    // item at the same position: for disk order A, B, C with items A and C, B is
                    // the first without an item and goes to index 1.
                    var index = 0;
                    {
                        foreach (var dir in this.libraryDirectory.GetDirectories())
                        {
                            if (!this.FileSystem.OfType<FileSystemViewModel>().Any(f => f.Folder.FullName == dir.FullName))
                            {
                                this.FileSystem.Insert(index, new FileSystemViewModel(dir));
                                return;
                            }
                            index++;
                        }
                    }
                }
                else
                {
                    // Otherwise the folder items are asked, one by one, to refresh the folder that
                    // received the new subfolder.
                    foreach (var child in this.FileSystem.OfType<FileSystemViewModel>())
                    {
                        if (child.Update(selectedDirectory))
                        {
                            return;
                        }
                    }
                }
            }


        }

        /// <summary>
        /// Shows the input box over the main window and returns the entered text, or null when the
        /// dialog ends with false.
        /// </summary>
        private async Task<string> ShowInputDialog(string message, string inputText)
        {
            var window = new InputBoxWindow();
            window.FormCaption = Languages.Properties.Resources.DiagramDesigner;
            window.LabelCaption = message;
            window.DefaultValue = inputText;

            if (! await window.ShowDialog<bool>(App.ThisMainWindow))
            {
                return null;
            }

            return window.InputValue;
        }

        /// <summary>
        /// After a Yes answer, deletes the clicked folder with all its contents or the clicked
        /// file, then drops its item from the tree. Read-only files are refused with an error
        /// message, and a failed delete leaves the tree unchanged.
        /// </summary>
        public async void DeleteObject(object obj)
        {
            try
            {
                var result = await MessageBox.MessageQuestion(Languages.Properties.Resources.AreYouSureDeleteObjectFromLibrary);
                if (result == MsBox.Avalonia.Enums.ButtonResult.Yes)
                {
                    var objet = CastToFileSystemInfo(obj);
                    if (objet is null)
                        return;

                    try
                    {
                        if (objet is DirectoryInfo dir)
                        {
                            dir.Delete(true);
                        }
                        else
                        {
                            if ((objet.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                            {
                                await MessageBox.MessageError(Languages.Properties.Resources.ObjectCanNotBeDeleted);
                                return;
                            }
                            objet.Delete();
                        }
                    }
                    catch (Exception ex)
                    {
                        return;
                    }

                    this.RemoveFromFilesSystem(obj);
                }
            }
            catch
            {

            }
        }


        /// <summary>
        /// Maps a folder item to its Folder and a file item to its File; anything else, including
        /// the null placeholder, gives null and the delete stops.
        /// </summary>
        private static FileSystemInfo CastToFileSystemInfo(object obj)
        {
            if (obj is FileSystemViewModel vmDir)
            {
                return vmDir.Folder;
            }
            else if (obj is FileViewModel vmFile)
            {
                return vmFile.File;
            }

            return null;
        }

        /// <summary>
        /// Removes the item from the root list or, failing that, lets each folder item try to
        /// remove it from its children, stopping at the first success.
        /// </summary>
        private void RemoveFromFilesSystem(object obj)
        {
            if (!this.FileSystem.Remove(obj))
            {
                foreach (var item in this.FileSystem.OfType<FileSystemViewModel>())
                {
                    if (item.Remove(obj))
                    {
                        break;
                    }
                }
            }
            else if (this.FileSystem.OfType<FileViewModel>().Count() == 0 && !this.FileSystem.Contains(null))
            {
                // When the last root file item goes, a single null entry is added to mark the
                // empty file list.
                this.FileSystem.Add(null);
            }
        }

        /// <summary>
        /// Builds a key for comparing folder paths: the URI's local path is made absolute, trailing
        /// separators are trimmed and the result is upper-cased, so C:\Lib\ and c:\lib both give
        /// C:\LIB.
        /// </summary>
        public static string NormalizePath(string path)
        {
            return Path.GetFullPath(new Uri(path).LocalPath)
                       .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                       .ToUpperInvariant();
        }
    }
}
