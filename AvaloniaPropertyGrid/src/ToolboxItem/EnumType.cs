/*
 * Observable pair of allowed string values and one selected string, raising PropertyChanged under
 * both SelectedValue and a caller-supplied name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Avalonia.PropertyGrid.ToolboxItem;

public class EnumType : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    protected virtual bool SetProperty<T>(ref T item, T value, [CallerMemberName] string propertyName = null)
    {
        if (EqualityComparer<T>.Default.Equals(item, value))
        {
            return false;
        }
        item = value;
        OnPropertyChanged(propertyName);
        return true;
    }

    private string _selectedValue;
    public string SelectedValue
    {
        get { return _selectedValue; }
        set
        {
            // Raises SelectedValue from SetProperty only when the value differs, then
            // unconditionally again and under propertyName, so listeners are notified even when
            // the same value is set.
            SetProperty(ref _selectedValue, value);
            OnPropertyChanged(nameof(SelectedValue));
            OnPropertyChanged(propertyName);
        }
    }
    /// <summary>
    /// The initializer's collection is replaced in the constructor; both constructors go through
    /// the first one.
    /// </summary>
    public ObservableCollection<string> EnumList { get; } = new ObservableCollection<string>();

    public string propertyName;

    public EnumType(IEnumerable<string> enums, string propertyName)
    {
        this.propertyName = propertyName;
        this.EnumList = new ObservableCollection<string>(enums);
    }
    /// <summary>
    /// Example: "Low;High" becomes two entries; a null string throws here because Split is called
    /// on it.
    /// </summary>
    public EnumType(string enums, string propertyName) : this(enums.Split(';'), propertyName)
    {

    }
    /// <summary>
    /// Returns null while nothing is selected.
    /// </summary>
    public override string ToString()
    {
        return this.SelectedValue;
    }
    public string GetEnumListString()
    {
        return string.Join(";", this.EnumList);
    }

    internal EnumType Clone(string newSelectedValue)
    {
        // Round-trips the list through its ';'-joined form and assigns the field directly, so the
        // copy raises no notifications.
        return new EnumType(GetEnumListString(), propertyName) { _selectedValue = newSelectedValue };
    }
}
