/*
 * Runs the dialog for setting up a new project. It shows recent projects and a list of base
 * folders, and previews the target path as the name, folder or checkbox changes. On OK it creates
 * the folder, stores FullPathProject and CreateWithIndex for the caller, saves the settings and
 * closes with true. Opening an existing or recent project closes with false instead. Every
 * input-change handler funnels into FillLocationHelp, which builds its path through GetFullPath,
 * the same helper OK uses.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Platform.Storage;
using DiagramDesigner.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.IO;

namespace DiagramDesigner
{
    public partial class CreateProjectWindow : Window
    {
        /// <summary>
        /// Bound through DataContext = this and refilled from App.MainModel.LastTenProjects
        /// whenever the recent list changes.
        /// </summary>
        public ObservableCollection<string> LastProjects { get; set; } = new ObservableCollection<string>();
        /// <summary>
        /// Result fields the caller reads after the dialog closes; they stay "" and -1 unless OK
        /// succeeds.
        /// </summary>
        public string FullPathProject = "";
        public int CreateWithIndex = -1;

        public CreateProjectWindow()
		{
			InitializeComponent();

            // The designer previewer gets only the loaded controls, with no DataContext or event
            // hookup.
            if (Avalonia.Controls.Design.IsDesignMode == true)
                return;

			this.DataContext = this;
			this.Loaded += Window_Loaded;
			this.Closed += Window_Closed;
		}
        private void Window_Loaded(object sender, RoutedEventArgs e)
		{
            this.Title = Languages.Properties.Resources.ConfigureNewProject;

            InitializeLastProjects();

            check_createdirectory.IsChecked = true;

			FillData();
			text_projectname.Text = Languages.Properties.Resources.NewProject;

            // The saved choice is overwritten with 1 before SetRadioCreateWith runs, so the blank
            // option is preselected on every open.
            Infrastructure.Settings.Instance.CreateWithIndex = 1;
            SetRadioCreateWith();

            text_projectname.Focusable = true;
            // Focus is deferred until the box is in the visual tree, because focusing earlier has
            // no effect. SelectAll highlights the default name so typing replaces it.
            text_projectname.AttachedToVisualTree += (s, a) =>
            {
                text_projectname.Focus();
            };
            text_projectname.SelectAll();
        }
        private void InitializeLastProjects()
        {
            // Clearing before copying lets the method run again after a project is removed without
            // duplicating entries.
            LastProjects.Clear();

            foreach (var item in App.MainModel.LastTenProjects)
            {
                LastProjects.Add(item);
            }
        }
        private void SetRadioCreateWith()
        {
            if (Infrastructure.Settings.Instance.CreateWithIndex == 1)
            {
                radio_createblank.IsChecked = true;
            }
            else
            if (Infrastructure.Settings.Instance.CreateWithIndex == 2)
            {
                radio_createframework.IsChecked = true;
            }
        }
        private void Window_Closed(object sender, EventArgs e)
		{
		}
		private void FillData()
		{
			try
			{
				// The default project folder is added to the saved paths if it is absent, then the
				// whole saved list is copied. Index 0 is the most recently used path, because
				// AddLastPath moves each used path to the front.
				text_location.Items.Clear();

                AddDefaultProjectLocation();

                foreach (string path in Infrastructure.Settings.Instance.CreateProjectPaths)
				{
					text_location.Items.Add(path);
				}
				text_location.SelectedIndex = 0;
			}
			catch
			{
			}
		}
        private void AddDefaultProjectLocation()
        {
            // Prevents the default folder from being added twice across openings.
            if(Infrastructure.Settings.Instance.CreateProjectPaths.Contains(MainHelpers.Paths.PathProjects))
                return;

            Infrastructure.Settings.Instance.CreateProjectPaths.Add(MainHelpers.Paths.PathProjects);
        }
        private void text_projectname_TextChanged(object sender, TextChangedEventArgs args)
		{
			FillLocationHelp();
        }
        private void text_location_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            FillLocationHelp();
        }
        private async void but_location_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var folders = await this.StorageProvider.OpenFolderPickerAsync(new FolderPickerOpenOptions { Title = Languages.Properties.Resources.SelectFolder, AllowMultiple = false });

                // Cancelling the picker yields an empty list, which leaves the combo unchanged.
                if (folders.Count == 0)
                {
                    return;
                }

                var folder = folders[0].GetPath();

                // The picked folder goes only into the combo here. It reaches the saved settings
                // only if OK is pressed, through AddLastPath.
                text_location.Items.Insert(0, folder);
                text_location.SelectedIndex = 0;
            }
            catch
            { }
        }
        private void check_createdirectory_IsCheckedChanged(object sender, RoutedEventArgs e)
        {
            FillLocationHelp();
        }
        private async void but_ok_Click(object sender, RoutedEventArgs e)
		{
			try
			{
                AddLastPath($"{text_location.SelectedItem}");

				var fullpath = GetFullPath();

                // Does nothing if the folder already exists. Any failure, such as an invalid path,
                // is shown in a message box and the dialog stays open.
                Directory.CreateDirectory(fullpath);

                this.FullPathProject = HomeViewModel.GetUniqueProjectPathInDirectory(fullpath, text_projectname.Text);
                this.CreateWithIndex = GetRadioCreateWith();

                Infrastructure.Settings.Instance.CreateWithIndex = this.CreateWithIndex;
                Infrastructure.Settings.Instance.Save();

                // Close(true) tells the caller a new project was configured.
                base.Close(true);
			}
			catch (Exception ex)
			{
                await MessageBox.MessageError(this, ex.Message);
			}
		}
        private void but_loadproject_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                App.MainModel.OpenFiles();
                base.Close(false);
            }
            catch
            { }
        }
        private void butProjectClose_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The close button sits inside the list item template, so its DataContext is the
                // project path string from LastProjects.
                var path = $"{(sender as Button).DataContext}";

                App.MainModel.OnRemoveProjectList(path);
                InitializeLastProjects();
            }
            catch
            { }
        }
        private void list_lastprojects_DoubleTapped(object sender, Avalonia.Input.TappedEventArgs e)
        {
            try
            {
                var path = $"{list_lastprojects.SelectedItem}";

                App.MainModel.OpenFromFileName(path);
                base.Close(false);
            }
            catch
            { }
        }
        private int GetRadioCreateWith()
        {
            if(this.radio_createblank.IsChecked == true)
            {
                return 1;
            }

            if (this.radio_createframework.IsChecked == true)
            {
                return 2;
            }

            // Used when neither radio button is checked.
            return 1;
        }
        private void AddLastPath(string text)
        {
            // Moves the path to the front. For example, [A, B, C] with B becomes [B, A, C], and
            // the settings are saved at once.
            if(Infrastructure.Settings.Instance.CreateProjectPaths.Contains(text))
            {
                Infrastructure.Settings.Instance.CreateProjectPaths.Remove(text);
            }

            Infrastructure.Settings.Instance.CreateProjectPaths.Insert(0, text);
            Infrastructure.Settings.Instance.Save();
        }
        private void but_cancel_Click(object sender, RoutedEventArgs e)
		{
            base.Close(false);
        }
        private void FillLocationHelp()
        {
            try
            {
                var fullpath = GetFullPath();

                text_viewlocation.Text = string.Format(Languages.Properties.Resources.CreateProjectLocationHelp, fullpath);

                text_viewlocation2.Text = "";

                // The "already exists" warning matters only when a new subfolder would be created.
                // Otherwise the chosen folder is expected to exist.
                if (check_createdirectory.IsChecked == true)
                {
                    if (Directory.Exists(fullpath))
                    {
                        text_viewlocation2.Text = Languages.Properties.Resources.DirectoryAlreadyExists;
                    }
                }
            }
            catch
            {
            }
        }
        private string GetFullPath()
        {
            // For example, location "C:\Projects " and name " Demo" give "C:\Projects\Demo" when
            // checked and "C:\Projects" when unchecked. A null name becomes "", so Combine returns
            // the location alone.
            if (check_createdirectory.IsChecked == true)
            {
                return Path.Combine($"{text_location.SelectedItem}".Trim(), (text_projectname.Text ?? "").Trim());
            }
            else
            {
                return $"{text_location.SelectedItem}".Trim();
            }
        }
    }
}
