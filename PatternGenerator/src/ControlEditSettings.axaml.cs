/*
 * An Avalonia user control that edits the Main section of a SettingWork object through string and
 * bool Context_ properties, with the control acting as its own DataContext. Each setter writes to
 * Data.Main only when the new value differs from the stored one, then raises both PropertyChanged
 * and ContextChanged. Assigning Data moves the UpdateData subscription to the new object and
 * re-announces every Context_ property, and the same refresh runs whenever the current object
 * raises UpdateData. The combo-box option lists come from enum names and are filled once. Two
 * buttons edit language strings in a modal dialog and write back only on OK.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using OCRModules;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace PatternGenerator;

public partial class ControlEditSettings : UserControl, INotifyPropertyChanged
{
    /// <summary>
    /// Set only through Data, so the UpdateData subscription always follows whichever object is
    /// held here.
    /// </summary>
    SettingWork _data;
    /// <summary>
    /// Hides the inherited event of the same name; this is the INotifyPropertyChanged event that
    /// OnPropertyChanged and OnContextChanged raise.
    /// </summary>
    public new event PropertyChangedEventHandler PropertyChanged;
    /// <summary>
    /// Raised only from Context_ setters, so a listener can tell user edits apart from UpdateData
    /// refreshes, which raise PropertyChanged alone.
    /// </summary>
    public event PropertyChangedEventHandler ContextChanged;

    protected new virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
    protected virtual void OnContextChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        ContextChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
    /// <summary>
    /// Uses the default equality comparer, so strings compare by value and a null Data never
    /// reaches this call.
    /// </summary>
    bool Equals<T>(T obj1, T obj2) { return System.Collections.Generic.EqualityComparer<T>.Default.Equals(obj1, obj2); }
    public SettingWork Data
    {
        get { return _data; }
        // Unsubscribes from the old object before replacing it, so only the current object can
        // trigger refreshes; null is allowed, and then getters return "" or false and setters do
        // nothing.
        set
        {
            if (_data != null)
                _data.UpdateData -= Data_UpdateData;
            _data = value;
            if (_data != null)
                _data.UpdateData += Data_UpdateData;
            UpdateData();
        }
    }
    public string Context_OCRModule
    { get { return Data?.Main.OCRModule ?? ""; } set { if (Data == null || Equals(Data.Main.OCRModule, value)) return; Data.Main.OCRModule = value; OnContextChanged(); } }
    /// <summary>
    /// Numbers are compared by their string form, so text that means the same number but is spelled
    /// differently from ToString of the stored value, such as "1.50" against "1.5", still counts as
    /// a change, is converted by ClassSystem.ToFloat and raises ContextChanged.
    /// </summary>
    public string Context_OCRScale
    { get { return Data?.Main.OCRScale.ToString() ?? ""; } set { if (Data == null || Equals(Data.Main.OCRScale.ToString(), value)) return; Data.Main.OCRScale = ClassSystem.ToFloat(value); OnContextChanged(); } }
    public string Context_OCRLanguages
    { get { return Data?.Main.OCRLanguages ?? ""; } set { if (Data == null || Equals(Data.Main.OCRLanguages, value)) return; Data.Main.OCRLanguages = value; OnContextChanged(); } }
    public string Context_OCRLanguagesForAnchors
    { get { return Data?.Main.OCRLanguagesForAnchors ?? ""; } set { if (Data == null || Equals(Data.Main.OCRLanguagesForAnchors, value)) return; Data.Main.OCRLanguagesForAnchors = value; OnContextChanged(); } }
    public string Context_OCRGetText
    { get { return Data?.Main.OCRGetText ?? ""; } set { if (Data == null || Equals(Data.Main.OCRGetText, value)) return; Data.Main.OCRGetText = value; OnContextChanged(); } }
    /// <summary>
    /// Same string comparison as OCRScale, but the text is converted with ClassSystem.toInt32.
    /// </summary>
    public string Context_OCRHorizCellScale
    { get { return Data?.Main.OCRHorizCellScale.ToString() ?? ""; } set { if (Data == null || Equals(Data.Main.OCRHorizCellScale.ToString(), value)) return; Data.Main.OCRHorizCellScale = ClassSystem.toInt32(value); OnContextChanged(); } }
    public string Context_OCRVertCellScale
    { get { return Data?.Main.OCRVertCellScale.ToString() ?? ""; } set { if (Data == null || Equals(Data.Main.OCRVertCellScale.ToString(), value)) return; Data.Main.OCRVertCellScale = ClassSystem.toInt32(value); OnContextChanged(); } }
    public string Context_HorizLineFilter
    { get { return Data?.Main.HorizLineFilter.ToString() ?? ""; } set { if (Data == null || Equals(Data.Main.HorizLineFilter.ToString(), value)) return; Data.Main.HorizLineFilter = ClassSystem.toInt32(value); OnContextChanged(); } }
    public bool Context_AutoRotatedPage
    { get { return Data?.Main.AutoRotatedPage ?? false; } set { if (Data == null || Equals(Data.Main.AutoRotatedPage, value)) return; Data.Main.AutoRotatedPage = value; OnContextChanged(); } }
    public bool Context_AutoAlignmentPage
    { get { return Data?.Main.AutoAlignmentPage ?? false; } set { if (Data == null || Equals(Data.Main.AutoAlignmentPage, value)) return; Data.Main.AutoAlignmentPage = value; OnContextChanged(); } }
    public string Context_AutoAlignmentPageValue
    { get { return Data?.Main.AutoAlignmentPageValue.ToString() ?? ""; } set { if (Data == null || Equals(Data.Main.AutoAlignmentPageValue.ToString(), value)) return; Data.Main.AutoAlignmentPageValue = ClassSystem.toInt32(value); OnContextChanged(); } }
    public bool Context_ProcessPdfAnnotation
    { get { return Data?.Main.ProcessPdfAnnotation ?? false; } set { if (Data == null || Equals(Data.Main.ProcessPdfAnnotation, value)) return; Data.Main.ProcessPdfAnnotation = value; OnContextChanged(); } }
    public bool Context_ProcesssingAllPages
    { get { return Data?.Main.ProcesssingAllPages ?? false; } set { if (Data == null || Equals(Data.Main.ProcesssingAllPages, value)) return; Data.Main.ProcesssingAllPages = value; OnContextChanged(); } }
    public bool Context_GluingBlocks
    { get { return Data?.Main.GluingBlocks ?? false; } set { if (Data == null || Equals(Data.Main.GluingBlocks, value)) return; Data.Main.GluingBlocks = value; OnContextChanged(); } }
    public bool Context_SplitBlocks
    { get { return Data?.Main.SplitBlocks ?? false; } set { if (Data == null || Equals(Data.Main.SplitBlocks, value)) return; Data.Main.SplitBlocks = value; OnContextChanged(); } }
    public bool Context_IgnoreAnchorErrors
    { get { return Data?.Main.IgnoreAnchorErrors ?? false; } set { if (Data == null || Equals(Data.Main.IgnoreAnchorErrors, value)) return; Data.Main.IgnoreAnchorErrors = value; OnContextChanged(); } }
    /// <summary>
    /// Kept as raw text with no conversion, unlike the numeric properties above.
    /// </summary>
    public string Context_RemoveBlockGreaterSize
    { get { return Data?.Main.RemoveBlockGreaterSize ?? ""; } set { if (Data == null || Equals(Data.Main.RemoveBlockGreaterSize, value)) return; Data.Main.RemoveBlockGreaterSize = value; OnContextChanged(); } }
    public string Context_OCRImageCropPercent
    { get { return Data?.Main.OCRImageCropPercent ?? ""; } set { if (Data == null || Equals(Data.Main.OCRImageCropPercent, value)) return; Data.Main.OCRImageCropPercent = value; OnContextChanged(); } }
    public bool Context_FindStamp
    { get { return Data?.Main.FindStamp ?? false; } set { if (Data == null || Equals(Data.Main.FindStamp, value)) return; Data.Main.FindStamp = value; OnContextChanged(); } }
    public bool Context_IgnoreWatermark
    { get { return Data?.Main.IgnoreWatermark ?? false; } set { if (Data == null || Equals(Data.Main.IgnoreWatermark, value)) return; Data.Main.IgnoreWatermark = value; OnContextChanged(); } }
    public bool Context_ReturnTablesAsDictionary
    { get { return Data?.Main.ReturnTablesAsDictionary ?? false; } set { if (Data == null || Equals(Data.Main.ReturnTablesAsDictionary, value)) return; Data.Main.ReturnTablesAsDictionary = value; OnContextChanged(); } }
    /// <summary>
    /// Fills the option lists before re-announcing values, so the combo boxes already have their
    /// items when the selected values are read again. Reflection picks up every public property
    /// whose name starts with Context_, so a new property with that prefix is refreshed without
    /// further changes here.
    /// </summary>
    public void UpdateData()
    {
        FillAllList();
        foreach (var property in GetType().GetProperties())
            if (property.Name.StartsWith("Context_"))
                OnPropertyChanged(property.Name);
    }
    void Data_UpdateData(object sender, EventArgs e)
    {
        UpdateData();
    }
    public ObservableCollection<string> ListOCRModule { get; set; } = new();
    public ObservableCollection<string> ListOCRGetText { get; set; } = new();

    /// <summary>
    /// In design mode the control stops after InitializeComponent, so no DataContext is set and
    /// Loaded is not hooked.
    /// </summary>
    public ControlEditSettings()
    {
        InitializeComponent();
        if (Avalonia.Controls.Design.IsDesignMode)
            return;
        // XAML bindings resolve against the Context_ and List properties of this control.
        DataContext = this;
        this.Loaded += ControlEditSettings_Loaded;
    }

    private void ControlEditSettings_Loaded(object sender, RoutedEventArgs e)
    {
        FillAllList();
    }
    /// <summary>
    /// Called from both Loaded and UpdateData; the count check makes later calls do nothing.
    /// ListOCRGetText is filled in the same pass and relies on the same check. Any exception is
    /// swallowed, and if it happens after the first module name is added, later calls also return
    /// early.
    /// </summary>
    void FillAllList()
    {
        try
        {
            if (ListOCRModule.Count > 0)
                return;
            foreach (var oneListOCRModule in Enum.GetNames(typeof(OCRModules.OCRModuleEnum)))
                ListOCRModule.Add(oneListOCRModule);
            foreach (var oneListOCRModule in Enum.GetNames(typeof(OCRModules.OCRGetTextEnum)))
                ListOCRGetText.Add(oneListOCRModule);
        }
        catch { }
    }

    /// <summary>
    /// The dialog is preloaded with the current value and shown modally over the main window; on OK
    /// the result is assigned through the property, so the change check runs and ContextChanged is
    /// raised.
    /// </summary>
    private async void but_OCRLanguages_Click(object sender, RoutedEventArgs e)
    {
        WindowLanguages wnd = new WindowLanguages();
        wnd.Value = Context_OCRLanguages;
        await wnd.ShowDialog((Window)App.ThisMainWindow);
        if (wnd.ThisResult == MainHelpers.DialogResult.OK)
            Context_OCRLanguages = wnd.Value;
    }

    /// <summary>
    /// Same flow as the button above, but for the anchor languages value.
    /// </summary>
    private async void but_OCRLanguagesForAnchors_Click(object sender, RoutedEventArgs e)
    {
        WindowLanguages wnd = new WindowLanguages();
        wnd.Value = Context_OCRLanguagesForAnchors;
        await wnd.ShowDialog((Window)App.ThisMainWindow);
        if (wnd.ThisResult == MainHelpers.DialogResult.OK)
            Context_OCRLanguagesForAnchors = wnd.Value;
    }
}
