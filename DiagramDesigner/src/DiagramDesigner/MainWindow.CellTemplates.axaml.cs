/*
 * Builds cell contents in code for the main window's grid cells. One builder makes a
 * stretch-filling borderless button whose click is handled by butEditVar_Click, one makes a blank
 * placeholder, and one makes a text block bound to a named property of the cell's data context.
 * Each call returns a new control, so no instance is shared between cells.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Layout;
using Languages.Properties;

namespace DiagramDesigner;

public partial class MainWindow : Window
{
    #region Templates
    private Control BuildEditVariableButton()
    {
        var button = new Button
        {
            Margin = new Thickness(5, 0, 5, 0)
        };
        button.Classes.Add("SquareButtonWithoutBorderStyle");
        button.HorizontalAlignment = HorizontalAlignment.Stretch;
        button.VerticalAlignment = VerticalAlignment.Stretch;
        // The brush is bound to the resource observable rather than read once, so the foreground
        // follows later changes to "BlackBrush".
        button.Bind(TemplatedControl.ForegroundProperty, button.GetResourceObservable("BlackBrush"));
        button.Padding = new Thickness(0, 0, 0, 0);
        button.Click += butEditVar_Click;
        button.Content = new TextBlock
        {
            Text = Languages.Properties.Resources.ClickToView,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center
        };
        return button;
    }

    private Control BuildEmptyTextBlock() =>
        new TextBlock
        {
            Text = "",
            HorizontalAlignment = HorizontalAlignment.Stretch,
            VerticalAlignment = VerticalAlignment.Stretch
        };

    private Control BuildValueTextBlock(string propertyName)
    {
        var textBlock = new TextBlock
        {
            Margin = new Thickness(5, 0, 5, 0)
        };
        // The path resolves against the text block's DataContext; for example, passing "Value"
        // shows that object's Value property and updates when it changes.
        textBlock.Bind(TextBlock.TextProperty, new Binding(propertyName));
        textBlock.VerticalAlignment = VerticalAlignment.Center;
        textBlock.HorizontalAlignment = HorizontalAlignment.Stretch;
        return textBlock;
    }
    #endregion
}
