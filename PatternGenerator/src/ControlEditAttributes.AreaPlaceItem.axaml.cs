/*
 * Builds, in code, the collapsible editor panel for one area place: a bordered expander whose
 * header shows a bound Header text and a delete button, and whose body is a scrollable two-column
 * table of labels and editors. Every editor is bound by property name with no explicit source, so
 * all values resolve against the DataContext the returned control inherits. User actions go to the
 * class's placeExpander_Expanded, tool_areaplacedelete_Click and but_AnchorPlace_ID_Click
 * handlers. Each call creates a new, independent set of controls.
 */
using System;
using System.IO;
using System.Linq;
using System.Timers;
using System.Web;
using System.Net.Http;
using System.Drawing;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Interactivity;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Styling;
using Avalonia.Layout;
using Avalonia.Threading;
using System.ComponentModel;
using Avalonia.Skia;
using SkiaSharp;
using Material.Icons;
using Material.Icons.Avalonia;
using Newtonsoft.Json;
using Avalonia;
using Avalonia.Media.Immutable;
using Microsoft.CSharp.RuntimeBinder;
using System.Net.NetworkInformation;
using Avalonia.VisualTree;
using Avalonia.Controls.ApplicationLifetimes;
using PatternGenerator.Properties;
using OCRModules;
using static System.Net.Mime.MediaTypeNames;
using Avalonia.Markup.Xaml;
using System.ComponentModel.Design.Serialization;
using System.Net.Http.Json;
using System.Data.Common;
using System.Diagnostics.Metrics;
using FontStyle = Avalonia.Media.FontStyle;
using Path = System.IO.Path;
using Pen = Avalonia.Media.Pen;
using Color = Avalonia.Media.Color;
using System.Runtime.CompilerServices;
using System.Xml.Xsl;
using System.Reflection.Metadata;
using System.Linq.Expressions;
using Avalonia.Data.Converters;
using Avalonia.Data;
using Avalonia.Collections;
using System.Security.Cryptography;

namespace PatternGenerator
{
    public partial class ControlEditAttributes : UserControl, INotifyPropertyChanged
    {

        /// <summary>
        /// Returns the outer Border, not the Expander, so the caller inserts the border and sets or
        /// inherits the DataContext that all the bindings below read; without one, the header and
        /// editors stay empty.
        /// </summary>
        private Control BuildAreaPlaceItem()
        {
            var border = new Border
            {
                BorderBrush = new ImmutableSolidColorBrush(Color.FromUInt32(0xFFD3D3D3)),
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(4)
            };

            // MaxHeight caps the expander at 900 so that, with the ScrollViewer set as its content
            // further down, a tall table scrolls inside the panel instead of stretching the
            // layout.
            var expander = new Expander
            {
                Name = "areaPlaceExpander",
                VerticalAlignment = VerticalAlignment.Top,
                MinHeight = 20,
                MaxHeight = 900,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                Background = new ImmutableSolidColorBrush(Color.FromUInt32(0xFFFFFFFF))
            };
            // Subscribed before anything is added, so the handler fires whenever the user opens
            // this panel, including the first time.
            expander.Expanded += placeExpander_Expanded;
            border.Child = expander;

            // Header: place title and delete button
            var headerGrid = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto,Auto,Auto,Auto") };

            // Column 0 of the header grid is star-sized, so the title takes the free width and
            // pushes the delete button to the right.
            var headerText = new TextBlock { VerticalAlignment = VerticalAlignment.Center };
            headerText.Bind(TextBlock.TextProperty, new Binding("Header"));
            headerGrid.Children.Add(headerText);

            // The delete icon bitmap is loaded from the application's embedded assets on every
            // call, so each panel gets its own Bitmap instance.
            var deleteButton = new Button
            {
                Name = "tool_areaplacedelete",
                Margin = new Thickness(3, 0, 0, 0),
                Content = new Avalonia.Controls.Image
                {
                    Source = new Avalonia.Media.Imaging.Bitmap(Avalonia.Platform.AssetLoader.Open(new Uri("avares://pattern-generator/Resources/Images/PlaceDelete.png"))),
                    Height = 16,
                    Width = 16,
                    VerticalAlignment = VerticalAlignment.Center
                }
            };
            deleteButton.Classes.Add("ToolBarIconMini");
            Grid.SetColumn(deleteButton, 1);
            deleteButton.Click += tool_areaplacedelete_Click;
            // Tooltip text comes from the localized resources, so it follows the resource culture.
            ToolTip.SetTip(deleteButton, PatternGenerator.Properties.Resources.AnchorPlaceDelete);
            headerGrid.Children.Add(deleteButton);

            expander.Header = headerGrid;

            // Content: attribute table
            var attributesGrid = new Grid
            {
                ShowGridLines = true,
                ColumnDefinitions = new ColumnDefinitions("*,*"),
                RowDefinitions = new RowDefinitions(string.Join(",", Enumerable.Repeat("Auto", 32)) + ",*")
            };

            // The table above has 33 rows: Enumerable.Repeat yields 32 "Auto" entries joined by
            // commas, plus a trailing "*" row. The rows filled here, 0 to 6, all fall within the
            // Auto rows. Each label goes into column 0 and wraps, because that column shares width
            // equally with the editors.
            void AddLabel(int row, string text, string tip)
            {
                var label = new TextBlock
                {
                    Text = text,
                    VerticalAlignment = VerticalAlignment.Center,
                    Margin = new Thickness(10, 0, 10, 0),
                    TextWrapping = TextWrapping.Wrap
                };
                ToolTip.SetTip(label, tip);
                Grid.SetRow(label, row);
                Grid.SetColumn(label, 0);
                attributesGrid.Children.Add(label);
            }

            // Overwrites the editor's HorizontalAlignment and Margin, so any alignment or margin
            // set on the editor before this call is lost.
            void AddEditor(int row, Control editor)
            {
                editor.HorizontalAlignment = HorizontalAlignment.Stretch;
                editor.Margin = new Thickness(5, 5, 10, 5);
                Grid.SetRow(editor, row);
                Grid.SetColumn(editor, 1);
                attributesGrid.Children.Add(editor);
            }

            // Binds both the item list and the selection by path. The selection binding follows
            // SelectedItem's default two-way mode, so picking an item writes it back to the
            // selectedPath property.
            ComboBox CreateComboBox(string itemsPath, string selectedPath)
            {
                var comboBox = new ComboBox();
                comboBox.Bind(ItemsControl.ItemsSourceProperty, new Binding(itemsPath));
                comboBox.Bind(SelectingItemsControl.SelectedItemProperty, new Binding(selectedPath));
                return comboBox;
            }

            // IsChecked binds two-way by default, so toggling the box updates the named boolean
            // property directly.
            CheckBox CreateCheckBox(string path)
            {
                var checkBox = new CheckBox();
                checkBox.Bind(ToggleButton.IsCheckedProperty, new Binding(path));
                return checkBox;
            }

            // The Text binding is two-way by default. For numeric targets such as OffsetX, the
            // value is converted when it is written back, and text that cannot be converted is not
            // stored.
            TextBox CreateTextBox(string path)
            {
                var textBox = new TextBox();
                textBox.Bind(TextBox.TextProperty, new Binding(path));
                return textBox;
            }

            // ID with anchor selection button
            AddLabel(0, PatternGenerator.Properties.Resources.AnchorPlace_ID, PatternGenerator.Properties.Resources.AnchorPlace_ID_Description);

            // The ID row is built by hand rather than through AddEditor because it holds two
            // controls. Its margin repeats AddEditor's 5,5,10,5 so this row lines up with the
            // others.
            var idGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("*,Auto"),
                Margin = new Thickness(5, 5, 10, 5)
            };
            Grid.SetRow(idGrid, 0);
            Grid.SetColumn(idGrid, 1);

