/*
 * Builds the editor shown in a variable's value cell, picking it from the variable's property
 * type. The cell's classes follow the row's Type, and one style per class swaps in a matching
 * editor. The number, date-time, logical and text editors bind two-way to a value property of the
 * row's data context. The text and button editors both route their clicks to butEditVar_Click.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Styling;
using DiagramDesigner.Functionality;
using Languages.Properties;

namespace DiagramDesigner
{
    /// <summary>
    /// Main window of the diagram designer.
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Builds the value cell whose editor is chosen by the style class of the property type.
        /// The editors write the variable's default value (its value when a run starts).
        /// </summary>
        private ContentControl CreateVariableCellContent()
        {
            var cell = new ContentControl();
            // The binding is one-way from Type, so changing a variable's type changes the cell's
            // classes, so a different style matches and the editor is replaced.
            cell.Bind(DiagramPropertyTypeClasses.ClassesProperty,
                new Binding(nameof(Models.DiagramProperty.Type)) { Mode = BindingMode.OneWay });

            cell.Styles.Add(CreateCellStyle("CellTemplateNumber", CreateNumberCell));
            cell.Styles.Add(CreateCellStyle("CellTemplateLogical", CreateLogicalCell));
            cell.Styles.Add(CreateCellStyle("CellTemplateText", CreateTextCell));
            cell.Styles.Add(CreateCellStyle("CellTemplateButton", CreateButtonCell));
            cell.Styles.Add(CreateCellStyle("CellTemplateEmpty", BuildEmptyTextBlock));
            // Date-time values reuse the number editor, a plain text box bound to DefaultValue, so
            // they are edited as text.
            cell.Styles.Add(CreateCellStyle("CellTemplateDateTime", CreateNumberCell));

            return cell;
        }

        /// <summary>
        /// Matches ContentControls carrying className. Because the setter value is a template
        /// rather than a control, Avalonia builds a fresh editor for each cell the style applies
        /// to, so no control instance is shared between rows.
        /// </summary>
        private static Style CreateCellStyle(string className, Func<Control> build)
        {
            var style = new Style(x => x.OfType<ContentControl>().Class(className));
            style.Setters.Add(new Setter(ContentControl.ContentProperty, new FuncTemplate<Control>(build)));
            return style;
        }

        private Control CreateNumberCell()
        {
            var textBox = new TextBox
            {
                Margin = new Thickness(5, 0, 5, 0),
                HorizontalAlignment = HorizontalAlignment.Stretch
            };
            textBox.Bind(TextBox.TextProperty, new Binding(nameof(Models.DiagramProperty.DefaultValue)) { Mode = BindingMode.TwoWay });
            // A dynamic resource keeps the border brush in step if the GrayBrush9 resource is
            // replaced at run time.
            textBox.Bind(TemplatedControl.BorderBrushProperty, new DynamicResourceExtension("GrayBrush9"));
            return textBox;
        }

        private Control CreateLogicalCell()
        {
            var checkBox = new CheckBox
            {
                Margin = new Thickness(5, 0, 5, 0),
                HorizontalAlignment = HorizontalAlignment.Stretch,
                HorizontalContentAlignment = HorizontalAlignment.Center
            };
            // Binds to BoolDefaultValue instead of DefaultValue, so the check box reads and writes
            // a boolean rather than text.
            checkBox.Bind(ToggleButton.IsCheckedProperty, new Binding(nameof(Models.DiagramProperty.BoolDefaultValue)) { Mode = BindingMode.TwoWay });
            return checkBox;
        }

        private Control CreateTextCell()
        {
            // The star column gives the text box all the width left after the Auto column has
            // fitted the edit button.
            var grid = new Grid
            {
                Margin = new Thickness(5, 0, 5, 0),
                ColumnDefinitions = new ColumnDefinitions("*,Auto")
            };

            var textBox = new TextBox
            {
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Center
            };
            Grid.SetColumn(textBox, 0);
            textBox.Bind(TemplatedControl.BorderBrushProperty, new DynamicResourceExtension("GrayBrush9"));
            textBox.Bind(TextBox.TextProperty, new Binding(nameof(Models.DiagramProperty.TextDefaultValue)) { Mode = BindingMode.TwoWay });
            grid.Children.Add(textBox);

            var editButton = new Button
            {
                Content = "..."
            };
            Grid.SetColumn(editButton, 1);
            editButton.Bind(TemplatedControl.BorderBrushProperty, new DynamicResourceExtension("GrayBrush9"));
            // The text box still edits TextDefaultValue inline, and this button offers
            // butEditVar_Click as a second way to edit the value.
            editButton.Click += butEditVar_Click;
            grid.Children.Add(editButton);

            return grid;
        }

        private Control CreateButtonCell()
        {
            // Without margins, this stretches to fill the cell and has no value binding. Its fixed
            // caption is the only content, and editing happens through butEditVar_Click.
            var button = new Button
            {
                Margin = new Thickness(5, 0, 5, 0),
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Stretch,
                Padding = new Thickness(0)
            };
            button.Classes.Add("SquareButtonWithoutBorderStyle");
            button.Bind(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("BlackBrush"));
            button.Click += butEditVar_Click;
            button.Content = new TextBlock
            {
                Text = Languages.Properties.Resources.ClickToChange,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            };
            return button;
        }
    }
}
