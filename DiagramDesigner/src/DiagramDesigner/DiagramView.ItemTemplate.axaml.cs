using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using DiagramDesigner.Controls;
using DiagramDesigner.Functionality;
using DiagramDesigner.Views;
using Material.Icons;
using Material.Icons.Avalonia;
using ToolboxDesigner.Core;

namespace DiagramDesigner;

public partial class DiagramView : UserControl
{
    /// <summary>
    /// The look of a block: its shape and text (DiagramShapeView), the thumb that moves it, the
    /// marks of its state (selected, breakpoint, output, pause expression, description, off),
    /// the buttons of code and process blocks, and the resize and connector decorators.
    /// </summary>
    private Control BuildDesignerItemTemplate(INameScope scope)
    {
        var root = new Grid { ClipToBounds = false };
        // the parts below bind to the block itself
        root.Bind(DataContextProperty, new Binding(nameof(StyledElement.TemplatedParent)) { RelativeSource = new RelativeSource(RelativeSourceMode.Self) });
        root.Bind(OpacityProperty, new Binding(nameof(DesignerItem.IsEnabled)) { Converter = new FuncValueConverter<bool, double>(on => on ? 1 : 0.4) });
        // the block's own menu (breakpoint, cut, copy, delete, description, enabled...)
        root.ContextMenu = (ContextMenu)this.FindResource("DesignerItemContextMenu");

        var selection = new Rectangle
        {
            Stroke = new ImmutableSolidColorBrush(0xFF4343CD),
            StrokeThickness = 1,
            StrokeDashArray = new Avalonia.Collections.AvaloniaList<double> { 3, 2 },
            Margin = new Thickness(-3),
            IsHitTestVisible = false,
        };
        selection.Bind(IsVisibleProperty, new Binding(nameof(DesignerItem.IsSelected)));
        root.Children.Add(selection);

        var content = new ContentPresenter
        {
            Name = "PART_ContentPresenter",
            ContentTemplate = new FuncDataTemplate<ToolboxItemSettings>((_, _) => new DiagramShapeView()),
        };
        // from the block itself: the presenter's own DataContext becomes its content
        content.Bind(ContentPresenter.ContentProperty, new Binding(nameof(DesignerItem.Content)) { RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent) });
        scope.Register(content.Name, content);
        root.Children.Add(content);

        var thumb = new DragThumb { Name = "PART_DragThumb", Cursor = new Cursor(StandardCursorType.SizeAll) };
        thumb.Bind(IsHitTestVisibleProperty, new Binding(nameof(DesignerItem.IsEditMode)) { Converter = BoolConverters.Not });
        scope.Register(thumb.Name, thumb);
        root.Children.Add(thumb);

