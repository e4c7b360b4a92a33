using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.PropertyGrid.Controls;
using Avalonia.PropertyGrid.Controls.Factories;
using Avalonia.PropertyGrid.ToolboxItem;
using Avalonia.Threading;
using Avalonia.VisualTree;
using PropertyModels.ComponentModel;
using Xunit;

namespace Program.Tests.AvaloniaPropertyGrid;

public class PropertyGridTests
{
    public enum Shape { Circle, Square }

    public class Block : ReactiveObject
    {
        private string name = "first";
        private Shape shape;
        private EnumMultiType sides = new("Left;Top;Right", "Sides") { SelectedValue = "Left" };

        [Category("Main")]
        public string Name { get => name; set { name = value; RaisePropertyChanged(nameof(Name)); } }

        [Category("Main")]
        public Shape Shape { get => shape; set { shape = value; RaisePropertyChanged(nameof(Shape)); } }

        [Category("Layout")]
        public EnumMultiType Sides { get => sides; set { sides = value; RaisePropertyChanged(nameof(Sides)); } }

        [Browsable(false)]
        public string Hidden { get; set; } = "hidden";
    }

    internal static Window Show(Control content)
    {
        var window = new Window { Content = content, Width = 700, Height = 500 };
        window.Show();
        Dispatcher.UIThread.RunJobs();
        return window;
    }

    /// <summary>The controls of type T in the window, leaving out the parts of control templates.</summary>
    internal static IEnumerable<T> Find<T>(Window window) where T : Control
    {
        return window.GetVisualDescendants().OfType<T>().Where(c => c.TemplatedParent == null);
    }

    internal static void Click(Window window, Control control)
    {
        var point = control.TranslatePoint(new Point(control.Bounds.Width / 2, control.Bounds.Height / 2), window).Value;
        window.MouseDown(point, MouseButton.Left);
        window.MouseUp(point, MouseButton.Left);
        Dispatcher.UIThread.RunJobs();
    }

    internal static void Type(Window window, TextBox textBox, string text)
    {
        textBox.Focus();
        textBox.SelectAll();
        window.KeyTextInput(text);
        window.KeyPress(Key.Enter, RawInputModifiers.None, PhysicalKey.Enter, null);
        window.KeyRelease(Key.Enter, RawInputModifiers.None, PhysicalKey.Enter, null);
        Dispatcher.UIThread.RunJobs();
    }

    [AvaloniaFact]
    public void Grid_shows_categories_edits_text_enum_and_EnumMultiType_and_raises_PropertyValueChanged()
    {
        var block = new Block();
        var grid = new PropertyGrid { SelectedObject = block };
        var events = new List<PropertyValueChangedEventArgs>();
        grid.PropertyValueChanged += (s, e) => events.Add(e);
        var window = Show(grid);

        Assert.Equal(new[] { "Main", "Layout" }, window.GetVisualDescendants().OfType<Expander>().Select(e => e.Header));
        var names = window.GetVisualDescendants().OfType<TextBlock>().Select(t => t.Text).ToList();
        Assert.Contains("Sides", names);
        Assert.DoesNotContain("Hidden", names);

        Type(window, Find<TextBox>(window).Single(), "second");
        Assert.Equal("second", block.Name);
        Assert.Contains(events, e => $"{e.OldValue}" == "first" && $"{e.NewValue}" == "second");

        Find<ComboBox>(window).Single().SelectedItem = Shape.Square;
        Assert.Equal(Shape.Square, block.Shape);
        Assert.Contains(events, e => Equals(e.OldValue, Shape.Circle) && Equals(e.NewValue, Shape.Square));

        var before = block.Sides;
        Click(window, window.GetVisualDescendants().OfType<CheckBox>().Single(c => $"{c.Content}" == "Top"));
        Assert.Equal("Left,Top", block.Sides.SelectedValue);
        Assert.NotSame(before, block.Sides);
        Assert.Contains(events, e => $"{e.OldValue}" == "Left" && $"{e.NewValue}" == "Left,Top");

        // a change made on the object shows in its editor
        block.Name = "third";
        block.Sides = new EnumMultiType("Left;Top;Right", "Sides") { SelectedValue = "Right" };
        Dispatcher.UIThread.RunJobs();
        Assert.Equal("third", Find<TextBox>(window).Single().Text);
        Assert.Equal(new[] { "Right" }, window.GetVisualDescendants().OfType<CheckBox>().Where(c => c.IsChecked == true).Select(c => $"{c.Content}"));
    }

    public class Rgb
    {
    }

    public class RgbCellEditFactory : AbstractCellEditFactory
    {
        public override Control HandleNewProperty(PropertyCellContext context)
        {
            return context.Property.PropertyType == typeof(Rgb) ? new Border { Name = "RgbEditor" } : null;
        }
    }

    public class Paint
    {
        public Rgb Color { get; set; } = new();

        public string Label { get; set; } = "label";
    }

    [AvaloniaFact]
    public void A_custom_factory_makes_the_editor_of_its_type()
    {
        var window = Show(new PropertyGrid { SelectedObject = new Paint() });

        Assert.Single(window.GetVisualDescendants().OfType<Border>(), b => b.Name == "RgbEditor");
        Assert.Equal("label", Find<TextBox>(window).Single().Text);
    }

    public class Inner
    {
        public string Caption { get; set; } = "inner";
    }

    public class Holder
    {
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public Inner Item { get; set; } = new();
    }

    [AvaloniaFact]
    public void Without_SelectedObject_the_DataContext_is_shown_nested_and_its_name_menu_knows_the_property()
    {
        var holder = new Holder();
        var menuItem = new MenuItem { Header = "Delete" };
        var grid = new PropertyGrid { NameContextMenu = new ContextMenu { ItemsSource = new[] { menuItem } } };
        var window = Show(grid);
        grid.DataContext = holder;
        Dispatcher.UIThread.RunJobs();

        // the nested object's properties are rows one step in, edited on the nested object
        Type(window, Find<TextBox>(window).Single(), "edited");
        Assert.Equal("edited", holder.Item.Caption);

        // only top-level names carry the menu, whose items see the row's descriptor
        var labels = window.GetVisualDescendants().OfType<TextBlock>().Where(t => t.ContextMenu != null).ToList();
        var label = Assert.Single(labels);
        label.ContextMenu.Open(label);
        Dispatcher.UIThread.RunJobs();
        Assert.Equal("Item", Assert.IsAssignableFrom<PropertyDescriptor>(menuItem.DataContext).Name);
        label.ContextMenu.Close();
    }
}
