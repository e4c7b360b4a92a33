/*
 * Hosts an editor for one diagram property: the constructor picks a view model by the property's
 * Type string and binds it as DataContext. It also works out a position centred over the main
 * window, and OnOpened applies that position. OK writes the serialized value back into the
 * property's DefaultValue unless a running mode is active. OK and Cancel both dispose the view
 * model before closing, and the Load and Save buttons pass on to the matching editor's file
 * routines.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using DiagramDesigner.Models;
using DiagramDesigner.ViewModels;
using System;

namespace DiagramDesigner.Windows;

public partial class PropertyWindow : Window
{
    PropertyViewModel _propertyViewModel;
    DiagramProperty _property;
    /// <summary>
    /// Worked out in the constructor and kept here until OnOpened, where setting Position takes
    /// effect.
    /// </summary>
    PixelPoint newPosition;

    /// <summary>
    /// Leaves every field unset, so the OK, Cancel and file handlers have no view model to work
    /// with.
    /// </summary>
    public PropertyWindow()
    {
        InitializeComponent();
    }

    public PropertyWindow(DiagramProperty property)
    {
        InitializeComponent();

        if (Design.IsDesignMode)
            return;

        Width = 800;
        Height = 450;

        MyRect mainRect = App.GetMainWindowRect();
        MyPoint newPoint = MyPoint.Empty;
        // Centres the 800x450 window, for example a main rect at Left 100 with Width 1200 gives
        // 100 + 600 - 400 = 300.
        newPoint.X = (int)(mainRect.Left + mainRect.Width / 2 - Width / 2);
        newPoint.Y = (int)(mainRect.Top + mainRect.Height / 2 - Height / 2);
        newPosition = new PixelPoint((int)newPoint.X, (int)newPoint.Y);

        _property = property;

        // These are separate checks rather than an else chain, and a Type matching none of them
        // leaves the view model null.
        if(property.Type == "Text")
        {
            _propertyViewModel = new TextViewModel(property, this);
        }
        if (property.Type == "List")
        {
            _propertyViewModel = new ListViewModel(property, this);
        }
        if (property.Type == "Hashtable")
        {
            _propertyViewModel = new HashtableViewModel(property, this);
        }
        if (property.Type == "Dictionary")
        {
            _propertyViewModel = new DictionaryViewModel(property, this);
        }
        if (property.Type == "DataTable")
        {
            _propertyViewModel = new DataTableViewModel(property, this);
        }
        if (property.Type == "Object")
        {
            _propertyViewModel = new ObjectViewModel(property, this);
            // The file buttons are hidden for Object properties, and the load and save handlers
            // have no Object branch anyway.
            butLoad.IsVisible = false;
            butSave.IsVisible = false;
        }

        DataContext = _propertyViewModel;
    }

    protected override void OnOpened(EventArgs e)
    {
        if (Design.IsDesignMode)
            return;

        Position = newPosition;
        base.OnOpened(e);
    }

    void Ok_Click(object sender, RoutedEventArgs eventArgs)
    {
        if (Globals.Variables.IsCurrentModeInRunningModes == false)
        {
            // If serialization fails, DefaultValue keeps its earlier value, but the window still
            // closes.
            if(_propertyViewModel.TrySerialize(out string serializedObject) == true)
            {
                _property.DefaultValue = serializedObject;
            }
        }

        Dispose();
        Close();
    }

    void Cancel_Click(object sender, RoutedEventArgs eventArgs)
    {
        Dispose();
        Close();
    }

    public void Dispose()
    {
        _propertyViewModel.Dispose();
    }

    /// <summary>
    /// Only the four editor types below are tried, and any other falls through with nothing done.
    /// </summary>
    private void butLoad_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            TextViewModel vm = _propertyViewModel as TextViewModel;
            if(vm != null)
            {
                vm.LoadFromFile();
                return;
            }

            ListViewModel listViewModel = _propertyViewModel as ListViewModel;
            if (listViewModel != null)
            {
                listViewModel.LoadFromFile();
                return;
            }

            HashtableViewModel hashtableViewModel = _propertyViewModel as HashtableViewModel;
            if (hashtableViewModel != null)
            {
                hashtableViewModel.LoadFromFile();
                return;
            }

            DataTableViewModel dataTableViewModel = _propertyViewModel as DataTableViewModel;
            if (dataTableViewModel != null)
            {
                dataTableViewModel.LoadFromFile();
                return;
            }
        }
        catch
        {
        }
    }

    private void butSave_Click(object sender, RoutedEventArgs e)
    {
        // Same type dispatch as loading; each editor shows a failed write of its file itself.
        try
        {
            TextViewModel vm = _propertyViewModel as TextViewModel;
            if (vm != null)
            {
                vm.SaveToFile();
                return;
            }

            ListViewModel listViewModel = _propertyViewModel as ListViewModel;
            if (listViewModel != null)
            {
                listViewModel.SaveToFile();
                return;
            }

            HashtableViewModel hashtableViewModel = _propertyViewModel as HashtableViewModel;
            if (hashtableViewModel != null)
            {
                hashtableViewModel.SaveToFile();
                return;
            }

            DataTableViewModel dataTableViewModel = _propertyViewModel as DataTableViewModel;
            if (dataTableViewModel != null)
            {
                dataTableViewModel.SaveToFile();
                return;
            }
        }
        catch
        {
        }
    }



}
