/*
 * Three-field input dialog: the caller sets the caption, label and default fields before showing
 * it, Loaded copies them into the controls, and OK stores the box texts in the InputValue fields
 * and closes with true, while Cancel closes with false.
 */
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;

namespace DiagramDesigner;
public partial class InputBoxThreeFieldsWindow : Window
{
    public string FormCaption = "";
    public string LabelCaption1 = "";
    public string LabelCaption2 = "";
    public string LabelCaption3 = "";
    public string DefaultValue1 = "";
    public string DefaultValue2 = "";
    public string DefaultValue3 = "";
    public string InputValue1 = "";
    public string InputValue2 = "";
    public string InputValue3 = "";

    public InputBoxThreeFieldsWindow()
    {
        InitializeComponent();
        if (Avalonia.Controls.Design.IsDesignMode) return;

        // The values are applied on Loaded rather than here because the caller assigns the public
        // fields after construction.
        Loaded += InputBoxThreeFieldsWindow_Loaded;
    }

    private void InputBoxThreeFieldsWindow_Loaded(object sender, RoutedEventArgs e)
    {
        Title = FormCaption;

        label_caption1.Text = LabelCaption1;
        text_value1.Text = DefaultValue1;

        label_caption2.Text = LabelCaption2;
        text_value2.Text = DefaultValue2;
        label_caption3.Text = LabelCaption3;
        text_value3.Text = DefaultValue3;

        text_value1.Focusable = true;
        text_value1.Focus(NavigationMethod.Directional);
        // Selecting the default text lets typing replace it at once.
        text_value1.SelectAll();
    }

    private void but_ok_Click(object sender, RoutedEventArgs e)
    {
        InputValue1 = text_value1.Text;
        InputValue2 = text_value2.Text;
        InputValue3 = text_value3.Text;
        Close(true);
    }

    private void but_cancel_Click(object sender, RoutedEventArgs e)
    {
        // The InputValue fields keep whatever values they held before.
        Close(false);
    }
}
