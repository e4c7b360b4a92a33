/*
 * Observable holder for a list of allowed strings and a multi-selection stored as one
 * comma-separated string. The option list is given as a sequence or as a ';'-separated string, and
 * Clone rebuilds it through that string form with a new selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Avalonia.PropertyGrid.ToolboxItem;

public class EnumMultiType : INotifyPropertyChanged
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
            // On a real change PropertyChanged fires twice for SelectedValue, then under the name
            // held in propertyName; when the value is unchanged, the last two still fire.
            SetProperty(ref _selectedValue, value);
            OnPropertyChanged(nameof(SelectedValue));
            OnPropertyChanged(propertyName);
        }
    }
    /// <summary>
    /// The constructor replaces this initial empty collection.
    /// </summary>
    public ObservableCollection<string> EnumList { get; } = new ObservableCollection<string>();

    public string propertyName;

    public EnumMultiType(IEnumerable<string> enums, string propertyName)
    {
        this.propertyName = propertyName;
        this.EnumList = new ObservableCollection<string>(enums);
    }
    /// <summary>
    /// Example: "A;B;C" gives three entries; an entry containing ';' would be split in two by
    /// Clone's join and split.
    /// </summary>
    public EnumMultiType(string enums, string propertyName) : this(enums.Split(';'), propertyName)
    {

    }
    public override string ToString()
    {
        return this.SelectedValue;
    }
    public string GetEnumListString()
    {
        return string.Join(";", this.EnumList);
    }

    internal EnumMultiType Clone(string newSelectedValue)
    {
        // Sets the field directly, so the copy raises no change notifications.
        return new EnumMultiType(GetEnumListString(), propertyName) { _selectedValue = newSelectedValue };
    }

    internal object[] GetSelectedItems()
    {
        // A null selection gives an empty array, but an empty string gives one empty entry.
        var items = _selectedValue?.Split(',') ?? Array.Empty<string>();
        return items;
    }
}