            // The text box sits in the star column and the anchor button in the Auto column, so
            // the button keeps its icon width and the box takes the remainder.
            var idTextBox = CreateTextBox("ID");
            idTextBox.HorizontalAlignment = HorizontalAlignment.Stretch;
            Grid.SetColumn(idTextBox, 0);
            idGrid.Children.Add(idTextBox);

            var selectAnchorButton = new Button
            {
                Name = "but_AnchorAreaPlace_ID",
                Content = new MaterialIcon { Kind = MaterialIconKind.Crosshairs, Width = 24, Height = 24 }
            };
            selectAnchorButton.Classes.Add("ToolBarIconMini");
            Grid.SetColumn(selectAnchorButton, 1);
            ToolTip.SetTip(selectAnchorButton, PatternGenerator.Properties.Resources.SelectAnchor);
            // The crosshair button does not change ID itself; its click handler is the class's
            // but_AnchorPlace_ID_Click.
            selectAnchorButton.Click += but_AnchorPlace_ID_Click;
            idGrid.Children.Add(selectAnchorButton);

            attributesGrid.Children.Add(idGrid);

            AddLabel(1, PatternGenerator.Properties.Resources.AnchorPlace_Binding, PatternGenerator.Properties.Resources.AnchorPlace_Binding_Description);
            // The list of choices comes from ListBinding and the chosen value goes to
            // BindingValue, so those two property names must match the DataContext's members.
            AddEditor(1, CreateComboBox("ListBinding", "BindingValue"));

            AddLabel(2, PatternGenerator.Properties.Resources.AnchorPlace_BindingPoint, PatternGenerator.Properties.Resources.AnchorPlace_BindingPoint_Description);
            AddEditor(2, CreateComboBox("ListBindingPoint", "BindingPoint"));

            AddLabel(3, PatternGenerator.Properties.Resources.AnchorPlace_Forced, PatternGenerator.Properties.Resources.AnchorPlace_Forced_Description);
            AddEditor(3, CreateCheckBox("Forced"));

            AddLabel(4, PatternGenerator.Properties.Resources.AnchorPlace_Necessarily, PatternGenerator.Properties.Resources.AnchorPlace_Necessarily_Description);
            AddEditor(4, CreateCheckBox("Necessarily"));

            AddLabel(5, PatternGenerator.Properties.Resources.AnchorPlace_OffsetX, PatternGenerator.Properties.Resources.AnchorPlace_OffsetX_Description);
            AddEditor(5, CreateTextBox("OffsetX"));

            AddLabel(6, PatternGenerator.Properties.Resources.AnchorPlace_OffsetY, PatternGenerator.Properties.Resources.AnchorPlace_OffsetY_Description);
            AddEditor(6, CreateTextBox("OffsetY"));

            // Wrapping the table in a ScrollViewer is what lets the MaxHeight of 900 take effect
            // without clipping rows.
            expander.Content = new ScrollViewer { Content = attributesGrid };

            // The expander stays reachable only through the returned border's Child, or by its
            // name areaPlaceExpander.
            return border;
        }
    }
}
