/*
 * Backs a dialog that attaches one image to an ImageType. The dialog edits a new ImageType built
 * from the passed one's id, keeps the passed object as OldValue, and writes the final id into it
 * only on OK. Images live in an Images folder beside the diagram file and are named after the id
 * plus the picked file's extension, which is how OnLoaded finds the current image. Picking,
 * capturing and clearing only change ImageFile and the pending file to delete; every disk change
 * happens in OnOk. ThisView must be set before OK or Cancel, since both close the window found
 * above it.
 */
using Avalonia.Controls;
using Avalonia.Platform.Storage;
using DiagramDesigner.Infrastructure;
using MVVM_Framework;
using ReactiveUI;
using System;
using System.IO;
using System.Linq;
using System.Windows.Input;
using ToolboxDesigner.Core;
using ToolboxDesigner.Windows;

namespace DiagramDesigner.ViewModels
{
    class ImageViewModel : BindableBase
    {
        /// <summary>
        /// Set by the view; OK and Cancel walk up from it to find the window to close.
        /// </summary>
        public Views.ImageView ThisView;
        public ICommand LoadImageCommand { get; set; }
        public ICommand ClearCommand { get; }
        public ICommand OkCommand { get; }
        public ICommand CancelCommand { get; }
        public ICommand ScreenCaptureCommand { get; }



        /// <summary>
        /// Shared by all instances; records the folder of the last picked or captured image.
        /// </summary>
        static string previousImageDirectory = null;

        private FileInfo _imageFile;
        private DirectoryInfo _imageDirectory;
        private ImageType _imageType;
        /// <summary>
        /// Full path of an Images-folder file that OnClear unselected; it is deleted from disk only
        /// in OnOk.
        /// </summary>
        private string _clearedFile;

        public FileInfo ImageFile
        {
            get { return _imageFile; }
            set
            {
                if (SetProperty(ref _imageFile, value))
                {
                    // The text block shows whenever no image is selected, and is updated only when
                    // SetProperty reports a change.
                    TextBlockVisible = value is null;
                }
            }
        }

        /// <summary>
        /// The ImageType passed in; its Id is overwritten with the edited id when OK is pressed.
        /// </summary>
        public ImageType OldValue { get; private set; }

        public ImageType ImageType
        {
            get { return _imageType; }
            set { SetProperty(ref _imageType, value); }
        }

        bool _textBlockVisible = true;
        public bool TextBlockVisible
        {
            get { return _textBlockVisible; }
            set { SetProperty(ref _textBlockVisible, value); }
        }


        public ImageViewModel(ImageType value, FileInfo diagramDirectory)
        {
            // The parameter is the diagram file, so DirectoryName is its folder and images go to
            // an Images subfolder beside it, e.g. a diagram in D:\Work gives D:\Work\Images.
            _imageDirectory = new DirectoryInfo(Path.Combine(diagramDirectory.DirectoryName, "Images"));

            // Working on a fresh ImageType built from the id string keeps Clear and new ids away
            // from the caller's object until OK.
            this.ImageType = new ImageType(value.Id.ToString());
            this.OldValue = value;

            this.LoadImageCommand = ReactiveCommand.Create(this.OnLoadImage);
            this.ClearCommand = ReactiveCommand.Create(this.OnClear);
            this.OkCommand = ReactiveCommand.Create(this.OnOk);
            this.CancelCommand = ReactiveCommand.Create(this.OnCancel);
            this.ScreenCaptureCommand = ReactiveCommand.Create(this.OnScreenCapture);
        }

        private async void OnLoadImage()
        {
            try
            {
                var storage = App.ThisMainWindow.StorageProvider;
                var options = new FilePickerOpenOptions
                {
                    Title = Languages.Properties.Resources.Open,
                    AllowMultiple = false,
                    SuggestedStartLocation = Settings.Instance.PreviousDirectory.ToStorage(),
                    FileTypeFilter = new FilePickerFileType[]
                    {
                     new FilePickerFileType(Languages.Properties.Resources.ImageFiles + " (*.png)") {Patterns=new[] { "*.png" }, MimeTypes = new[] { "*/*" } },
                    }
                };
                var result = await storage.OpenFilePickerAsync(options);
                // An empty result means the picker was closed without a choice.
                if (result.Count == 0)
                    return;

                // AllowMultiple is off, so the first entry is the only choice.
                var fileName = result[0].GetPath();

                try
                {
                    this.ImageFile = new FileInfo(fileName);
                    previousImageDirectory = ImageFile.DirectoryName;
                }
                catch (Exception ex)
                {
                    await MessageBox.MessageError(ex.StackTrace, ex.Message);
                }
            }
            catch
            {

            }
        }

