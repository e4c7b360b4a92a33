using System.Collections.Generic;
using System.Linq;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;

namespace DiagramDesigner.Controls
{
    /// <summary>
    /// A tab control that keeps the content of every tab alive (one presenter per tab in
    /// PART_ItemsHolder, only the selected one shown), so a diagram keeps its view, scroll and
    /// selection while another tab is open.
    /// </summary>
    public class TabControlEx : TabControl
    {
        private Panel itemsHolder;
        private readonly Dictionary<object, ContentPresenter> presenters = new();

        protected override System.Type StyleKeyOverride => typeof(TabControlEx);

        public TabControlEx()
        {
            SelectionChanged += (_, _) => UpdateAllTabs();
            Items.CollectionChanged += (_, _) => UpdateAllTabs();
        }

        protected override void OnApplyTemplate(TemplateAppliedEventArgs e)
        {
            base.OnApplyTemplate(e);
            itemsHolder = e.NameScope.Find<Panel>("PART_ItemsHolder");
            presenters.Clear();
            UpdateAllTabs();
        }

        protected override void OnPropertyChanged(Avalonia.AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);
            if (change.Property == ItemsSourceProperty && change.NewValue is System.Collections.Specialized.INotifyCollectionChanged items)
                items.CollectionChanged += (_, _) => UpdateAllTabs();
        }

        /// <summary>
        /// Adds presenters for new tabs, drops those of closed tabs and shows the selected one.
        /// </summary>
        public void UpdateAllTabs()
        {
            if (itemsHolder == null) return;
            var items = Items.Cast<object>().ToList();
            foreach (var key in presenters.Keys.Where(k => !items.Contains(k)).ToList())
            {
                itemsHolder.Children.Remove(presenters[key]);
                // the closed tab lets go of its diagram's view, which a reopened tab shows again
                presenters[key].Content = null;
                presenters.Remove(key);
            }
            foreach (var item in items)
            {
                if (!presenters.ContainsKey(item))
                {
                    var presenter = new ContentPresenter
                    {
                        Content = item,
                        ContentTemplate = ContentTemplate,
                    };
                    presenters[item] = presenter;
                    itemsHolder.Children.Add(presenter);
                }
                presenters[item].IsVisible = ReferenceEquals(item, SelectedItem);
            }
        }
    }
}
