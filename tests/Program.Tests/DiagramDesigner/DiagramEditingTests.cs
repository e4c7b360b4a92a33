using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Input;
using Avalonia.Input.Raw;
using Avalonia.Media;
using Avalonia.Headless.XUnit;
using Avalonia.VisualTree;
using DiagramDesigner.Functionality;
using DiagramDesigner.ViewModels;
using Xunit;
using PropertyGrid = Avalonia.PropertyGrid.Controls.PropertyGrid;

namespace Program.Tests.DiagramDesigner;

/// <summary>
/// Editing a diagram in the Designer's window: blocks from the palette, connections, block
/// properties, the clipboard and the history, through the controls a user works.
/// </summary>
[Collection("Designer")]
public class DiagramEditingTests
{
    internal static ToolboxItem PaletteBlock(string internalName)
    {
        var window = Designer.Window;
        foreach (var group in window.GetVisualDescendants().OfType<Expander>().Where(e => e.Classes.Contains("Toolbox") && !e.IsExpanded).ToList())
            group.IsExpanded = true;
        Designer.Run();
        return window.GetVisualDescendants().OfType<ToolboxItem>()
            .First(i => ((ToolboxDesigner.Core.ToolboxItemSettings)i.Content).InternalName == internalName);
    }

    internal static DesignerItem Block(DiagramViewModel diagram, string internalName) =>
        diagram.Blocks.First(b => b.ToolboxItemSettings.InternalName == internalName);

    internal static Connector ConnectorOf(DesignerItem block, string name) =>
        block.GetVisualDescendants().OfType<Connector>().First(c => c.Name == name);

    internal static Connection[] Connections(DiagramViewModel diagram) =>
        diagram.DesignerCanvas.Children.OfType<Connection>().ToArray();

    internal static Button Ribbon(string name) => Ui.Named<Button>(Designer.Window, name);

    [AvaloniaFact]
    public void Double_click_in_the_palette_adds_the_block_and_a_connector_drag_connects_it()
    {
        var diagram = Designer.NewDiagram();

        Ui.DoubleClick(PaletteBlock("Assign"));

        Assert.Equal(2, diagram.Blocks.Count());
        var start = Block(diagram, "Start");
        var assign = Block(diagram, "Assign");
        Assert.True(diagram.IsChanged);
        Assert.Same(start, Assert.Single(Connections(diagram)).Source.ParentDesignerItem);
        // a block dropped from the palette away from the others comes unconnected (the headless
        // platform has no drag source, so the drop arrives as the platform delivers it)
        var top = TopLevel.GetTopLevel(assign)!;
        var dropped = new DragObject { Data = ((ToolboxDesigner.Core.ToolboxItemSettings)PaletteBlock("WriteLog").Content).DeepClone() };
        foreach (var type in new[] { RawDragEventType.DragEnter, RawDragEventType.DragOver, RawDragEventType.Drop })
            top.DragDrop(Ui.Center(assign, top) + new Point(-200, 200), type, dropped, DragDropEffects.Copy);
        Designer.Run();
        var log = Block(diagram, "WriteLog");
        var assignTop = Canvas.GetTop(assign);

        Ui.Drag(ConnectorOf(assign, "Next"), ConnectorOf(log, "In"));

        // the press on the connector draws a line; it does not move the block
        Assert.Equal(assignTop, Canvas.GetTop(assign));
        var connection = Assert.Single(Connections(diagram), c => c.Sink.ParentDesignerItem == log);
        Assert.Same(assign, connection.Source.ParentDesignerItem);
        Assert.Equal("In", connection.Sink.Name);
    }