        public void OnLoaded()
        {
            try
            {
                // Files are matched by name without extension against the id string, so <id>.png
                // in the Images folder is found; if none matches, ImageFile becomes null and the
                // placeholder text shows.
                var id = this.ImageType.Id.ToString();
                if (_imageDirectory.Exists)
                {
                    this.ImageFile = _imageDirectory
                        .EnumerateFiles()
                        .FirstOrDefault(f => Path.GetFileNameWithoutExtension(f.Name).Equals(id));
                }
            }
            catch
            {

            }
        }
        void OnClear()
        {
            try
            {
                if (ImageFile is not null)
                {
                    // Only a file already inside the images folder belongs to the step, so only
                    // that file is marked for deletion on OK and its id reset. A file picked from
                    // elsewhere is only unselected.
                    if (_imageDirectory.FullName.Equals(ImageFile.DirectoryName))
                    {
                        var filename = ImageFile.FullName;
                        // Cleared here; the file is removed from disk only when OK is pressed.
                        ImageFile = null;

                        _clearedFile = filename;
                        // Resetting the id makes OnOk give any later image a new id, so its file
                        // name cannot collide with the file waiting to be deleted.
                        ImageType.Id = Guid.Empty;
                    }
                    else
                    {
                        ImageFile = null;
                    }
                }
            }
            catch
            {

            }
        }

        private void OnOk()
        {
            OnOk(this.ThisView.FindParent<Window>());

        }

        private void OnCancel()
        {
            OnCancel(ThisView.FindParent<Window>());

        }

        private void OnScreenCapture()
        {
            try
            {
                // Asks the main model to start a screen capture.
                App.MainModel.SendCaptureImageScreenThumb();
            }
            catch
            {

            }
        }


        /// <summary>
        /// Commits the edit: a file already in the Images folder is renamed to its id name, any
        /// other file is copied in, and no image at all resets the id. After the cleared file is
        /// deleted, the id is copied to OldValue and the window is closed, even when a file step
        /// failed and its error was shown.
        /// </summary>
        internal async void OnOk(Window window)
        {
            try
            {
                if (ImageFile is not null)
                {
                    if (ImageFile.DirectoryName==_imageDirectory.FullName)
                    {
                        // A new id is made only when none is set, so confirming again keeps the
                        // same file name.
                        if (ImageType.Id == Guid.Empty)
                        {
                            ImageType.Id = Guid.NewGuid();
                        }

                        var filename = ImageType.Id.ToString() + ImageFile.Extension;
                        var path = Path.Combine(_imageDirectory.FullName, filename);

                        try
                        {
                            // Another file already at the target name is removed so the rename can
                            // go through; when the image already has its id name nothing is
                            // touched, e.g. Images\old.png becomes Images\<id>.png.
                            if (path != ImageFile.FullName)
                                File.Delete(path);
                        }
                        catch
                        {

                        }
                        if (path != ImageFile.FullName)
                            File.Move(ImageFile.FullName, path);
                    }
                    else
                    {

                        // Copying from outside needs the Images folder, which may not exist yet.
                        if (!_imageDirectory.Exists)
                        {
                            Directory.CreateDirectory(_imageDirectory.FullName);
                        }

                        if (ImageType.Id == Guid.Empty)
                        {
                            ImageType.Id = Guid.NewGuid();
                        }

                        var filename = ImageType.Id.ToString() + ImageFile.Extension;
                        var path = Path.Combine(_imageDirectory.FullName, filename);

                        try
                        {
                            // Deleting first lets the copy replace an earlier image with the same
                            // id and extension; a failed delete is ignored, and File.Copy then
                            // throws if the file is still there.
                            File.Delete(path);
                        }
                        catch
                        {

                        }
                        File.Copy(ImageFile.FullName, path);
                    }
                }

                if (ImageFile is null)
                {
                    // With no image left the id is reset, so OldValue ends up with Guid.Empty.
                    ImageType.Id = Guid.Empty;
                }

                if (_clearedFile is not null)
                {
                    // The cleared file is removed last, after any new image has been written under
                    // its new id.
                    File.Delete(_clearedFile);
                }
            }
            catch (Exception ex)
            {
                await MessageBox.MessageError(ex.StackTrace, ex.Message);
            }

            try
            {
                // Under a test flag, both ids are logged before OldValue is updated.
                if (MainHelpers.Paths.IsLorrotixTest)
                {
                    App.cLog.WriteLog($"ImageType: {ImageType.Id}");
                    App.cLog.WriteLog($"OldValue: {OldValue.Id}");
                }

                this.OldValue.Id = this.ImageType.Id;

                // Marks the dialog as accepted for the caller when the window is an ImageWindow.
                if (window is ImageWindow)
                {
                    (window as ImageWindow).IsDialogResult = true;
                }

                window.Close();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Closes the window without writing anything back: OldValue keeps its id and no file on
        /// disk is changed.
        /// </summary>
        internal void OnCancel(Window window)
        {
            try
            {
                if (window is ExpressionWindow)
                {
                    (window as ExpressionWindow).IsDialogResult = false;
                }

                window.Close();
            }
            catch
            {

            }
        }


        /// <summary>
        /// Takes an image file by path, such as a screen capture, and selects it just as the picker
        /// does; it is copied into the Images folder only on OK.
        /// </summary>
        internal async void SetImageScreenThumb(string filename)
        {
            try
            {
                this.ImageFile = new FileInfo(filename);
                previousImageDirectory = ImageFile.DirectoryName;
            }
            catch (Exception ex)
            {
                await MessageBox.MessageError(ex.StackTrace, ex.Message);
            }
        }

    }
}
