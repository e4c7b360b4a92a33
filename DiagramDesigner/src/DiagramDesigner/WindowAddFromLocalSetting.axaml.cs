/*
 * Dialog that lists the parameters stored in settingsproject.json in the robot settings folder and
 * lets the user pick one. The constructor binds the window to itself. Loaded then runs LoadData,
 * which reads the file, sorts the entries by name and refills LocalSettings. After the window
 * closes, callers read the pick from LocalSettingName and LocalSettingType: OK and double-tap copy
 * the selected row's values, and Cancel resets both to empty strings.
 */
using Avalonia.Interactivity;
using Avalonia.Input;
using DiagramDesigner.ViewModels;
using Languages.Properties;
using MainHelpers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Text;

namespace DiagramDesigner
{
    public partial class WindowAddFromLocalSetting : Avalonia.Controls.Window, INotifyPropertyChanged
    {

        public ObservableCollection<ParamObject> LocalSettings { get; set; } = new();

        public event PropertyChangedEventHandler? PropertyChanged;

        protected virtual void OnPropertyChanged(
            [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual bool SetProperty<T>(ref T item, T value,
            [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // Equal values return false and raise no PropertyChanged event.
            if (EqualityComparer<T>.Default.Equals(item, value)) return false;

            item = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        public string LocalSettingName { get; set; } = "";

        public string LocalSettingType { get; set; } = "";


        public WindowAddFromLocalSetting()
        {
            this.InitializeComponent();
            if (Avalonia.Controls.Design.IsDesignMode)
                return;

            this.DataContext = this;
            this.Loaded += Window_Loaded;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            LoadData();
        }

        private void LoadData()
        {
            try
            {
                // Items are added only after the sort succeeds. Any exception, such as one from
                // comparing names, is swallowed and leaves the list empty rather than partly
                // filled.
                LocalSettings.Clear();
                var par = ReadCurrentLocalSettings();
                par.Sort(SortByName);
                foreach (var item in par)
                {
                    // Each entry is copied with only Name and Type, so any other fields from the
                    // file are dropped.
                    LocalSettings.Add(
                        new ParamObject
                        {
                            Name = item.Name,
                            Type = item.Type,

                        }
                        );
                }
            }
            catch { }
        }

        private int SortByName(ParamObject x, ParamObject y)
        {
            return x.Name.CompareTo(y.Name);
        }

        private List<ParamObject> ReadCurrentLocalSettings()
        {
            List<ParamObject> par = new();
            try
            {
                string path=Path.Combine(Paths.PathSettingRobot, "settingsproject.json");
                if (File.Exists(path))
                {
                    // A missing file or unreadable JSON yields an empty list. JSON holding null
                    // makes AddRange throw, which is also caught and leaves the list empty.
                    var cstypes = JsonConvert.DeserializeObject<ParamObject[]>(File.ReadAllText(path, Encoding.UTF8));
                    par.AddRange(cstypes);
                }

            }
            catch { }
            return par;
        }

        private void but_ok_Click(object? sender, RoutedEventArgs e)
        {

            try
            {
                var dat=dataSettings.SelectedItem as ParamObject;
                // With no row selected, both properties keep their current values, which start as
                // empty strings, and the window still closes.
                if (dat is not null)
                {
                    LocalSettingName =dat.Name;
                    LocalSettingType= dat.Type;
                }
            }
            catch { }
            this.Close();
        }

        private void but_cancel_Click(object? sender, RoutedEventArgs e)
        {
            LocalSettingName = "";
            LocalSettingType = "";
            this.Close();
        }

        private void dataSettings_MouseDoubleClick(object? sender, TappedEventArgs e)
        {
            // The handler ignores its sender and arguments, so passing null is harmless.
            but_ok_Click(null,null);
        }
    }
}