    [AvaloniaFact]
    public void Edges_and_corners_of_a_selected_block_resize_it()
    {
        var diagram = Designer.NewDiagram();
        Ui.DoubleClick(PaletteBlock("Assign"));
        var assign = Block(diagram, "Assign");
        Ui.Click(assign);
        var (width, height) = (assign.Bounds.Width, assign.Bounds.Height);
        var top = TopLevel.GetTopLevel(assign)!;
        void Pull(Avalonia.Layout.HorizontalAlignment h, Avalonia.Layout.VerticalAlignment v, Vector by)
        {
            // the handles lie just outside the block: pressed where a user sees them
            var thumb = assign.GetVisualDescendants().OfType<global::DiagramDesigner.Controls.ResizeThumb>().First(t => t.HorizontalAlignment == h && t.VerticalAlignment == v);
            var from = Ui.Center(thumb, top);
            top.MouseDown(from, MouseButton.Left);
            top.MouseMove(from + by / 2, RawInputModifiers.LeftMouseButton);
            top.MouseMove(from + by, RawInputModifiers.LeftMouseButton);
            top.MouseUp(from + by, MouseButton.Left);
            Designer.Run();
        }

        Pull(Avalonia.Layout.HorizontalAlignment.Right, Avalonia.Layout.VerticalAlignment.Stretch, new Vector(40, 0));
        Assert.Equal(width + 40, assign.Width);
        Pull(Avalonia.Layout.HorizontalAlignment.Left, Avalonia.Layout.VerticalAlignment.Bottom, new Vector(-20, 30));
        Assert.Equal(width + 60, assign.Width);
        Assert.Equal(height + 30, assign.Height);
    }

    [AvaloniaFact]
    public void Moving_a_connected_block_draws_the_connection_to_its_new_place()
    {
        var diagram = Designer.NewDiagram();
        Ui.DoubleClick(PaletteBlock("Assign"));
        var start = Block(diagram, "Start");
        var assign = Block(diagram, "Assign");
        Ui.Drag(ConnectorOf(start, "Next"), ConnectorOf(assign, "In"));
        var top = TopLevel.GetTopLevel(assign)!;
        var from = Ui.Center(assign, top);
        var to = from + new Point(150, 100);
        var left = Canvas.GetLeft(assign);
        top.MouseDown(from, MouseButton.Left);
        top.MouseMove(from + new Point(20, 20), RawInputModifiers.LeftMouseButton);
        top.MouseMove(to, RawInputModifiers.LeftMouseButton);
        top.MouseUp(to, MouseButton.Left);
        Designer.Run();

        Assert.Equal(left + 150, Canvas.GetLeft(assign), 0);
        var connection = Assert.Single(Connections(diagram));
        var figure = Assert.Single(connection.PathGeometry.Figures!);
        var points = ((PolyLineSegment)Assert.Single(figure.Segments!)).Points;
        Assert.Equal(ConnectorOf(start, "Next").Position, figure.StartPoint);
        Assert.Equal(ConnectorOf(assign, "In").Position, points[^1]);
        // the line is drawn where its points are, not from the canvas' corner
        var line = connection.GetVisualDescendants().OfType<Avalonia.Controls.Shapes.Path>().First(p => p.Name == "PART_ConnectionPath");
        Assert.Equal(connection.PathGeometry.Bounds.X, Canvas.GetLeft(line));
        Assert.Equal(connection.PathGeometry.Bounds.Y, Canvas.GetTop(line));
    }

    [AvaloniaFact]
    public void Property_grid_edits_the_selected_blocks_properties()
    {
        var diagram = Designer.NewDiagram();
        Ui.DoubleClick(PaletteBlock("Assign"));
        var assign = Block(diagram, "Assign");

        Ui.Click(assign);
        Assert.Same(assign, diagram.DesignerCanvas.SelectedItem);
        var grid = Designer.Window.FindControl<PropertyGrid>("ItemPropertyGrid")!;
        // several edits in a row, each ended with Enter as a user does
        void Enter(int box, string text)
        {
            var boxes = grid.GetVisualDescendants().OfType<TextBox>().Where(t => t.IsEffectivelyVisible).ToList();
            Ui.Click(boxes[box]);
            boxes[box].SelectAll();
            Designer.Window.KeyTextInput(text);
            Designer.Window.KeyPress(Key.Enter, RawInputModifiers.None, PhysicalKey.Enter, "\r");
            Designer.Window.KeyRelease(Key.Enter, RawInputModifiers.None, PhysicalKey.Enter, "\r");
            Designer.Run();
        }
        Enter(0, "first");
        Enter(1, "\"hello\"");
        Enter(0, "second");

        // the block as the diagram stores it for the robot agent
        var saved = ToolboxDesigner.Core.ToolboxItemSettings.ParseXmlProcess(assign.ToolboxItemSettings.SaveXmlProcess())!;
        Assert.Equal("second", saved.Properties.First(p => p.Name == "Variable").Value);
        Assert.Equal("\"hello\"", saved.Properties.First(p => p.Name == "Value").Value);
    }

