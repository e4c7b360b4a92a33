/*
 * A text box that renames an item in place and is driven by bindable styled properties. Setting
 * IsEditing from false to true queues a step that selects the name without its extension and
 * focuses the box. Enter commits the typed text to Value and Escape restores it. Losing focus
 * while editing ends editing and resets the text from the parent tree item's display name.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using DiagramDesigner.ViewModels;
using System.IO;
using Avalonia.Threading;

namespace DiagramDesigner.UserControls;

public class EditBoxLibrary: UserControl
{
	public static readonly StyledProperty<string> ValueProperty = AvaloniaProperty.Register<EditBoxLibrary, string>(nameof(Value));
	public static readonly StyledProperty<string> ValueToolTipProperty = AvaloniaProperty.Register<EditBoxLibrary, string>(nameof(ValueToolTip));
	public static readonly StyledProperty<bool> IsEditingProperty = AvaloniaProperty.Register<EditBoxLibrary, bool>(nameof(IsEditing));
	public static readonly StyledProperty<bool> IsBoldProperty = AvaloniaProperty.Register<EditBoxLibrary, bool>(nameof(IsBold));
	public static readonly StyledProperty<bool> IsNotInProjectProperty = AvaloniaProperty.Register<EditBoxLibrary, bool>(nameof(IsNotInProject));
	public static readonly StyledProperty<bool> IsHighlightProperty = AvaloniaProperty.Register<EditBoxLibrary, bool>(nameof(IsHighlight));
	
	internal UserControl editBox;
	internal TextBox textBox;

	static EditBoxLibrary()
	{
		// In the designer the class handler is never attached, so the previewer does no selection
		// or focusing.
		if (Design.IsDesignMode)
		{
			return;
		}
		// Registered once on the class-level event and dispatched to the control whose value changed.
		IsEditingProperty.Changed.AddClassHandler<EditBoxLibrary>((library, args) => library.IsEditingChanged(library, args));
	}

	public EditBoxLibrary()
	{
		InitializeComponent();
	}

	/// <summary>
	/// 當項目正在編輯的時候,給予文本框焦點,並且選取非副檔名的部分
	/// </summary>
	/// <param name="library"></param>
	/// <param name="args"></param>
	private void IsEditingChanged(EditBoxLibrary library, AvaloniaPropertyChangedEventArgs args)
	{
		// Both values are converted through their string form; only a false-to-true transition
		// triggers the selection.
		var oldV = ClassSystem.ToBoolean($"{args.OldValue}");
		var newV = ClassSystem.ToBoolean($"{args.NewValue}");
		
		if (!oldV && newV)
		{
			// Queued on the UI dispatcher so the selection and focus run after the current
			// property-change handling, not inside it.
			Dispatcher.UIThread.InvokeAsync(() =>
			{
				try
				{
					// For "report.txt" the extension ".txt" has length 4 and the text has length
					// 10, so SelectionEnd is 6 and "report" is selected; with no extension the
					// whole text is selected.
					var extName = Path.GetExtension(textBox.Text);
					textBox.SelectionStart = 0;
					textBox.SelectionEnd = textBox.Text.Length - extName.Length;
				}
				catch
				{
					// ignored
				}
				// Runs even when the selection step threw, for example on null text.
				textBox.Focus(NavigationMethod.Pointer);
			});
		}
	}

	public string Value
	{
		get => GetValue(ValueProperty);
		set => SetValue(ValueProperty, value);
	}
	
	public string ValueToolTip
	{
		get => GetValue(ValueToolTipProperty);
		set => SetValue(ValueToolTipProperty, value);
	}
	
	public bool IsEditing
	{
		get => GetValue(IsEditingProperty);
		set => SetValue(IsEditingProperty, value);
	}
	
	public bool IsBold
	{
		get => GetValue(IsBoldProperty);
		set => SetValue(IsBoldProperty, value);
	}

	public bool IsHighlight
	{
		get => GetValue(IsHighlightProperty);
		set => SetValue(IsHighlightProperty, value);
	}
	
	public bool IsNotInProject
	{
		get => GetValue(IsNotInProjectProperty);
		set => SetValue(IsNotInProjectProperty, value);
	}

    private void TextBox_LostFocus(object? sender, RoutedEventArgs e)
    {
        // Enter and Escape clear IsEditing first, so the focus loss that follows them does nothing
        // here.
        if (IsEditing == false) return;

        IsEditing = false;

        try
        {
            // If the lookup throws, it is swallowed; if the DataContext is neither item type, the
            // text is left as typed.
            var treeViewItem = this.FindParent<TreeViewItem>();
            if (treeViewItem.DataContext is ProjectFolderItem projectFolderItem)
            {
                textBox.Text = projectFolderItem.DisplayName;
            }
            else if (treeViewItem.DataContext is ProjectFileItem projectFileItem)
            {
                textBox.Text = projectFileItem.DisplayName;
            }
        }
        catch { }
	}

    private void TextBox_GotFocus(object? sender, FocusChangedEventArgs e)
    {
        // Has no effect beyond the guard.
        if (IsEditing == false) return;
    }

    private void TextBox_KeyDown(object? sender, KeyEventArgs e)
    {
        // Enter writes the typed name to Value (bound two way to the item's DisplayName), Escape
        // puts the stored name back; both leave edit mode. The project trees handle these keys
        // themselves before they reach the box.
        if (e.Key == Key.Enter)
        {
            Value = textBox.Text;
        }
        else if (e.Key == Key.Escape)
        {
            textBox.Text = Value;
        }
        else
        {
            return;
        }
        IsEditing = false;
        // Marks the key as handled so it is not routed further.
        e.Handled = true;
	}

    #region generated code

    /// <summary>
    /// Passing false skips loading the XAML but still looks up the two named controls.
    /// </summary>
    public void InitializeComponent(bool loadXaml = true)
    {
        if (loadXaml)
            AvaloniaXamlLoader.Load(this);
        editBox = this.FindControl<UserControl>("editBox");
        textBox = this.FindControl<TextBox>("textBox");
    }

    #endregion
}
