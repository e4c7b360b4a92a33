/*
 * Presents a dictionary of values, with optional per-key PropertyAttributes, as a dynamic property
 * set for a property grid through ICustomTypeDescriptor, and also acts as a dictionary of those
 * values. GetProperties wraps each value entry in a DynamicPropertyDescriptor that reads and
 * writes the same dictionaries, and subscribes to that descriptor's events. An edit made through a
 * descriptor comes back through NewProperty_PropertyChanged, which re-raises the change and marks
 * the current tab's content as changed. An editor request reaches NewProperty_ShowEditorEvent,
 * which opens an expression, selector or image window depending on the value's type.
 */
using Avalonia.Threading;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System;
using ToolboxDesigner.Core;
using System.Linq;
using DiagramDesigner;
using ToolboxDesigner.Windows;

namespace ToolboxDesigner;

/// <summary>
/// RefreshProperties.All tells a designer host to requery every property after one changes, which
/// suits descriptors that are rebuilt on each GetProperties call.
/// </summary>
[RefreshProperties(RefreshProperties.All)]
[DisplayName(null)]
public class DynamicProperties<TKey, TValue> : PropertyModels.ComponentModel.ReactiveObject, ICustomTypeDescriptor, IDictionary<TKey, TValue>
{
    /// <summary>
    /// Assigns and raises PropertyChanged only when the default equality comparer sees a
    /// difference, and returns whether anything changed.
    /// </summary>
    protected virtual bool SetProperty<T>(ref T item, T value, [CallerMemberName] string? propertyName = null)
    {
        if (EqualityComparer<T>.Default.Equals(item, value))
            return false;

        item = value;
        RaisePropertyChanged(propertyName);
        return true;
    }

    /// <summary>
    /// Per-key display metadata. An entry may be null, in which case descriptors fall back to their
    /// base category, description and display name.
    /// </summary>
    private readonly IDictionary<TKey, PropertyAttributes> propertyAttributeDictionary =
        new Dictionary<TKey, PropertyAttributes>();  
    /// <summary>
    /// Only the keys of this dictionary decide which properties GetProperties yields, so a key that
    /// has attributes but no value is never shown.
    /// </summary>
    private readonly IDictionary<TKey, TValue> propertyValueDictionary = 
        new Dictionary<TKey, TValue>();

    public string Caption { get; set; } = "";
    public string ID { get; set; } = "";
    public string Name { get; set; } = "";
    public string UrlVideo { get; set; } = "";
    /// <summary>
    /// Both dictionaries are kept by reference, so edits made through descriptors or the indexer
    /// show up in the caller's dictionaries. A missing attribute dictionary becomes an empty one.
    /// </summary>
    public DynamicProperties(IDictionary<TKey, TValue> propertyValueDictionary
            , IDictionary<TKey, PropertyAttributes>? propertyAttributeDictionary = null
        )
    {
        this.propertyValueDictionary = propertyValueDictionary;
        this.propertyAttributeDictionary = propertyAttributeDictionary ?? new Dictionary<TKey, PropertyAttributes>();
    }

    public DynamicProperties()
    { }

    public AttributeCollection GetAttributes()
    {
        return TypeDescriptor.GetAttributes(this, true);
    }

    /// <summary>
    /// Matches each key's ToString() against the name and returns the first match's attributes as
    /// an array, or null when no key matches.
    /// </summary>
    public Attribute[] GetAttributes(string PropertyName)
    {
        foreach (var item in propertyAttributeDictionary)
        {
            if (item.Key.ToString() == PropertyName)
            {
                return item.Value.Attributes.ToArray();
            }
        }
        return null;
    }

    public string? GetClassName()
    {
        return TypeDescriptor.GetClassName(this, true);
    }

    public string? GetComponentName()
    {
        return TypeDescriptor.GetComponentName(this, true);
    }

    public TypeConverter GetConverter()
    {
        
        var c = TypeDescriptor.GetConverter(this, true);
        return c;
    }