    [AvaloniaFact]
    public void Ribbon_undo_redo_copy_paste_and_delete_work_on_the_selected_blocks()
    {
        var diagram = Designer.NewDiagram();
        Ui.DoubleClick(PaletteBlock("WriteLog"));
        Assert.Equal(2, diagram.Blocks.Count());

        Ui.Click(Ribbon("butUndo"));
        Assert.Single(diagram.Blocks);
        Ui.Click(Ribbon("butRedo"));
        Assert.Equal(2, diagram.Blocks.Count());

        var log = Block(diagram, "WriteLog");
        Ui.Click(log);
        Ui.Click(Ribbon("butCopy"));
        Ui.Click(Ribbon("butPaste"));
        Assert.Equal(3, diagram.Blocks.Count());
        var copies = diagram.Blocks.Where(b => b.ToolboxItemSettings.InternalName == "WriteLog").ToList();
        Assert.Equal(2, copies.Count);
        Assert.NotEqual(copies[0].ID, copies[1].ID);

        // the pasted block is the selected one: delete takes it away again
        var pasted = diagram.DesignerCanvas.SelectedItem;
        Assert.NotNull(pasted);
        Assert.NotSame(log, pasted);
        Ui.Click(Ribbon("butDelete"));
        Assert.Equal(2, diagram.Blocks.Count());
        Assert.Contains(log, diagram.Blocks);

        // the start block can't be deleted
        Ui.Click(Block(diagram, "Start"));
        Ui.Click(Ribbon("butDelete"));
        Assert.Contains(diagram.Blocks, b => b.ToolboxItemSettings.InternalName == "Start");
    }

    [AvaloniaFact]
    public void Undo_after_more_edits_than_the_history_holds_takes_back_the_last_one()
    {
        var diagram = Designer.NewDiagram();
        // more blocks added than the 50 states the history keeps
        for (int i = 0; i < 55; i++)
            Ui.DoubleClick(PaletteBlock("WriteLog"));
        Assert.Equal(56, diagram.Blocks.Count());

        Ui.Click(Ribbon("butUndo"));
        Assert.Equal(55, diagram.Blocks.Count());
        Ui.Click(Ribbon("butRedo"));
        Assert.Equal(56, diagram.Blocks.Count());
    }

    [AvaloniaFact]
    public void Text_typed_into_a_block_is_one_step_of_the_history_of_its_diagram_alone()
    {
        var other = Designer.NewDiagram();
        Ui.DoubleClick(PaletteBlock("Assign"));
        other.SetChanged(false);
        var diagram = Designer.NewDiagram();
        Ui.DoubleClick(PaletteBlock("Assign"));
        var assign = Block(diagram, "Assign");
        var before = assign.ToolboxItemSettings.Text;

        // a double click opens the block's edit box; Escape ends the edit
        Ui.DoubleClick(assign);
        var box = assign.GetVisualDescendants().OfType<TextBox>().First(b => b.Name == "Box");
        Assert.True(box.IsVisible);
        box.SelectAll();
        Designer.Window.KeyTextInput("Sum up");
        Designer.Window.KeyPress(Key.Escape, RawInputModifiers.None, PhysicalKey.Escape, null);
        Designer.Window.KeyRelease(Key.Escape, RawInputModifiers.None, PhysicalKey.Escape, null);
        Designer.Run();
        Assert.False(box.IsVisible);
        Assert.Equal("Sum up", Block(diagram, "Assign").ToolboxItemSettings.Text);
        Assert.False(other.IsChanged);

        Ui.Click(Ribbon("butUndo"));
        Assert.Equal(before, Block(diagram, "Assign").ToolboxItemSettings.Text);
    }

    [AvaloniaFact]
    public void A_block_taken_back_by_undo_leaves_no_view_behind()
    {
        var diagram = Designer.NewDiagram();
        Ui.DoubleClick(PaletteBlock("WriteLog"));
        // made in a method of its own, so no local of this one keeps the view
        WeakReference View() => new(Block(diagram, "WriteLog").GetVisualDescendants().OfType<global::DiagramDesigner.Views.DiagramShapeView>().First());
        var view = View();

        Ui.Click(Ribbon("butUndo"));
        Ui.Click(Block(diagram, "Start"));
        for (int i = 0; i < 3; i++)
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Designer.Run();
        }
        Assert.Single(diagram.Blocks);
        Assert.False(view.IsAlive);
    }
}
