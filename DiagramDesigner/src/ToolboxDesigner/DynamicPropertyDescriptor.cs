/*
 * Presents one dictionary entry as a PropertyDescriptor. Reads and writes go straight to the
 * shared value dictionary, while the optional attribute dictionary supplies the key's category,
 * description, display name, read-only flag and value-type text. A change whose text form differs
 * raises PropertyChanged, and ShowEditor posts ShowEditorEvent so the owner can open an editor.
 */
using Avalonia.Threading;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ToolboxDesigner;

/// <summary>
///     Dynamic property descriptor that will manage how properties come and go
///     in our PropertyGrid.
/// </summary>
internal class DynamicPropertyDescriptor<TKey, TValue>
        : PropertyDescriptor, INotifyPropertyChanged
{
    private readonly IDictionary<TKey, PropertyAttributes> attributeDictionary;
    private readonly TKey key;
    private readonly IDictionary<TKey, TValue> valueDictionary;

    public event PropertyChangedEventHandler? PropertyChanged;

    public event EventHandler<ShowEditorArgs>? ShowEditorEvent;

    /// <summary>
    /// Posts to the Avalonia UI thread at background priority, so handlers run later, on the thread
    /// that is allowed to create windows.
    /// </summary>
    public void ShowEditor()
    {
        Dispatcher.UIThread.InvokeAsync(() =>
        {

            ShowEditorEvent?.Invoke(this, new ShowEditorArgs()
            {
                PropertyName = $"{key}",
                Category = Category,
                Description = Description,
                DisplayName = DisplayName
            });
        }, DispatcherPriority.Background);
    }

    /// <summary>
    /// The property name is the key's text.
    /// </summary>
    internal DynamicPropertyDescriptor(
        TKey key, IDictionary<TKey, TValue> valueDictionary,
        Attribute[] AttributeArray,
        IDictionary<TKey, PropertyAttributes>? attributeDictionary = null,
        Attribute[]? newAttributes = null)
        : base(key.ToString(), AddAttributes(AttributeArray, newAttributes))
    {
        this.valueDictionary = valueDictionary;
        this.attributeDictionary = attributeDictionary; 
        this.key = key; 
    }

    /// <summary>
    /// Add Editor Attributes
    /// </summary>
    private static Attribute[] AddAttributes(Attribute[] attributes,
            Attribute[] newAttributes)
    {
        if (newAttributes.Length == 0)
            return attributes; 
        // Array.Resize allocates a longer array and rebinds only the local parameter, so the
        // caller's array is left unchanged. New attributes fill the tail in reverse: with 2
        // existing and 3 new, the length becomes 5, and newAttributes[0], [1] and [2] land at
        // indices 4, 3 and 2.
        Array.Resize<Attribute>(ref attributes, attributes.Length + newAttributes.Length);
        for (int i = 0; i < newAttributes.Length; i++)
        {
            attributes[attributes.Length - i - 1] = newAttributes[i];
        }
        return attributes;
    }

    /// <summary>
    /// This and the next metadata overrides fall back to the base value when there is no attribute
    /// dictionary or the key's entry is null.
    /// </summary>
    public override string Category =>
        attributeDictionary?[key]?.Category ?? base.Category;

    public override Type ComponentType => null;

    public override string Description =>
        attributeDictionary?[key]?.Description ?? base.Description;

    public override string DisplayName => 
        attributeDictionary?[key]?.DisplayName ?? base.DisplayName;

    public override bool IsReadOnly => attributeDictionary?[key]?.IsReadOnly == true;

    /// <summary>
    /// Taken from the current value's runtime type, so it follows whatever type was stored last.
    /// </summary>
    public override Type PropertyType => valueDictionary[key].GetType();

    public string ValueType => attributeDictionary?[key]?.ValueType ?? "";

    public override bool CanResetValue(object component)
    {
        return true;
    }

    public override object GetValue(object component)
    {
        return valueDictionary[key];
    }

    public override void ResetValue(object component)
    {
    }

    /// <summary>
    /// Always stores the value, but raises PropertyChanged only when the string forms differ.
    /// Replacing 3 with 4 compares "3" with "4" and notifies, while storing "abc" over "abc" stays
    /// silent.
    /// </summary>
    public override void SetValue(object component, object value)
    {
        {
            string valb = $"{valueDictionary[key]}";
            valueDictionary[key] = (TValue)value;
            if (valb != $"{value}")
            {
                OnPropertyChanged(key as string);
            }
        }
    }

    public override bool ShouldSerializeValue(object component)
    {
        return false;
    }

    protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
