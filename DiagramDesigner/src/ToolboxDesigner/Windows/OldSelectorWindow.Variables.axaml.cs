/*
 * Holds the styled properties of a selector-editing window and two helpers, one that finds the
 * grid's current cell and one that fills a panel with variable-insertion buttons. GetCurrentCell
 * searches the visual tree of SelectorDataGrid for the cell marked with the ":current" class.
 * AddVariables rebuilds panelInsertVariable from the main model's properties. ActivateWindow
 * passes the call on to Activate.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using System;
using Avalonia.Interactivity;
using System.Linq;
using System.Runtime.CompilerServices;
using Avalonia.VisualTree;
using DiagramDesigner.Controls;
using ToolboxDesigner.Core;

using Avalonia.Platform.Storage;
using System.Data;
using DiagramDesigner;
using Languages.Properties;
using DiagramDesigner.Functionality;
using Avalonia.Collections;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using DiagramDesigner.Properties;
using Size = System.Drawing.Size;

namespace ToolboxDesigner.Windows;

public partial class OldSelectorWindow : Window, IControlClosedWindow
{
    /// <summary>
    /// These are registered without defaults, so ThumbImageID starts as Guid.Empty, Value and Table
    /// start as null, and the bool? flags start as null.
    /// </summary>
    public static readonly StyledProperty<Guid> ThumbImageIDProperty = AvaloniaProperty.Register<OldSelectorWindow, Guid>("ThumbImageID");
    public static readonly StyledProperty<Selector> ValueProperty = AvaloniaProperty.Register<OldSelectorWindow, Selector>("Value");
    public static readonly StyledProperty<DataTable> TableProperty = AvaloniaProperty.Register<OldSelectorWindow, DataTable>("Table");
    public static readonly StyledProperty<bool?> SelectorVerifyResultProperty = AvaloniaProperty.Register<OldSelectorWindow, bool?>("SelectorVerifyResult");
    public static readonly StyledProperty<bool?> InsertWildcardEnabledProperty = AvaloniaProperty.Register<OldSelectorWindow, bool?>("InsertWildcardEnabled");
    public static readonly StyledProperty<bool?> InsertVariableEnabledProperty = AvaloniaProperty.Register<OldSelectorWindow, bool?>("InsertVariableEnabled");
    public static readonly StyledProperty<bool?> DeleteRowEnabledProperty = AvaloniaProperty.Register<OldSelectorWindow, bool?>("DeleteRowEnabled");

    private DataGridCell GetCurrentCell()
    {
        try
        {
            // A row matches if any child of its cells presenter has the ":current" class, and the
            // first such row wins. If a lookup returns null, dereferencing Children throws, and
            // the catch below turns that into a null result.
            var currentRow = SelectorDataGrid.FindDescendantOfType<DataGridRowsPresenter>().Children.OfType<DataGridRow>()
                .FirstOrDefault(r => r.FindDescendantOfType<DataGridCellsPresenter>().Children
                    .Any(p => p.Classes.Contains(":current")));


            var tempContex = currentRow?.DataContext ;
            // The same ":current" test picks the cell inside the matched row. If no row matched,
            // the null-conditional makes the result null.
            var currentCell = currentRow?.FindDescendantOfType<DataGridCellsPresenter>().Children.OfType<DataGridCell>()
                .FirstOrDefault(p => p.Classes.Contains(":current"));

            return currentCell;
        }
        catch
        {
            // Any exception during the tree walk gives the same null result as having no current
            // cell.
            return null;
        }
    }

    private void AddVariables()
    {
        // The panel is cleared first so that calling this again replaces the buttons instead of
        // adding duplicates.
        panelInsertVariable.Children.Clear();

        try
        {
            foreach (var prop in App.MainModel.GetAllProperties())
            {
                // Only properties of type Number, Text or Expression get a button.
                if (prop.Type != "Number" && prop.Type != "Text" && prop.Type != "Expression")
                    continue;

                // The label is the property name with a "$" prefix, so a property named Width
                // gives "$Width".
                var propString = @$"${prop.Name}";
                var newBtn = new Button
                {
                    HorizontalContentAlignment = HorizontalAlignment.Left,
                    IsTabStop = false,
                    MinWidth = 80.0,
                    Content = propString,
                    Margin = new Thickness(5, 0, 5, 0)
                };

                newBtn.Click += btnInsertVariableItem;
                newBtn.Classes.Add("SquareButtonWithoutBorderStyle");

                panelInsertVariable.Children.Add(newBtn);

            }

            // When no property qualified, one disabled button showing the InsertVariableNotFound
            // text is added as a placeholder.
            if (panelInsertVariable.Children.Count == 0)
            {
                var newBtn = new Button
                {
                    HorizontalContentAlignment = HorizontalAlignment.Left,
                    IsTabStop = false,
                    MinWidth = 80.0,
                    Content = Languages.Properties.Resources.InsertVariableNotFound,
                    Margin = new Thickness(5, 0, 5, 0),
                    IsEnabled = false
                };
                newBtn.Classes.Add("SquareButtonWithoutBorderStyle");
                panelInsertVariable.Children.Add(newBtn);
            }

        }
        catch
        {
        }

    }

    /// <summary>
    /// This is a public one-line wrapper over Window.Activate.
    /// </summary>
    public void ActivateWindow() => Activate();

}