    public EventDescriptor? GetDefaultEvent()
    {
        return TypeDescriptor.GetDefaultEvent(this, true);
    }

    public PropertyDescriptor? GetDefaultProperty()
    {
        return null;
    }

    public object? GetEditor(Type editorBaseType)
    {
        return TypeDescriptor.GetEditor(this, editorBaseType, true);
    }

    public EventDescriptorCollection GetEvents(Attribute[]? attributes)
    {
        return TypeDescriptor.GetEvents(this, attributes, true);
    }

    /// <summary>
    /// Builds a fresh descriptor for every value entry on each call, and each descriptor shares
    /// both dictionaries. Its attributes are the filter array plus the key's stored attributes, or
    /// no extra attributes when the key has no entry or a null entry.
    /// </summary>
    public PropertyDescriptorCollection GetProperties(Attribute[]? attributes)
    {
        var properties = new ArrayList();
        foreach (var item in propertyValueDictionary)
        {
            if (propertyAttributeDictionary.ContainsKey(item.Key))
            {
                var pa = propertyAttributeDictionary[item.Key]?.ItemSourceType;
            }
            var newProperty =
                new DynamicPropertyDescriptor<TKey, TValue>(
                    item.Key,
                    propertyValueDictionary,
                    attributes,
                    propertyAttributeDictionary,
                    (propertyAttributeDictionary.TryGetValue(item.Key, out var itemAttributes)
                        ? itemAttributes?.Attributes.ToArray() : null) ?? new Attribute[0]);
            newProperty.PropertyChanged += NewProperty_PropertyChanged;
            newProperty.ShowEditorEvent += NewProperty_ShowEditorEvent;
            properties.Add(newProperty);
        }

        return new PropertyDescriptorCollection((PropertyDescriptor[])properties.ToArray(typeof(PropertyDescriptor)));
    }