        // marks along the top edge
        var marks = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            HorizontalAlignment = HorizontalAlignment.Left,
            VerticalAlignment = VerticalAlignment.Top,
            Margin = new Thickness(-6, -6, 0, 0),
            Spacing = 2,
        };
        var breakpoint = new Ellipse { Width = 10, Height = 10, Fill = Brushes.Red, IsHitTestVisible = false };
        breakpoint.Bind(IsVisibleProperty, new Binding(nameof(DesignerItem.Breakpoint)));
        marks.Children.Add(breakpoint);
        var output = CreateMark(MaterialIconKind.ExitToApp, Brushes.SeaGreen);
        output.Bind(IsVisibleProperty, new Binding(nameof(DesignerItem.IsOutput)));
        output.PointerReleased += OutputBorder_Click;
        marks.Children.Add(output);
        var pause = CreateMark(MaterialIconKind.PauseCircleOutline, Brushes.DarkOrange);
        pause.Bind(IsVisibleProperty, new Binding(nameof(DesignerItem.IsExpressionOnPause)));
        pause.PointerReleased += ExpressionOnPauseBorder_Click;
        marks.Children.Add(pause);
        var description = CreateMark(MaterialIconKind.CommentTextOutline, Brushes.Goldenrod);
        description.Bind(IsVisibleProperty, new Binding(nameof(DesignerItem.IsDescription)));
        description.Bind(ToolTip.TipProperty, new Binding(nameof(DesignerItem.Description)));
        description.PointerPressed += DescriptionIcon_PointerPressed;
        marks.Children.Add(description);
        root.Children.Add(marks);

        // buttons of the blocks that open something
        var buttons = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            HorizontalAlignment = HorizontalAlignment.Right,
            VerticalAlignment = VerticalAlignment.Bottom,
            Margin = new Thickness(0, 0, 2, 2),
        };
        buttons.Children.Add(CreateBlockButton(MaterialIconKind.OpenInNew, nameof(DesignerItem.IsProcessBlock), IsProcessBlock_Click));
        buttons.Children.Add(CreateBlockButton(MaterialIconKind.FormatListBulleted, nameof(DesignerItem.IsProcessBlock), ProcessBlockArgument_Click));
        buttons.Children.Add(CreateBlockButton(MaterialIconKind.FormatListBulleted, nameof(DesignerItem.IsRobotEditArgument), IsEditArgument_Click));
        buttons.Children.Add(CreateBlockButton(MaterialIconKind.LanguageCsharp, nameof(DesignerItem.IsInvokeCSharpCode), IsInvokeCSharpCode_Click));
        buttons.Children.Add(CreateBlockButton(MaterialIconKind.LanguagePython, nameof(DesignerItem.IsInvokePythonCode), IsInvokePythonCode_Click));
        buttons.Children.Add(CreateBlockButton(MaterialIconKind.AlphaVBox, nameof(DesignerItem.IsInvokeVBCode), IsInvokeVBCode_Click));
        buttons.Children.Add(CreateBlockButton(MaterialIconKind.LanguageJavascript, nameof(DesignerItem.IsInvokeJavaScriptCode), IsInvokeJavaScriptCode_Click));
        buttons.Children.Add(CreateBlockButton(MaterialIconKind.ApplicationOutline, nameof(DesignerItem.IsInvokeShowWindow), InvokeShowWindow_Click));
        var collapse = CreateBlockButton(MaterialIconKind.ChevronUp, nameof(DesignerItem.IsCollapsedEnabled), IsCollapsedBlock_Hidden_Click);
        var expand = CreateBlockButton(MaterialIconKind.ChevronDown, nameof(DesignerItem.IsCollapsedEnabled), IsCollapsedBlock_Visible_Click);
        collapse.Bind(IsVisibleProperty, new MultiBinding
        {
            Converter = BoolConverters.And,
            Bindings = { new Binding(nameof(DesignerItem.IsCollapsedEnabled)), new Binding(nameof(DesignerItem.IsCollapsedBlock)) { Converter = BoolConverters.Not } },
        });
        expand.Bind(IsVisibleProperty, new MultiBinding
        {
            Converter = BoolConverters.And,
            Bindings = { new Binding(nameof(DesignerItem.IsCollapsedEnabled)), new Binding(nameof(DesignerItem.IsCollapsedBlock)) },
        });
        buttons.Children.Add(collapse);
        buttons.Children.Add(expand);
        var collapsedText = new TextBlock { FontSize = 10, VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(2, 0) };
        collapsedText.Bind(TextBlock.TextProperty, new Binding(nameof(DesignerItem.CollapsedBlockText)));
        buttons.Children.Add(collapsedText);
        root.Children.Add(buttons);

        // its edges and corners lie just outside the block, where a clip would leave them ungrabbable
        var resize = new ContentControl { Name = "PART_ResizeDecorator", ClipToBounds = false, Template = this.FindResource("ResizeDecoratorTemplate") as IControlTemplate };
        resize.Bind(IsVisibleProperty, new Binding(nameof(DesignerItem.IsSelected)));
        scope.Register(resize.Name, resize);
        root.Children.Add(resize);

        var connectors = new ContentControl { Name = "PART_ConnectorDecorator", ClipToBounds = false, Template = this.FindResource("ConnectorDecoratorTemplate") as IControlTemplate };
        scope.Register(connectors.Name, connectors);
        root.Children.Add(connectors);

        return root;
    }

    private static Control CreateMark(MaterialIconKind kind, IBrush brush)
    {
        var border = new Border
        {
            Background = Brushes.White,
            CornerRadius = new CornerRadius(3),
            Child = new MaterialIcon { Kind = kind, Width = 12, Height = 12, Foreground = brush },
        };
        return border;
    }

    private static Button CreateBlockButton(MaterialIconKind kind, string visibleWhen, System.EventHandler<Avalonia.Interactivity.RoutedEventArgs> click)
    {
        var button = new Button
        {
            Padding = new Thickness(1),
            Margin = new Thickness(1, 0),
            MinHeight = 0,
            Content = new MaterialIcon { Kind = kind, Width = 12, Height = 12 },
        };
        button.Bind(IsVisibleProperty, new Binding(visibleWhen));
        button.Click += click;
        return button;
    }
}
