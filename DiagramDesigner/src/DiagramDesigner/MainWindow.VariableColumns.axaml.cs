using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using L10n = Languages.Properties.Resources;

namespace DiagramDesigner
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The columns of the diagram's variables: on/off, name (edited in place), type and value
        /// (an editor by the variable's type).
        /// </summary>
        private void BuildDiagramDataGridColumns()
        {
            diagramDataGrid.Columns.Clear();
            diagramDataGrid.Columns.Add(new DataGridTemplateColumn
            {
                Header = L10n.IsGlobalTooltipCaption,
                Width = DataGridLength.Auto,
                CellTemplate = new FuncDataTemplate<object>((_, _) => CreateEnabledCheckBox()),
            });
            diagramDataGrid.Columns.Add(new DataGridTemplateColumn
            {
                Header = L10n.Name,
                Width = new DataGridLength(1, DataGridLengthUnitType.Star),
                CellTemplate = new FuncDataTemplate<object>((_, _) => CreateNameTextBlock()),
                CellEditingTemplate = new FuncDataTemplate<object>((_, _) => CreateNameTextBox()),
            });
            diagramDataGrid.Columns.Add(new DataGridTemplateColumn
            {
                Header = L10n.Type,
                Width = DataGridLength.Auto,
                CellTemplate = new FuncDataTemplate<object>((_, _) => CreateTypeComboBox()),
            });
            diagramDataGrid.Columns.Add(new DataGridTemplateColumn
            {
                Header = L10n.Value,
                Width = new DataGridLength(1, DataGridLengthUnitType.Star),
                CellTemplate = new FuncDataTemplate<object>((_, _) => CreateVariableCellContent()),
            });
        }
    }
}