    /// <summary>
    /// Re-raises the change under the same name, then flags the current tab's content as changed.
    /// Any exception thrown while reaching the tab is swallowed, so the edit itself still stands.
    /// </summary>
    private void NewProperty_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        RaisePropertyChanged(e.PropertyName);
        try { App.MainModel.CurrentTabItem.Content.SetChangedFast(true); }
        catch { }
    }

    public object GetPropertyOwner(PropertyDescriptor? pd)
    {
        return this;
    }

    EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
    {
        return TypeDescriptor.GetEvents(this, true);
    }

    PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
    {
        return ((ICustomTypeDescriptor)this).GetProperties(new Attribute[0]);
    }

    /// <summary>
    /// Stores a null attribute entry, so the property appears with the descriptor's default
    /// category, description and display name.
    /// </summary>
    public void AddProperty(TKey name, TValue value, string? category = null, string? displayName = null
            , string? description = null)
    {
        propertyValueDictionary[name] = value;
        propertyAttributeDictionary[name] = null;
    }

    public void AddProperty(TKey name, TValue value, PropertyAttributes attributes)
    {
        propertyValueDictionary[name] = value;
        propertyAttributeDictionary[name] = attributes;
    }

    /// <summary>
    /// Only the value dictionary is checked.
    /// </summary>
    public bool ContainsKey(TKey key)
    {
        if (propertyValueDictionary.ContainsKey(key)) return true;
        return false;
    }

    public void Add(TKey key, TValue value)
    {
        AddProperty(key, value, null, null, null);
    }

    public bool Remove(TKey key)
    {
        throw new NotImplementedException();
    }

    public bool TryGetValue(TKey key, out TValue value)
    {
        throw new NotImplementedException();
    }

    public void Add(KeyValuePair<TKey, TValue> item)
    {
        throw new NotImplementedException();
    }

    public void Clear()
    {
        throw new NotImplementedException();
    }

    public bool Contains(KeyValuePair<TKey, TValue> item)
    {
        throw new NotImplementedException();
    }

    public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
    {
        throw new NotImplementedException();
    }

    public bool Remove(KeyValuePair<TKey, TValue> item)
    {
        throw new NotImplementedException();
    }

    public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
    {
        return propertyValueDictionary.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public ICollection<TKey> Keys => propertyValueDictionary.Keys;

    public ICollection<TValue> Values => propertyValueDictionary.Values;

    public int Count => propertyValueDictionary.Count;

    public bool IsReadOnly => propertyValueDictionary.IsReadOnly;

    public TValue this[TKey key]
    {
        get
        {
            // A missing key yields default(TValue) instead of throwing.
            if (propertyValueDictionary.ContainsKey(key))
                return propertyValueDictionary[key];
            else
                return default(TValue);
        }
        set
        {
            // The key cast as string becomes the property name, so for non-string keys the name is
            // null. This path doesn't mark the tab as changed.
            propertyValueDictionary[key] = value;
            RaisePropertyChanged(key as string);
        }
    }

    /// <summary>
    /// Acts only when the instance is DynamicProperties&lt;string, object&gt;, and the cast goes
    /// through object to reach that type. It inspects the value of the requested property, opens or
    /// activates the matching editor window, and returns. Values of any other type get no editor.
    /// </summary>
    private void NewProperty_ShowEditorEvent(object sender, ShowEditorArgs e)
    {
        if (this is DynamicProperties<string, object>)
        {
            ToolboxDesigner.DynamicProperties<string, object> thisProp = (ToolboxDesigner.DynamicProperties<string, object>)(object)this;

            if (thisProp[e.PropertyName] is Expression exp)
            {
                // The window cache key joins the item ID and the display name, so ID "A1" with
                // display name "Text" gives "A1Text". A window found under that key is activated
                // instead of a new one being created.
                string winName = thisProp.ID + e.DisplayName;

                ExpressionWindow edit = App.cExpressionWindow.Get(winName);
                if (edit == null)
                {
                    edit = new ExpressionWindow(exp);
                    edit.Title = e.DisplayName + " - " + Languages.Properties.Resources.EditExpression;
                    edit.ThisProperties = thisProp;
                    edit.ThisPropertyName = e.PropertyName;

                    App.cExpressionWindow.Set(winName, edit);
                    // The settings flag chooses between a modal dialog owned by the main window
                    // and a modeless window.
                    if (DiagramDesigner.Infrastructure.Settings.Instance.ExpressionWindowUseOwner)
                        edit.ShowDialog(App.ThisMainWindow);
                    else
                        edit.Show();
                }
                else
                    edit.Activate();
                return;
            } 
            else if (thisProp[e.PropertyName] is Selector sel)
            {
                // One selector window is shared through App.SelectorWindow. A new one is built and
                // shown modally only when that window is missing or closed.
                OldSelectorWindow selectorWindow = App.SelectorWindow;
                if (selectorWindow == null || selectorWindow.IsClosed)
                {
                    selectorWindow = new OldSelectorWindow();
                    selectorWindow.Title = e.DisplayName + " - " + Languages.Properties.Resources.EditSelector;
                    selectorWindow.Value = sel;
                    selectorWindow.ThisProperties = thisProp;
                    selectorWindow.ThisPropertyName = e.PropertyName;

                    selectorWindow.ShowDialog(App.ThisMainWindow);
                }
                else
                    selectorWindow.Activate();
                return;
            }
            else if (thisProp[e.PropertyName] is ImageType imgt)
            {
                // Follows the selector pattern, with the image value passed to the window's
                // constructor.
                ImageWindow imageWindow = App.ImageWindow;
                if (imageWindow == null || imageWindow.IsClosed)
                {
                    imageWindow = new ImageWindow(imgt);
                    imageWindow.ThisProperties = thisProp;
                    imageWindow.ThisPropertyName = e.PropertyName;
                    imageWindow.ShowDialog(App.ThisMainWindow);
                }
                else
                    imageWindow.Activate();
                return;
            }
        }
    }
}
