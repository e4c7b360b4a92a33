using System.Collections;
using System.Data;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.VisualTree;
using DiagramDesigner;
using DiagramDesigner.Models;
using DiagramDesigner.ViewModels;
using DiagramDesigner.Views;
using DiagramDesigner.Windows;
using Xunit;
using static Program.Tests.DiagramDesigner.ProjectTests;

namespace Program.Tests.DiagramDesigner;

/// <summary>
/// The variables a run reports (the bottom variables panel and its item viewer, saved to Excel and
/// CSV) and the editors of a variable's value by its type.
/// </summary>
[Collection("Designer")]
public class VariablesPanelTests
{
    [AvaloniaFact]
    public void A_table_the_run_reports_shows_in_the_panel_opens_as_a_table_and_saves_to_Excel_and_CSV()
    {
        var window = Designer.Open();
        Ui.Click(Ui.Named<ToggleButton>(window, "butVariableViewShow"));
        var variables = Designer.Model.VariableViewModel;
        variables.OnButPanelViewClear();
        var table = new DataTable();
        table.Columns.Add("City");
        table.Columns.Add("Pop", typeof(int));
        table.Rows.Add("Oslo", 700);
        table.Rows.Add("Bergen", 285);

        // a variable as the agent's state reports it
        Designer.Model.SetDiagramVariable(new Var { Name = "cities", IsType = "DataTable", Value = Serializer.Binary.Serialize(table) });
        var grid = ((VariableView)variables.ThisView).listVariable;
        PanelTests.Pump(() => grid.RowCount == 1);
        Assert.Equal("cities", grid.Rows[0][1].Value);
        Assert.Equal("DataTable", grid.Rows[0][3].Value);

        // a double click on its value opens the viewer with the table
        ViewLogItemWindow viewer = null;
        using (Window.WindowOpenedEvent.AddClassHandler(typeof(ViewLogItemWindow), (s, _) => viewer = (ViewLogItemWindow)s))
        {
            var cell = grid.CalculateRectCell(grid.Rows[0][2]);
            var at = grid.TranslatePoint(new Point(cell.X + cell.Width / 2, cell.Y + cell.Height / 2), window)!.Value;
            for (int i = 0; i < 2; i++)
            {
                window.MouseDown(at, MouseButton.Left, RawInputModifiers.None);
                window.MouseUp(at, MouseButton.Left, RawInputModifiers.None);
            }
            RunUntil(() => viewer?.data_datatable.Tag != null);
        }
        Assert.Equal(1, viewer.mainTab.SelectedIndex);
        Assert.Equal(new[] { "City", "Pop" }, viewer.data_datatable.Columns.Select(c => (string)c.Header));
        var shown = (DataTable)viewer.data_datatable.Tag;

        // "Save all" writes the kind the chosen name ends in: Excel through EPPlus, CSV read back through LumenWorks
        var folder = Directory.CreateTempSubdirectory("designer-vars-").FullName;
        ClassExcelFile.SaveXLSXFile(shown, Path.Combine(folder, "cities.xlsx"));
        ClassExcelFile.SaveCSVFile(shown, Path.Combine(folder, "cities.csv"));
        foreach (var back in new[] { ClassExcelFile.LoadXLSXFile(Path.Combine(folder, "cities.xlsx")), ClassExcelFile.LoadCSVFile(Path.Combine(folder, "cities.csv")) })
        {
            Assert.Equal(new[] { "City", "Pop" }, back.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(new[] { "Oslo|700", "Bergen|285" }, back.Rows.Cast<DataRow>().Select(r => $"{r[0]}|{r[1]}"));
        }
        viewer.Close();
    }

    [AvaloniaFact]
    public void Variables_stay_when_the_panel_is_made_again_twice()
    {
        VariableView Shown()
        {
            var window = Designer.Open();
            Ui.Click(Ui.Named<ToggleButton>(window, "butVariableViewShow"));
            return (VariableView)Designer.Model.VariableViewModel.ThisView;
        }
        string[] Names(VariableView view) => view.listVariable.Rows.Select(r => (r[0].Value as LogItem)?.MessageBlock).ToArray();

        Shown();
        var variables = Designer.Model.VariableViewModel;
        variables.OnButPanelViewClear();  // what earlier tests reported in this process
        variables.AddLog(new LogItem { MessageBlock = "first", Text = "1", MessageType = "Int32" });
        var view = (VariableView)variables.ThisView;
        PanelTests.Pump(() => view.listVariable.RowCount == 1);

        view = Shown();
        Assert.Equal(new[] { "first" }, Names(view));
        Designer.Model.VariableViewModel.AddLog(new LogItem { MessageBlock = "second", Text = "2", MessageType = "Int32" });
        PanelTests.Pump(() => view.listVariable.RowCount == 2);

        view = Shown();
        Assert.Equal(new[] { "first", "second" }, Names(view));
    }

    [AvaloniaFact]
    public void Hashtable_editor_shows_its_rows_and_keeps_them_as_the_default_value()
    {
        Designer.Open();
        var diagram = Designer.Diagram;
        diagram.OnAddPropertyCommand();
        var variable = diagram.Properties.Last();
        variable.Type = "Hashtable";

        HashtableView Edit()
        {
            var editor = new PropertyWindow(variable);
            editor.Show();
            Designer.Run();
            return editor.GetVisualDescendants().OfType<HashtableView>().Single();
        }

        var view = Edit();
        Ui.Click(Ui.Named<Button>(view, "ButAddRow"));
        // the key and value a user types into the new row
        var row = Assert.IsType<MutableKeyValuePair>(Assert.Single(Ui.Named<DataGrid>(view, "MainGrid").ItemsSource!.Cast<object>()));
        (row.Key, row.Value) = ("k1", "v1");
        Ui.Click(Ui.Named<Button>(TopLevel.GetTopLevel(view)!, "Ok"));

        var saved = Assert.IsType<Hashtable>(Serializer.Binary.Deserialize(variable.DefaultValue));
        Assert.Equal("v1", saved["k1"]);
        view = Edit();
        row = Assert.IsType<MutableKeyValuePair>(Assert.Single(Ui.Named<DataGrid>(view, "MainGrid").ItemsSource!.Cast<object>()));
        Assert.Equal("k1", row.Key);
        ((Window)TopLevel.GetTopLevel(view)!).Close();
    }

    [AvaloniaFact]
    public void Table_editor_keeps_each_row_when_a_row_is_chosen_and_the_list_scrolled()
    {
        Designer.Open();
        var diagram = Designer.Diagram;
        diagram.OnAddPropertyCommand();
        var variable = diagram.Properties.Last();
        variable.Type = "DataTable";
        var table = new DataTable();
        table.Columns.Add("City");
        for (int i = 1; i <= 40; i++)
            table.Rows.Add($"City{i}");
        variable.DefaultValue = Serializer.Binary.Serialize(table);

        var editor = new PropertyWindow(variable);
        editor.Show();
        Designer.Run();
        var grid = Ui.Named<DataGrid>(editor, "MainDataGrid");
        RunUntil(() => grid.GetVisualDescendants().OfType<TextBlock>().Any(t => t.Text == "City1"));
        Ui.Click(grid.GetVisualDescendants().OfType<TextBlock>().First(t => t.Text == "City1"));
        for (int i = 0; i < 20; i++)
            editor.MouseWheel(Ui.Center(grid, editor), new Vector(0, -3));
        Designer.Run();
        Ui.Click(Ui.Named<Button>(editor, "Ok"));

        var saved = Assert.IsType<DataTable>(Serializer.Binary.Deserialize(variable.DefaultValue));
        Assert.Equal(Enumerable.Range(1, 40).Select(i => $"City{i}"), saved.Rows.Cast<DataRow>().Select(r => $"{r[0]}"));
    }

    [AvaloniaTheory]
    [InlineData("Hashtable")]
    [InlineData("List")]
    [InlineData("DataTable")]
    [InlineData("Text")]
    public void Saving_a_value_to_a_file_that_cannot_be_written_shows_the_error(string type)
    {
        Designer.Open();
        Picker.Install();
        var diagram = Designer.Diagram;
        diagram.OnAddPropertyCommand();
        var variable = diagram.Properties.Last();
        variable.Type = type;
        var editor = new PropertyWindow(variable);
        editor.Show();
        Designer.Run();

        // the file picked in a folder that is gone
        var file = Path.Combine(Path.GetTempPath(), "designer-gone-" + Guid.NewGuid().ToString("N")[..8], "value.json");
        Picker.Answer = _ => file;
        try
        {
            Ui.Click(Ui.Named<Button>(editor, "butSave"));
            RunUntil(() => editor.OwnedWindows.Any(), 10);
        }
        finally
        {
            Picker.Answer = null;
        }
        var message = Assert.Single(editor.OwnedWindows);
        Assert.Contains(message.GetVisualDescendants().OfType<TextBox>(), t => t.Text?.Contains(file) == true);
        Assert.False(File.Exists(file));
        message.Close();
        editor.Close();
    }
}
