/*
 * Builds the cell controls that show a property's value in the designer's property grid.
 * BuildPropertyValueCell returns a ContentControl whose classes come one-way from the row's
 * TypeClasses. It adds one style per cell class name, each paired with a builder for that kind of
 * cell. The builders bind to Value, BoolValue or TextValue on the row's data context.
 */
using System;
using System.Linq;
using System.Timers;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Converters;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Styling;
using AvaloniaEdit;
using DiagramDesigner.Functionality;
using Helpers;
using LumenWorks.Framework.IO.Csv;
using OfficeOpenXml;
using PropertyModels.ComponentModel;
using PropertyModels.Extensions;

namespace DiagramDesigner
{
    public partial class MainWindow : Window
    {
        private Control BuildBlankTextCell()
        {
            return new TextBlock
            {
                Text = "",
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Stretch
            };
        }

        private Control BuildValueTextCell()
        {
            var textBlock = new TextBlock
            {
                Margin = new Thickness(5, 0, 5, 0)
            };
            // Uses the binding's default mode, unlike the number cell, so this cell only displays
            // Value.
            textBlock.Bind(TextBlock.TextProperty, new Binding("Value"));
            textBlock.VerticalAlignment = VerticalAlignment.Center;
            textBlock.HorizontalAlignment = HorizontalAlignment.Stretch;
            return textBlock;
        }

        private Control BuildPropertyValueCell()
        {
            var content = new ContentControl();
            // The class list follows TypeClasses one-way, so the grid only reads the row's type
            // and never writes it back.
            content.Bind(DiagramPropertyTypeClasses.ClassesProperty, new Binding("TypeClasses") { Mode = BindingMode.OneWay });
            // Each style gets a factory lambda rather than a built control, so every call can
            // create a fresh instance. An Avalonia control can have only one parent, so a shared
            // instance could not appear in more than one row.
            content.Styles.Add(CreateCellStyle("CellTemplateNumber", () => BuildNumberCell()));
            content.Styles.Add(CreateCellStyle("CellTemplateLogical", () => BuildLogicalCell()));
            content.Styles.Add(CreateCellStyle("CellTemplateText", () => BuildTextCell()));
            content.Styles.Add(CreateCellStyle("CellTemplateButton", () => BuildEditVariableButton()));
            content.Styles.Add(CreateCellStyle("CellTemplateEmpty", () => BuildBlankTextCell()));
            // Date and time values get the plain read-only Value text cell, not an editor of their
            // own.
            content.Styles.Add(CreateCellStyle("CellTemplateDateTime", () => BuildValueTextCell()));
            return content;
        }

        private Control BuildNumberCell()
        {
            var textBlock = new TextBlock
            {
                Margin = new Thickness(5, 0, 5, 0)
            };
            textBlock.Bind(TextBlock.TextProperty, new Binding("Value") { Mode = BindingMode.TwoWay });
            textBlock.HorizontalAlignment = HorizontalAlignment.Stretch;
            textBlock.VerticalAlignment = VerticalAlignment.Center;
            return textBlock;
        }

        private Control BuildLogicalCell()
        {
            var checkBox = new CheckBox
            {
                Margin = new Thickness(5, 0, 5, 0)
            };
            checkBox.Bind(CheckBox.IsCheckedProperty, new Binding("BoolValue") { Mode = BindingMode.TwoWay });
            checkBox.HorizontalAlignment = HorizontalAlignment.Stretch;
            // Disabling the box stops the user from toggling it here, so the tick only mirrors
            // BoolValue.
            checkBox.IsEnabled = false;
            checkBox.HorizontalContentAlignment = HorizontalAlignment.Center;
            return checkBox;
        }

        private Control BuildTextCell()
        {
            var grid = new Grid
            {
                Margin = new Thickness(5, 0, 5, 0),
                ColumnDefinitions = new ColumnDefinitions
                {
                    new ColumnDefinition(new GridLength(1, GridUnitType.Star)),
                    new ColumnDefinition(new GridLength(0, GridUnitType.Auto))
                }
            };

            var textBlock = new TextBlock();
            grid.Children.Add(textBlock);
            Grid.SetColumn(textBlock, 0);
            textBlock.HorizontalAlignment = HorizontalAlignment.Stretch;
            textBlock.VerticalAlignment = VerticalAlignment.Center;
            textBlock.Bind(TextBlock.TextProperty, new Binding("TextValue") { Mode = BindingMode.TwoWay });

            var button = new Button();
            grid.Children.Add(button);
            Grid.SetColumn(button, 1);
            button.Content = "...";
            // This "..." button uses the same click handler as the button in the
            // CellTemplateButton cell.
            button.Click += butEditVar_Click;

            return grid;
        }
    }
}
