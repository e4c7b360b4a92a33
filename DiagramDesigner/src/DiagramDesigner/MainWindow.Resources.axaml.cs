/*
 * Registers the window's value converters and a control theme for TabControlEx in the window's
 * resource dictionary. The converters are added as deferred entries, so each factory method runs
 * only when its key is first resolved. The theme is built at once and keyed by type. Its template
 * is a bordered three-row grid: the tab strip presenter on top, a one-pixel divider, and a holder
 * grid below. Nested styles make the strip's wrap panel vertical for left and right placement, and
 * give the presenter a margin for top placement.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Styling;
using DiagramDesigner.Controls;
using DiagramDesigner.Converters;

namespace DiagramDesigner
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The converters and the tab host theme the window's markup looks up; they are added
        /// before the markup loads.
        /// </summary>
        private void AddResources()
        {
            // Each key here must match the key the markup uses to look the converter up.
            Resources.AddDeferred("BoolToFontWeightConverter", CreateBoolToFontWeightConverter);
            Resources.AddDeferred("SizeConverter", CreateSizeConverter);
            Resources.AddDeferred("AddDollarTextConverter", CreateAddDollarTextConverter);
            Resources.AddDeferred("RunModeToBoolConverter", CreateRunModeToBoolConverter);
            Resources.AddDeferred("RunModeToInvBoolConverter", CreateRunModeToInvBoolConverter);
            // Keying the theme by the TabControlEx type lets it serve as the implicit theme for
            // controls of that type.
            Resources.Add(typeof(TabControlEx), CreateTabControlExTheme());
        }

        private static object CreateBoolToFontWeightConverter() => new BoolToFontWeightConverter();

        private static object CreateSizeConverter() => new SizeConverter();

        private static object CreateAddDollarTextConverter() => new AddDollarTextConverter();

        private static object CreateRunModeToBoolConverter() => new RunModeToBoolConverter();

        private static object CreateRunModeToInvBoolConverter() => new RunModeToInvBoolConverter();

        private static ControlTheme CreateTabControlExTheme()
        {
            var theme = new ControlTheme(typeof(TabControlEx));
            theme.Setters.Add(new Setter(Layoutable.MarginProperty, new Thickness(0, 0, 0, 0)));
            // DynamicResourceExtension values are looked up from the resources at runtime and
            // follow later changes to those keys.
            theme.Setters.Add(new Setter(TemplatedControl.PaddingProperty, new DynamicResourceExtension("TabItemMargin")));
            theme.Setters.Add(new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("TabControlBackground")));
            // The factory builds a fresh visual tree for each templated control, registering named
            // parts in that control's scope.
            theme.Setters.Add(new Setter(TemplatedControl.TemplateProperty,
                new FuncControlTemplate<TabControlEx>((control, scope) => BuildTabControlExTemplate(scope))));

            // Nesting() stands for the themed control. The selector reaches the WrapPanel directly
            // under the named presenter in its template, and only when the strip is docked left.
            // If the items panel is not a WrapPanel, the style matches nothing.
            var leftPlacement = new Style(x => x.Nesting()
                .PropertyEquals(TabControl.TabStripPlacementProperty, Dock.Left)
                .Template().OfType<ItemsPresenter>().Name("PART_ItemsPresenter")
                .Child().OfType<WrapPanel>());
            leftPlacement.Setters.Add(new Setter(WrapPanel.OrientationProperty, Orientation.Vertical));
            theme.Children.Add(leftPlacement);

            var rightPlacement = new Style(x => x.Nesting()
                .PropertyEquals(TabControl.TabStripPlacementProperty, Dock.Right)
                .Template().OfType<ItemsPresenter>().Name("PART_ItemsPresenter")
                .Child().OfType<WrapPanel>());
            rightPlacement.Setters.Add(new Setter(WrapPanel.OrientationProperty, Orientation.Vertical));
            theme.Children.Add(rightPlacement);

            // This style targets the presenter itself, not its panel. Bottom placement has no
            // style here, so it keeps the unstyled defaults.
            var topPlacement = new Style(x => x.Nesting()
                .PropertyEquals(TabControl.TabStripPlacementProperty, Dock.Top)
                .Template().OfType<ItemsPresenter>().Name("PART_ItemsPresenter"));
            topPlacement.Setters.Add(new Setter(Layoutable.MarginProperty, new DynamicResourceExtension("TabControlTopPlacementItemMargin")));
            theme.Children.Add(topPlacement);

            return theme;
        }

        private static Control BuildTabControlExTemplate(INameScope scope)
        {
            var border = new Border();
            // TemplateBindings forward the control's own border, background and alignment values
            // to the outer border, so setting them on the control restyles it.
            border.Bind(Border.BorderBrushProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty));
            border.Bind(Border.BorderThicknessProperty, new TemplateBinding(TemplatedControl.BorderThicknessProperty));
            border.Bind(Border.CornerRadiusProperty, new TemplateBinding(TemplatedControl.CornerRadiusProperty));
            border.Bind(Border.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty));
            border.Bind(Layoutable.HorizontalAlignmentProperty, new TemplateBinding(Layoutable.HorizontalAlignmentProperty));
            border.Bind(Layoutable.VerticalAlignmentProperty, new TemplateBinding(Layoutable.VerticalAlignmentProperty));

            var grid = new Grid();
            border.Child = grid;
            // The tab strip row sizes to its content, the divider row is exactly one pixel, and
            // the star row takes what is left. For example, a 400-pixel-high control with a
            // 30-pixel strip leaves 369 pixels for content.
            grid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
            grid.RowDefinitions.Add(new RowDefinition(new GridLength(1, GridUnitType.Pixel)));
            grid.RowDefinitions.Add(new RowDefinition(new GridLength(1, GridUnitType.Star)));

            var itemsPresenter = new ItemsPresenter();
            grid.Children.Add(itemsPresenter);
            Grid.SetRow(itemsPresenter, 0);
            itemsPresenter.Name = "PART_ItemsPresenter";
            // The name must stay PART_ItemsPresenter, because the placement selectors in the theme
            // match on it.
            scope.Register("PART_ItemsPresenter", itemsPresenter);
            itemsPresenter.Bind(ItemsPresenter.ItemsPanelProperty, new TemplateBinding(ItemsControl.ItemsPanelProperty));
            itemsPresenter.Bind(DockPanel.DockProperty, new TemplateBinding(TabControl.TabStripPlacementProperty));

            var divider = new Grid();
            grid.Children.Add(divider);
            divider.Name = "divider";
            scope.Register("divider", divider);
            Grid.SetRow(divider, 1);
            // The divider has no children, so its background alone draws the one-pixel line.
            divider.Bind(Panel.BackgroundProperty, new DynamicResourceExtension("GrayBrush9"));
            divider.HorizontalAlignment = HorizontalAlignment.Stretch;

            var itemsHolder = new Grid();
            grid.Children.Add(itemsHolder);
            itemsHolder.Name = "PART_ItemsHolder";
            // Registering the grid lets lookups by PART_ItemsHolder find it in the bottom row.
            scope.Register("PART_ItemsHolder", itemsHolder);
            Grid.SetRow(itemsHolder, 2);

            return border;
        }
    }
}
