/*
 * Shows the input parameters of a properties object in a window and returns whether the user
 * confirmed. The caller assigns Properties after construction, and the window's Loaded event then
 * copies its Description and wraps each InParams entry in a ListItem inside Items. Each ListItem
 * reads through to its ParamObject, and its Value setter writes back into that object, so edits
 * land in the caller's data. OK and Cancel close the window with true or false as the dialog
 * result.
 */
using Avalonia;
using Avalonia.Interactivity;
using System.Collections.ObjectModel;
using Avalonia.Controls;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using BelvaDor.Models;

namespace BelvaDor.Views;

public partial class WindowInParams : Window, INotifyPropertyChanged
{
  /// <summary>
  /// Must be set before the window is shown, because LoadData reads it only when Loaded fires.
  /// </summary>
  public MainHelpers.ClassPropertiesObject.PropertiesObject Properties;

  //------------------------------------------------------------------------
  //На имеющие свойства Models.BingingBase используем данное определение:
  public event PropertyChangedEventHandler PropertyChanged;
  protected virtual void OnPropertyChanged(string propertyName)
  {
    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
  }

  //------------------------------------------------------------------------
  public string Description { get; set; } = "";

  //------------------------------------------------------------------------
  public class ListItem : BelvaDor.Models.BindableBase
  {
    public MainHelpers.ClassPropertiesObject.ParamObject Tag { get; set; }

    public string Name { get { return Tag.Name; } }
    public string Type { get { return Tag.Type; } }
    public string Description { get { return Tag.Description; } } 
    public object Value
    {
      get { return Tag.Value; }
      // Writes through to Tag, which is the entry taken from Properties.InParams.
      set { Tag.Value = value; }
    }

    public bool IsNumber { get { return Tag.IsNumber; } }
    public bool IsLogical { get { return Tag.IsLogical; } }
    public bool IsText { get { return Tag.IsText; } }
    public bool IsHashtable { get { return Tag.IsHashtable; } }
    public bool IsDateTime { get { return Tag.IsDateTime; } }
    public bool IsList { get { return Tag.IsList; } }
    public bool IsDataTable { get { return Tag.IsDataTable; } }
    public bool IsMoney { get { return Tag.IsMoney; } }
    public bool IsSecureString { get { return Tag.IsSecureString; } }
  }

  public ObservableCollection<ListItem> Items { get; }

  //------------------------------------------------------------------------
  public WindowInParams()
  {
    InitializeComponent();

    if (Avalonia.Controls.Design.IsDesignMode)
      return;

    // Lets the XAML bindings resolve Description and Items on this window.
    DataContext = this; //Перенаправляем DataContext на текущий объект Window.   

    if (Items == null)
      Items = new ObservableCollection<ListItem>();

    this.Loaded += Window_Loaded;
  }

  //------------------------------------------------------------------------
  private void Window_Loaded(object sender, RoutedEventArgs e)
  {
    LoadData();
  }

  //------------------------------------------------------------------------
  private void LoadData()
  {
    try
    {
      Description = Properties.Description;

      Items.Clear();

      foreach (MainHelpers.ClassPropertiesObject.ParamObject b in Properties.InParams)
        Items.Add(new ListItem() { Tag = b });
    }
    catch
    {
    }
    finally
    {
      // Description and Items raise no change events of their own, so both are announced here,
      // even when filling stopped early on an exception.
      OnPropertyChanged("Description");
      OnPropertyChanged("Items");
    }
  }

  //-------------------------------------------------------------
  //Кнопка [ОК].
  public void but_OK_Click(object sender, RoutedEventArgs args)
  {
    // The argument becomes the result that the caller of ShowDialog receives.
    Close(true);
  }

  //-------------------------------------------------------------
  //Кнопка [Cancel].
  public void but_Cancel_Click(object sender, RoutedEventArgs args)
  {
    Close(false);
  }
}
