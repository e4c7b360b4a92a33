/*
 * Hosts an editor window for one selector property of the block selected in the current diagram
 * tab, shown as rows in a DataGrid. A Selector value becomes a DataTable through the Value change
 * handler, and the Table setter adds a grid column for each new table column. Toolbar handlers
 * edit the table, then reassign a copy of it so the setter runs again. On close, the Value is
 * written back into ThisProperties only when IsDialogResult is set, followed by an undo push. A
 * named-pipe client sends the table to an external capture process and accepts a replacement
 * selector from it.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Media;
using Avalonia.Styling;
using Avalonia.Threading;
using DiagramDesigner;
using DiagramDesigner.Functionality;
using DiagramDesigner.Server;
using Languages.Properties;
using LightInject;
using PropertyModels.ComponentModel;
using ToolboxDesigner.Core;
using AvaloniaEdit;
using Selector = ToolboxDesigner.Core.Selector;

namespace ToolboxDesigner.Windows
{
    // PowerShell SDK brings a global namespace "Extensions"; this names the Designer's class
    using Extensions = DiagramDesigner.Extensions;

    public partial class OldSelectorWindow : Window, IControlClosedWindow
    {
        #region Properties

        /// <summary>
        /// Getting the status Closed in a Boolean. Setting via the property.
        /// </summary>
        public bool IsClosed { get; set; }


        /// <summary>
        /// Set by Ok_Click and DeleteAll_Click before closing; OnClosed writes Value back to
        /// ThisProperties only when this is true, so closing any other way discards the edits.
        /// </summary>
        public bool IsDialogResult = false;

        /// <summary>
        /// Screen position computed in the constructor; OnOpened applies it.
        /// </summary>
        Avalonia.PixelPoint newPosition;
        /// <summary>
        /// Pipe client used for capture; null until ConnectPipeServer runs and reset to null by
        /// StopPipeClient.
        /// </summary>
        NamedPipeWrapper.NamedPipeClient<string> InstancePipeClient;
        /// <summary>
        /// Subscription returned by AddClassHandler in the constructor and disposed in OnClosed.
        /// </summary>
        IDisposable valueChangedHandler;
        /// <summary>
        /// InternalName of the selected block's ToolboxItemSettings; null if that content is not
        /// ToolboxItemSettings or the constructor lookup failed. The row handlers test it for
        /// "internet" and "CV".
        /// </summary>
        string internalName;
        string internalType;
        /// <summary>
        /// Block whose selector is being edited, captured once in the constructor from the current
        /// tab.
        /// </summary>
        DiagramDesigner.Functionality.DesignerItem selectedBlock;

        /// <summary>
        /// Property bag that owns the edited value; it must be assigned before the window loads,
        /// because the Loaded handler subscribes to its PropertyChanged without a null check.
        /// </summary>
        public DynamicProperties<string, object> ThisProperties { get; internal set; }
        /// <summary>
        /// Key in ThisProperties under which the Selector is read on change and written back on a
        /// confirmed close.
        /// </summary>
        public string ThisPropertyName { get; internal set; }

        #region Property - ThumbImageID

        /// <summary>
        /// Only assigned in the constructor, from the selected block's ID; it stays null if that
        /// lookup throws.
        /// </summary>
        public string ID { get; }

        /// <summary>
        /// UpdateDataSync sets this to Guid.Empty and then back to the block's value, so a change
        /// notification fires even when the Guid is the same.
        /// </summary>
        public Guid ThumbImageID
        {
            get => GetValue(ThumbImageIDProperty);
            set => SetValue(ThumbImageIDProperty, value);
        }

        #endregion

        #region Property - Value

        /// <summary>
        /// Assigning a Selector runs ValueChanged, which rebuilds Table from it; Ok_Click assigns
        /// it from Table just before closing.
        /// </summary>
        public Selector Value
        {
            get => GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        #endregion

        #region Property - Table

        /// <summary>
        /// The setter only adds grid columns and never removes them, so columns shown for an
        /// earlier table stay in the grid. Handlers that change the DataTable in place reassign
        /// Table = Table.Copy() so this code runs again.
        /// </summary>
        public DataTable Table
        {
            get => GetValue(TableProperty);
            set
            {
                // Stored first, so the property already holds the new table while the grid columns
                // are being added.
                SetValue(TableProperty, value);

                if (value != null)
                {
                    try
                    {
                        // check for new column
                        for (int i = 0; i < value.Columns.Count; i++)
                        {
                            // A grid column matches a table column when its header text equals the
                            // column name exactly, case included.
                            bool isColumnExist = false;
                            foreach (var item in SelectorDataGrid.Columns)
                            {
                                if ($"{item.Header}" == value.Columns[i].ColumnName)
                                {
                                    isColumnExist = true;
                                }
                            }

                            if (isColumnExist == false)
                            {
                                // Column 0 holds the element type and is read-only in the grid.
                                // Each cell binds to the whole DataRow and passes the column name
                                // as the converter parameter, so a single CellConverter class
                                // serves every column.
                                SelectorDataGrid.Columns.Add(new DataGridTextColumn
                                {
                                    FontSize = 12,
                                    IsReadOnly = i == 0,
                                    Header = value.Columns[i].ColumnName,
                                    Binding = new Binding("Row")
                                    {
                                        Converter = new CellConverter(this),
                                        ConverterParameter = value.Columns[i].ColumnName ?? "",
                                    },
                                });
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        #endregion

        #region Property - SelectorVerifyResult

        /// <summary>
        /// true paints the Verify control green and false paints it red; null keeps whatever colour
        /// it already has.
        /// </summary>
        public bool? SelectorVerifyResult
        {
            get => GetValue(SelectorVerifyResultProperty);
            set
            {
                SetValue(SelectorVerifyResultProperty, value);
                if (value == true)
                {
                    Verify.Foreground = Brushes.Green;
                }
                if (value == false)
                {
                    Verify.Foreground = Brushes.Red;
                }
            }
        }

        #endregion

        #region Property - InsertWildcardEnabled

        public bool? InsertWildcardEnabled
        {
            get => GetValue(InsertWildcardEnabledProperty);
            set => SetValue(InsertWildcardEnabledProperty, value);
        }

        #endregion

        #region Property - InsertVariableEnabled

        public bool? InsertVariableEnabled
        {
            get => GetValue(InsertVariableEnabledProperty);
            set => SetValue(InsertVariableEnabledProperty, value);
        }

        #endregion

        #region Property - DeleteRowEnabled

        public bool? DeleteRowEnabled
        {
            get => GetValue(DeleteRowEnabledProperty);
            set => SetValue(DeleteRowEnabledProperty, value);
        }

        #endregion





        /// <summary>
        /// Base64-encoded selector texts that SetSelector decodes and loads; the desktop or
        /// internet one is picked by CreateDefaultSelector, the variable one by
        /// SetVariableType_Click, the cursor one by SetCursorType_Click.
        /// </summary>
        string DefaultSelectorDesktop = "PFNlbGVjdG9yPjxQcm9jZXNzIE5hbWU9Ik15IEFwcGxpY2F0aW9uIiAvPjxVSUVsZW1lbnQgTmFtZT0iTXkgbmFtZSIgQ2xhc3NOYW1lPSJNeSBjbGFzcyIgQ29udHJvbFR5cGU9Ik15IGNvbnRyb2wiIC8+PC9TZWxlY3Rvcj4=";
        string DefaultSelectorInternet = "PFNlbGVjdG9yPjxQcm9jZXNzIE5hbWU9ImNocm9tZSIgLz48Q1NTRWxlbWVudCBDU1M9Ik15IENTUyIgLz48L1NlbGVjdG9yPg==";
        string DefaultSelectorVariable = "PFNlbGVjdG9yPjxWYXJpYWJsZSBWYWx1ZT0iSW5zZXJ0IHRoZSB2YXJpYWJsZSBoZXJlIiAvPjwvU2VsZWN0b3I+";
        string DefaultSelectorCursor = "PFNlbGVjdG9yPjxDdXJzb3IgLz48L1NlbGVjdG9yPg==";
        #endregion

        #region Constructors

        public OldSelectorWindow()
        {
            InitializeComponent();

            // The designer previewer gets only the initialised controls, without the App state
            // read below.
            if (Avalonia.Controls.Design.IsDesignMode)
            {
                return;
            }

            DataContext = this;

            this.Loaded += OldSelectorWindow_Loaded;
            this.Closing += OldSelectorWindow_Closing;

            // AddClassHandler registers a class-level handler, which runs for every
            // OldSelectorWindow instance; each window disposes its own when it closes.
            valueChangedHandler = ValueProperty.Changed.AddClassHandler<OldSelectorWindow>(ValueChanged);


            Width = 1180;
            Height = 600;

            // Centres the window over the main window. Example: main window at Left 100 and Width
            // 1920 gives X = 100 + (960 - 590) = 470; at Top 0 and Height 1080, Y = 0 + (540 -
            // 300) = 240.
            App.SelectorWindow = this;
            var mainWindowRect = App.GetMainWindowRect();
            var newposition = MyPoint.Empty;
            newposition.X = (int)(mainWindowRect.Left + (mainWindowRect.Width / 2d - Width / 2d));
            newposition.Y = (int)(mainWindowRect.Top + (mainWindowRect.Height / 2d - Height / 2d));
            newPosition = new Avalonia.PixelPoint((int)newposition.X, (int)newposition.Y);

            SelectorDataGrid.HorizontalScrollBarVisibility = Avalonia.Controls.Primitives.ScrollBarVisibility.Disabled;

            // Any failure reading the selected block leaves ID, internalName and ThumbImageID
            // unset without stopping the window from opening.
            try
            {
                selectedBlock = App.MainModel.CurrentTabItem.Content.SelectedBlock;
                this.ID = selectedBlock.ID.ToString();
                internalName = (selectedBlock?.Content as ToolboxItemSettings)?.InternalName;
                this.ThumbImageID = selectedBlock.ThumbImageID;

                AddVariables();
            }
            catch
            {
            }

        }
        protected override void OnOpened(EventArgs e)
        {
            if (Avalonia.Controls.Design.IsDesignMode)
            {
                return;
            }
            // Applied here rather than in the constructor, so the position set is the one computed
            // earlier, before the base class runs its opened logic.
            base.Position = newPosition;
            base.OnOpened(e);
        }

        private void OldSelectorWindow_Closing(object sender, WindowClosingEventArgs e)
        {
        }

        private void OldSelectorWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // A block whose InternalName contains "CV" switches the saved capture mode to the CV
            // mode and saves it straight away. The empty-mode fallback below is only shown and is
            // not saved.
            if (selectedBlock.ToolboxItemSettings.InternalName.Contains("CV"))
            {
                DiagramDesigner.Infrastructure.Settings.Instance.LastCaptureMode = Languages.Properties.Resources.CaptureCV;
                DiagramDesigner.Infrastructure.Settings.Instance.Save();
            }

            // From here on, any property change on the bag, not only ThisPropertyName, reloads
            // Value from the bag.
            this.ThisProperties.PropertyChanged += ThisProperties_PropertyChanged;

            if (DiagramDesigner.Extensions.IsEmpty(DiagramDesigner.Infrastructure.Settings.Instance.LastCaptureMode))
            {
                DiagramDesigner.Infrastructure.Settings.Instance.LastCaptureMode = Languages.Properties.Resources.CaptureDefault;
            }
            CaptureText.Text = DiagramDesigner.Infrastructure.Settings.Instance.LastCaptureMode;
        }

        private void ThisProperties_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            try
            {
                // A missing key or a value that is not a Selector throws, and the catch leaves
                // Value as it was.
                this.Value = (Selector)this.ThisProperties[ThisPropertyName];
            }
            catch
            {
            }
        }

        #endregion



        #region ValueChanged

        /// <summary>
        /// Runs for Value changes on any window of this class; d is the window whose Value changed.
        /// Only a non-null Selector is handled, so setting Value to null leaves Table untouched.
        /// </summary>
        private void ValueChanged(OldSelectorWindow d, AvaloniaPropertyChangedEventArgs e)
        {
            if (e.NewValue is Selector newValue)
            {
                if (d is not OldSelectorWindow sender)
                {
                    return;
                }

                // Replacing Table adds any new grid columns through its setter; UpdateData then
                // refreshes the thumbnail.
                sender.Table = newValue.ToDataTable();
                sender.UpdateData();
            }
        }

        #endregion

        /// <summary>
        /// The steps run in this order: stop the pipe, unsubscribe from the bag, and write back
        /// only when confirmed, then mark the tab for undo and refresh the selected item. An
        /// exception here skips the rest of the try block, but the handler disposal and base close
        /// still run.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            try
            {
                StopPipeClient();
                ThisProperties.PropertyChanged -= ThisProperties_PropertyChanged;
                if (IsDialogResult)
                {
                    // This is the only point where edits reach the property bag; Cancel and the
                    // window's own close button skip it.
                    ThisProperties[ThisPropertyName] = Value;

                    var tab = App.DesignersTabControl.SelectedContent as DiagramDesigner.Models.TabItem;
                    tab.Content.PushToUndoList();
                    tab.Content.UpdateSelectedDesignerItem();
                }
            }
            catch
            {
            }

            // Disposing the class handler stops further Value changes from rebuilding Table once
            // the window is closed.
            valueChangedHandler?.Dispose();
            App.ThisMainWindow?.Activate();

            base.OnClosed(e);
            this.IsClosed = true;
        }

        private void UpdateData()
        {
            try
            {
                // Queued on the UI thread, so a Value change can be handled from any thread.
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    UpdateDataSync();
                });
            }
            catch
            {
            }
        }

        private void UpdateDataSync()
        {
            try
            {
                this.ThumbImageID = Guid.Empty;
                this.ThumbImageID = selectedBlock.ThumbImageID;
            }
            catch
            {
            }
        }


        #region Commands

        #region DeleteAll

        /// <summary>
        /// Adds a row modelled on the selected row, or on the last row when nothing is selected. An
        /// empty table instead loads a default selector, and a "Cursor" row adds a default element
        /// row.
        /// </summary>
        private void butAddRowDefault_Click(object sender, RoutedEventArgs e)
        {
            if (Table.Rows.Count == 0)
            {
                CreateDefaultSelector();
                return;
            }

            int index = SelectorDataGrid.SelectedIndex;
            DataRow itemRow = null;
            if (index >= 0)
            {
                itemRow = Table.Rows[index];
            }
            else
            {
                // With no selection the last row is the template and the new row is appended,
                // rather than inserted after the selection.
                itemRow = Table.Rows[Table.Rows.Count - 1];
            }

            var typeElement = $"{itemRow[0]}";
            if (typeElement == "Cursor")
            {
                AddDefaultRow();
                return;
            }
            // Types other than UIElement and CSSElement only get a new row for blocks whose
            // internalName ends with "CV"; for any other block the click does nothing.
            if (typeElement != "UIElement" && typeElement != "CSSElement")
            {
                if (internalName.EndsWith("CV"))
                {
                    AddDefaultRow();
                    return;
                }
                else
                {
                    return;
                }
            }
            AddCustomColumns(typeElement);

            DataRow newRow = Table.NewRow();
            // The new row keeps the template's type in column 0 and starts every other cell as an
            // empty string. Example: selected index 1 inserts the new row at index 2.
            newRow[0] = itemRow[0];
            for (int i = 1; i < newRow.ItemArray.Length; i++)
            {
                newRow[i] = "";
            }
            if (index >= 0)
            {
                Table.Rows.InsertAt(newRow, index + 1);
            }
            else
            {
                Table.Rows.Add(newRow);
            }
            Table = Table.Copy();
        }
        /// <summary>
        /// Chooses the internet default when internalName contains "internet" in any case,
        /// otherwise the desktop one. It then adds ParentIndent and Descendant columns according to
        /// the type of the last row loaded.
        /// </summary>
        private void CreateDefaultSelector()
        {
            try
            {
                if (internalName.ToLower().ToLower().Contains("internet"))
                {
                    SetSelector(DefaultSelectorInternet);
                }
                else
                {
                    SetSelector(DefaultSelectorDesktop);
                }

                DataRow lastRow = Table.Rows[Table.Rows.Count - 1];
                var typeElement = $"{lastRow[0]}";
                AddCustomColumns(typeElement);
            }
            catch
            {
            }
        }
        private void SetSelector(string value64)
        {
            try
            {
                // value64 is Base64 text of a selector; FromBase64 decodes it before parsing, and
                // a decode or parse failure leaves Table unchanged.
                var newSel = new Selector(value64.FromBase64());
                Table = newSel.ToDataTable();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Appends one element row of the block's kind. Internet blocks get CSSElement with Name,
        /// CSS, Index and Text columns; all others get UIElement with Name, ClassName, ControlType,
        /// Index and Text. Only the columns missing from the table are added.
        /// </summary>
        private void AddDefaultRow()
        {
            try
            {
                string typeElement = "";
                if (internalName.ToLower().Contains("internet"))
                {
                    typeElement = "CSSElement";
                    if (!Table.Columns.Contains("Name"))
                    {
                        DataColumn dataColumn = new DataColumn("Name", typeof(string));
                        dataColumn.DefaultValue = "";
                        Table.Columns.Add(dataColumn);
                    }
                    if (!Table.Columns.Contains("CSS"))
                    {
                        DataColumn dataColumn = new DataColumn("CSS", typeof(string));
                        dataColumn.DefaultValue = "";
                        Table.Columns.Add(dataColumn);
                    }
                    if (!Table.Columns.Contains("Index"))
                    {
                        DataColumn dataColumn = new DataColumn("Index", typeof(string));
                        dataColumn.DefaultValue = "";
                        Table.Columns.Add(dataColumn);
                    }
                    if (!Table.Columns.Contains("Text"))
                    {
                        DataColumn dataColumn = new DataColumn("Text", typeof(string));
                        dataColumn.DefaultValue = "";
                        Table.Columns.Add(dataColumn);
                    }
                }
                else
                {
                    typeElement = "UIElement";
                    if (!Table.Columns.Contains("Name"))
                    {
                        DataColumn dataColumn = new DataColumn("Name", typeof(string));
                        dataColumn.DefaultValue = "";
                        Table.Columns.Add(dataColumn);
                    }
                    if (!Table.Columns.Contains("ClassName"))
                    {
                        DataColumn dataColumn = new DataColumn("ClassName", typeof(string));
                        dataColumn.DefaultValue = "";
                        Table.Columns.Add(dataColumn);
                    }
                    if (!Table.Columns.Contains("ControlType"))
                    {
                        DataColumn dataColumn = new DataColumn("ControlType", typeof(string));
                        dataColumn.DefaultValue = "";
                        Table.Columns.Add(dataColumn);
                    }
                    if (!Table.Columns.Contains("Index"))
                    {
                        DataColumn dataColumn = new DataColumn("Index", typeof(string));
                        dataColumn.DefaultValue = "";
                        Table.Columns.Add(dataColumn);
                    }
                    if (!Table.Columns.Contains("Text"))
                    {
                        DataColumn dataColumn = new DataColumn("Text", typeof(string));
                        dataColumn.DefaultValue = "";
                        Table.Columns.Add(dataColumn);
                    }
                }
                AddCustomColumns(typeElement);
                DataRow newRow = Table.NewRow();
                newRow[0] = typeElement;
                for (int i = 1; i < newRow.ItemArray.Length; i++)
                {
                    newRow[i] = "";
                }
                Table.Rows.Add(newRow);
                Table = Table.Copy();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Adds ParentIndent for CSSElement, and ParentIndent plus Descendant for UIElement. Table
        /// is reassigned only when a column was actually added, which avoids an extra copy.
        /// </summary>
        private void AddCustomColumns(string typeElement)
        {
            try
            {
                bool isChanged = false;
                if (typeElement == "CSSElement")
                {
                    if (!Table.Columns.Contains("ParentIndent"))
                    {
                        DataColumn dataColumn = new DataColumn("ParentIndent", typeof(string));
                        dataColumn.DefaultValue = "";
                        Table.Columns.Add(dataColumn);
                        isChanged = true;
                    }
                }
                if (typeElement == "UIElement")
                {
                    if (!Table.Columns.Contains("ParentIndent"))
                    {
                        DataColumn dataColumn = new DataColumn("ParentIndent", typeof(string));
                        dataColumn.DefaultValue = "";
                        Table.Columns.Add(dataColumn);
                        isChanged = true;
                    }
                    if (!Table.Columns.Contains("Descendant"))
                    {
                        DataColumn dataColumn = new DataColumn("Descendant", typeof(string));
                        dataColumn.DefaultValue = "";
                        Table.Columns.Add(dataColumn);
                        isChanged = true;
                    }
                }
                if (isChanged == true)
                {
                    Table = Table.Copy();
                }
            }
            catch
            {
            }
        }
        private void butDeleteRow_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Acts only on a DataRowView selection; the copy then rebuilds Table from the
                // table after the deletion.
                var selItem = SelectorDataGrid.SelectedItem as DataRowView;
                if (selItem == null)
                {
                    return;
                }
                selItem.Delete();
                Table = Table.Copy();
            }
            catch
            {
            }
        }


        private async void butPasteClipboard_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The clipboard text is parsed directly as a selector, with no Base64 step. An
                // empty clipboard or unparsable text is caught and leaves Table as it was.
                var newValue = new Selector(await this.Clipboard.GetTextAsync());
                Table = newValue.ToDataTable();
            }
            catch
            {
            }
        }

        #region butWildcard

        private void butInsertWildcardOneSymbol_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                butInsertWildcard.Flyout.Hide();
                if (SelectorDataGrid.SelectedIndex < 0)
                {
                    return;
                }
                // The value is appended to the cell under the grid's current column in the
                // selected row. The column name is read from the grid column header.
                var selCell = GetCurrentCell();
                if (selCell == null)
                {
                    return;
                }
                var colIndex = selCell.GetColumnIndex();
                var colName = $"{SelectorDataGrid.Columns[colIndex].Header}";

                var selItem = SelectorDataGrid.SelectedItem as DataRowView;
                if (selItem == null)
                {
                    return;
                }

                string strText = $"{selItem.Row[colName]}";
                // "?" is appended to the end of the existing cell text; nothing is replaced or
                // inserted at a cursor position.
                strText += "?";

                selItem.Row[colName] = strText;

                Table = Table.Copy();
            }
            catch
            {
            }
        }

        private void butInsertWildcardSeveralSymbol_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                butInsertWildcard.Flyout.Hide();
                if (SelectorDataGrid.SelectedIndex < 0)
                {
                    return;
                }
                var selCell = GetCurrentCell();
                if (selCell == null)
                {
                    return;
                }
                var colIndex = selCell.GetColumnIndex();
                var colName = $"{SelectorDataGrid.Columns[colIndex].Header}";

                var selItem = SelectorDataGrid.SelectedItem as DataRowView;
                if (selItem == null)
                {
                    return;
                }

                string strText = $"{selItem.Row[colName]}";
                // Same path as the one-symbol wildcard, but appends "*".
                strText += "*";

                selItem.Row[colName] = strText;

                Table = Table.Copy();
            }
            catch
            {
            }
        }

        #endregion

        #region btnInsertVariable

        /// <summary>
        /// Appends the clicked flyout button's Content text to the current cell, in the same way as
        /// the wildcard buttons.
        /// </summary>
        private void btnInsertVariableItem(object sender, RoutedEventArgs e)
        {
            butInsertVariable.Flyout.Hide();
            var btn = sender as Button;
            if (btn == null)
            {
                return;
            }

            if (SelectorDataGrid.SelectedIndex < 0)
            {
                return;
            }
            var selItem = SelectorDataGrid.SelectedItem as DataRowView;
            if (selItem == null)
            {
                return;
            }

            var selCell = GetCurrentCell();
            if (selCell == null)
            {
                return;
            }
            var colIndex = selCell.GetColumnIndex();
            var colName = $"{SelectorDataGrid.Columns[colIndex].Header}";

            string strNewText = $"{btn.Content}";
            string strText = $"{selItem.Row[colName]}";
            strText += strNewText;

            selItem.Row[colName] = strText;

            Table = Table.Copy();
        }

        #endregion




        private void butInsertWildcardXPath_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                butInsertWildcard.Flyout.Hide();
                if (SelectorDataGrid.SelectedIndex < 0)
                {
                    return;
                }
                var selCell = GetCurrentCell();
                if (selCell == null)
                {
                    return;
                }
                var colIndex = selCell.GetColumnIndex();
                var colName = $"{SelectorDataGrid.Columns[colIndex].Header}";

                var selItem = SelectorDataGrid.SelectedItem as DataRowView;
                if (selItem == null)
                {
                    return;
                }

                // The XPath toggle applies only to a column named "css", in any letter case. In
                // any other column it does nothing.
                if (colName.ToLower() != "css")
                {
                    return;
                }

                string strText = $"{selItem.Row[colName]}";
                // Toggles the prefix: "div.a" becomes "xpath:div.a", and a second click restores
                // "div.a".
                if (strText.StartsWith("xpath:"))
                {
                    strText = strText.Substring("xpath:".Length);
                }
                else
                {
                    strText = "xpath:" + strText;
                }

                selItem.Row[colName] = strText;

                Table = Table.Copy();
            }
            catch
            {
            }
        }

        private void butInsertWildcardRegex_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                butInsertWildcard.Flyout.Hide();
                if (SelectorDataGrid.SelectedIndex < 0)
                {
                    return;
                }
                var selCell = GetCurrentCell();
                if (selCell == null)
                {
                    return;
                }
                var colIndex = selCell.GetColumnIndex();
                var colName = $"{SelectorDataGrid.Columns[colIndex].Header}";

                var selItem = SelectorDataGrid.SelectedItem as DataRowView;
                if (selItem == null)
                {
                    return;
                }

                string strText = $"{selItem.Row[colName]}";
                // Toggles a "regex:" prefix in the same way as the XPath one, but in any column.
                if (strText.StartsWith("regex:"))
                {
                    strText = strText.Substring("regex:".Length);
                }
                else
                {
                    strText = "regex:" + strText;
                }

                selItem.Row[colName] = strText;

                Table = Table.Copy();
            }
            catch
            {
            }
        }

        private void butInsertBind_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                butInsertWildcard.Flyout.Hide();
                if (SelectorDataGrid.SelectedIndex < 0)
                {
                    return;
                }
                var selCell = GetCurrentCell();
                if (selCell == null)
                {
                    return;
                }
                var colIndex = selCell.GetColumnIndex();
                var colName = $"{SelectorDataGrid.Columns[colIndex].Header}";

                var selItem = SelectorDataGrid.SelectedItem as DataRowView;
                if (selItem == null)
                {
                    return;
                }

                // The bind toggle applies only to the "ParentIndent" column, and the name must
                // match exactly, case included.
                if (colName != "ParentIndent")
                {
                    return;
                }

                string strText = $"{selItem.Row[colName]}";
                if (strText.StartsWith("bind:"))
                {
                    strText = strText.Substring("bind:".Length);
                }
                else
                {
                    strText = "bind:" + strText;
                }

                selItem.Row[colName] = strText;

                Table = Table.Copy();
            }
            catch
            {
            }
        }


        private void butOpenValvaRio_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The message is "GoSelector|||" followed by the Base64 form of the selector text
                // built from the current table.
                string selectorValue = Extensions.ToSelector(Table).ToString().ToBase64();

                string sendMessage = "GoSelector|||" + selectorValue;

                // With no client, or a disconnected one, the external process is started and the
                // connection is awaited before sending. If it is still not connected afterwards,
                // the message is dropped.
                if (this.InstancePipeClient == null || this.InstancePipeClient.IsConnected == false)
                {
                    App.MainModel.OnStartValvaRio();
                    ConnectPipeServer(true);
                }
                if (this.InstancePipeClient != null
                    && this.InstancePipeClient.IsConnected == true)
                {
                    this.InstancePipeClient.PushMessage(sendMessage);
                }
            }
            catch {
            }
        }

        private void ConnectPipeServer(bool isWait = false)
        {
            try
            {
                // Pipe name is a fixed prefix plus the current user's SID; "." as server name
                // means the local machine.
                var pipeServerName = "ValvaRio" + App.UserSID.ToString();
                // A new client is created on every reconnect attempt. The previous client is
                // stopped and its handler subscription removed first.
                StopPipeClient();
                InstancePipeClient = new NamedPipeWrapper.NamedPipeClient<string>(pipeServerName, ".");
                InstancePipeClient.ServerMessage += InstancePipeClient_ServerMessage;
                InstancePipeClient.AutoReconnect = true;
                InstancePipeClient.Start();
                if (isWait == true)
                {
                    // Blocks the UI thread for up to the 5000 timeout while waiting for the
                    // server.
                    InstancePipeClient.WaitForConnection(5000);
                }
            }
            catch {
            }
        }

        private void StopPipeClient()
        {
            if (InstancePipeClient == null)
            {
                return;
            }
            // Unsubscribes before stopping, so no server message reaches a client that is being
            // discarded.
            InstancePipeClient.ServerMessage -= InstancePipeClient_ServerMessage;
            InstancePipeClient.Stop();
            InstancePipeClient = null;
        }

        private void InstancePipeClient_ServerMessage(NamedPipeWrapper.NamedPipeConnection<string, string> connection, string message)
        {
            try
            {
                // Expects "command|||payload"; "SetSelector|||abc" splits into ["SetSelector",
                // "abc"], and anything with fewer than two non-empty parts is ignored.
                var messages = message.Split(new string[] { "|||" }, StringSplitOptions.RemoveEmptyEntries);
                if (messages.Length < 2)
                {
                    return;
                }
                if (messages[0] == "SetSelector")
                {
                    // Called on the pipe's thread, so SetSelector is marshalled onto the UI thread
                    // because it replaces Table and adds grid columns.
                    Dispatcher.UIThread.Invoke(() =>
                    {
                        SetSelector(messages[1]);
                    });
                }
            }
            catch {
            }
        }

        private void CaptureBreak_Click(object sender, RoutedEventArgs e)
        {
            // Stops the selector TCP server, ends the robot process and brings the application
            // back to the foreground.
            TcpServerSelector.Instance.Stop();
            App.FullKillRobot();
            App.ToForeground();
        }

        #endregion

        #endregion

        private void SelectorDataGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // Owner is assigned once the grid has loaded, which ties this window to the main
            // window.
            Owner = App.ThisMainWindow;
        }

        private void DeleteAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Confirms an empty Selector, so OnClosed writes an empty selector back into the
                // property bag.
                this.Value = new Selector();
                this.IsDialogResult = true;
                this.Close();
            }
            catch
            {
            }
        }

        private void SetVariableType_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SetSelector(DefaultSelectorVariable);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Replaces the table with the cursor default. When the selected index is above 0, the old
        /// rows from that index on are appended below the cursor row. Example: selecting index 2 of
        /// a four-row table keeps old rows 2 and 3. Index 0 or no selection keeps only the cursor
        /// row.
        /// </summary>
        private void SetCursorType_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int index = SelectorDataGrid.SelectedIndex;
                // Snapshot taken before SetSelector replaces Table, because the old rows are
                // copied from it afterwards.
                DataTable olddt = Table.Copy();
                SetSelector(DefaultSelectorCursor);
                App.DoEvents(10);
                if (index > 0)
                {
                    foreach (System.Data.DataColumn column in olddt.Columns)
                    {
                        // Old columns missing from the cursor table are added as string columns
                        // with an empty default, so the copied rows keep their cells.
                        if (!Table.Columns.Contains(column.ColumnName))
                        {
                            DataColumn dataColumn = new DataColumn(column.ColumnName, typeof(string));
                            dataColumn.DefaultValue = "";
                            Table.Columns.Add(dataColumn);
                        }
                    }

                    for (int i = index; i < olddt.Rows.Count; i++)
                    {
                        var newRow = Table.NewRow();
                        foreach (DataColumn column in olddt.Columns)
                        {
                            // A cell that cannot be copied is skipped, and the rest of the row is
                            // still added.
                            try
                            {
                                newRow[column.ColumnName] = olddt.Rows[i][column.ColumnName];
                            }
                            catch
                            {
                            }
                        }
                        Table.Rows.Add(newRow);
                    }
                    Table = Table.Copy();
                }
            }
            catch
            {
            }
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            this.IsDialogResult = true;
            // Value is built from the table before Close, because OnClosed writes Value into the
            // property bag.
            this.Value = Table.ToSelector();
            this.Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes without setting IsDialogResult, so OnClosed discards the edits.
            this.Close();
        }



        private void SelectorDataGrid_SelectionChanged(object? sender, SelectionChangedEventArgs e)
        {
        }
    }
}
