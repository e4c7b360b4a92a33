using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input.Platform;
using Avalonia.Threading;
using DiagramDesigner.Models;
using ToolboxDesigner.Core;

namespace DiagramDesigner.Functionality
{
    public partial class DesignerCanvas
    {
        #region copy, cut, paste, delete

        /// <summary>
        /// The selected blocks and the connections between them, as diagram XML.
        /// </summary>
        public XElement CopyTemplate()
        {
            var items = SelectionService.CurrentSelection.OfType<DesignerItem>().ToList();
            var connections = Children.OfType<Connection>()
                .Where(c => items.Contains(c.Source?.ParentDesignerItem) && items.Contains(c.Sink?.ParentDesignerItem));
            return new XElement("Root",
                new XElement("DesignerItems", items.Select(SerializeItem)),
                new XElement("Connections", connections.Select(SerializeConnection)));
        }

        public async void CopyCurrentSelection()
        {
            try
            {
                if (!SelectionService.CurrentSelection.OfType<DesignerItem>().Any()) return;
                await Clipboard.SetTextAsync(CopyTemplate().ToString());
            }
            catch { }
        }

        public async void CopyIDCurrentSelection()
        {
            try
            {
                var item = SelectedItem;
                if (item != null) await Clipboard.SetTextAsync(item.ID.ToString());
            }
            catch { }
        }

        public void Cut()
        {
            CopyCurrentSelection();
            DeleteCurrentSelection();
        }

        public void Paste() => OnPasteCommand();

        /// <summary>
        /// Pastes the diagram XML on the clipboard at the pointer (or beside the copied blocks).
        /// </summary>
        public async void OnPasteCommand()
        {
            try
            {
                var text = await Clipboard.Get().TryGetTextAsync();
                if (string.IsNullOrWhiteSpace(text)) return;
                var root = XElement.Parse(text);
                if (root.Name.LocalName != "Root") return;
                var point = App.MainModel?.DesignerPointerPoint;
                await PasteTemplate(root, point ?? new Point());
            }
            catch { }
        }

        /// <summary>
        /// Adds the blocks of a diagram XML with new IDs, their top left corner at the point (or
        /// 20 px beside where they were when the point is empty), and selects them.
        /// </summary>
        public async Task PasteTemplate(XElement root, Point position)
        {
            if (root == null) return;
            var items = root.Element("DesignerItems")?.Elements("DesignerItem").ToList() ?? new List<XElement>();
            if (items.Count == 0) return;
            double minLeft = items.Min(e => ReadNum(e, "Left"));
            double minTop = items.Min(e => ReadNum(e, "Top"));
            var offset = position == default
                ? new Vector(20, 20)
                : new Vector(position.X - minLeft, position.Y - minTop);

            ParentModel?.UndoList.DisablePush();
            var added = AddFromXElement(root, true, offset, out _);
            SelectionService.ClearSelection();
            foreach (var item in added) SelectionService.AddToSelection(item);
            UpdateLayout();
            await Task.Yield();
            CreateConnection();
            ParentModel?.UndoList.EnablePush();
            ParentModel?.PushToUndoList();
        }

        /// <summary>
        /// Removes a block with its connections.
        /// </summary>
        public void RemoveItem(DesignerItem item, bool pushUndo = true)
        {
            foreach (var connection in GetAllConnections(item))
            {
                Children.Remove(connection);
                connection.Dispose();
            }
            SelectionService.RemoveFromSelection(item);
            Children.Remove(item);
            if (pushUndo) ParentModel?.PushToUndoList();
        }

        /// <summary>
        /// Removes the selected connections and blocks (blocks marked NoDelete stay).
        /// </summary>
        public void DeleteCurrentSelection()
        {
            var selection = SelectionService.CurrentSelection.ToList();
            if (selection.Count == 0) return;
            foreach (var connection in selection.OfType<Connection>())
            {
                Children.Remove(connection);
                connection.Dispose();
            }
            foreach (var item in selection.OfType<DesignerItem>())
            {
                if (item.NoDelete) continue;
                RemoveItem(item, false);
            }
            SelectionService.ClearSelection();
            foreach (var point in Children.OfType<DesignerItem>().Where(d => d.IsPointConnector))
                point.UpdatePointConnector();
            ParentModel?.PushToUndoList();
        }

        public void OnSelectAllCommand() => SelectionService.SelectAll();

        #endregion

        #region z-order

        public void BringToFront(Control control)
        {
            int max = Children.Count == 0 ? 0 : Children.Max(c => c.GetZIndex());
            control.SetZIndex(max + 1);
        }

        /// <summary>
        /// Brings the selected blocks and connections above the others.
        /// </summary>
        public void BringToFront_Executed()
        {
            int max = Children.Count == 0 ? 0 : Children.Max(c => c.GetZIndex());
            foreach (var control in SelectionService.CurrentSelection.OfType<Control>().OrderBy(c => c.GetZIndex()))
                control.SetZIndex(++max);
        }

        #endregion

        #region block actions of the context menu

        private IEnumerable<DesignerItem> SelectedBlocks => SelectionService.CurrentSelection.OfType<DesignerItem>().ToList();

        public void SetBreakpoint()
        {
            foreach (var item in SelectedBlocks) item.SetBreakpoint();
            ParentModel?.SetChanged();
        }

        public void EnabledSelection()
        {
            foreach (var item in SelectedBlocks) item.ToggleEnabled();
            ParentModel?.PushToUndoList();
        }

        public void ToggleOutputSelection()
        {
            foreach (var item in SelectedBlocks) item.ToggleOutput();
            ParentModel?.PushToUndoList();
        }

        public void ToggleExpressionOnPause()
        {
            foreach (var item in SelectedBlocks) item.ToggleExpressionOnPause();
            ParentModel?.PushToUndoList();
        }

        public void EditExpressionOnPause() => SelectedItem?.EditExpressionOnPause();

        public void ProcessBlockArgument() => SelectedItem?.EditProcessBlockArgument();

        public void RobotBlockArgument() => SelectedItem?.EditRobotBlockArgument();

        /// <summary>
        /// Opens the description editor beside the selected block.
        /// </summary>
        public void EditDescriptionSelection()
        {
            var item = SelectedItem;
            if (item == null) return;
            var window = App.ThisMainWindow;
            var point = item.TranslatePoint(new Point(item.Bounds.Width, 0), window) ?? new Point();
            var screen = window.PointToScreen(point);
            var editor = new EditDescriptionWindow(screen.X, screen.Y) { ThisItem = item };
            editor.Show(window);
        }

        /// <summary>
        /// Gives the selected blocks the size their toolbox definition has.
        /// </summary>
        public void DefaultSizeSelection()
        {
            foreach (var item in SelectedBlocks)
            {
                var palette = App.MainModel?.Toolbox?.paletteService?.GetItemByInternalName(item.InternalName);
                var settings = palette ?? item.ToolboxItemSettings;
                if (settings == null) continue;
                item.Width = settings.Width;
                item.Height = settings.Height;
            }
            ParentModel?.PushToUndoList();
        }

        /// <summary>
        /// Opens the diagram a process block calls.
        /// </summary>
        public async void ProcessBlockOpen()
        {
            try
            {
                var name = await (SelectedItem?.ToolboxItemSettings?.GetNestedDiagramName(true) ?? Task.FromResult<string>(null));
                if (!string.IsNullOrEmpty(name)) App.MainModel.OpenFromFileName(name);
            }
            catch { }
        }

        /// <summary>
        /// Moves the selected blocks into a new diagram beside this one and puts a process block
        /// calling it in their place.
        /// </summary>
        public async void ConvertToProcess()
        {
            try
            {
                var model = ParentModel;
                var blocks = SelectedBlocks.Where(b => !b.NoDelete).ToList();
                if (model?.FileItem?.ThisPath == null || blocks.Count == 0) return;
                var template = CopyTemplate();
                var folder = model.FileItem.ThisPath.DirectoryName;
                var baseName = Path.GetFileNameWithoutExtension(model.FileItem.ThisPath.Name) + "_process";
                var fileName = Path.Combine(folder, baseName + "." + Globals.Variables.DiagramExtension);
                for (int i = 1; File.Exists(fileName); i++)
                    fileName = Path.Combine(folder, $"{baseName}{i}.{Globals.Variables.DiagramExtension}");
                template.Add(new XElement("Properties"));
                File.WriteAllText(fileName, template.ToString());

                var left = blocks.Min(b => b.GetLeft());
                var top = blocks.Min(b => b.GetTop());
                foreach (var block in blocks) RemoveItem(block, false);
                var settings = App.MainModel.Toolbox.paletteService.CloneItemByInternalName("ProcessContainer");
                if (settings != null)
                {
                    var property = settings.Properties.FirstOrDefault(p => p.Name == "DiagramName");
                    if (property != null) settings.DynamicProperties["DiagramName"] = settings.SetPropertyValue(property, "\"" + Path.GetFileName(fileName) + "\"");
                    AddDropBlock(settings, new Point(left + settings.Width / 2, top + settings.Height / 2));
                }
                App.MainModel.Project?.AddFileItem(model.FileItem.Folder, fileName);
                model.PushToUndoList();
                await Task.CompletedTask;
            }
            catch { }
        }

        public void InvokeCSharpCode() => App.MainModel.OnOpenInvokeCSharpCode(SelectedItem);
        public void InvokeVBCode() => App.MainModel.OnOpenInvokeVBCode(SelectedItem);
        public void InvokePythonCode() => App.MainModel.OnOpenInvokePythonCode(SelectedItem);
        public void InvokeJavaScriptCode() => App.MainModel.OnOpenInvokeJavaScriptCode(SelectedItem);
        public void InvokeShowWindow() => InvokeCode("ShowWindow");

        /// <summary>
        /// Opens the code editor of a code block and stores what it returns in the block's
        /// configuration.
        /// </summary>
        private async void InvokeCode(string language)
        {
            try
            {
                var item = SelectedItem;
                var settings = item?.ToolboxItemSettings;
                var property = settings?.Properties.FirstOrDefault(p => p.Name == "Configuration");
                if (property == null) return;
                var variables = await App.MainModel.GetAllVariables(true);
                var listVars = Newtonsoft.Json.JsonConvert.SerializeObject(variables.Select(v => v.Name).ToList());
                var pathProject = App.MainModel.Project?.ProjectFile?.DirectoryName ?? "";
                var conf = (property.Value ?? "").Trim().Trim('"');
                string result = language switch
                {
                    "CSharp" => await ClassInvokeCode.ShowEditorCSharp(conf, listVars, pathProject),
                    "VB" => await ClassInvokeCode.ShowEditorVB(conf, listVars, pathProject),
                    "Python" => await ClassInvokeCode.ShowEditorPython(conf, listVars, pathProject),
                    "JavaScript" => await ClassInvokeCode.ShowEditorJavaScript(conf, listVars, pathProject),
                    _ => null,
                };
                if (string.IsNullOrEmpty(result)) return;
                settings.DynamicProperties["Configuration"] = settings.SetPropertyValue(property, "\"" + result + "\"");
                ParentModel?.PushToUndoList();
            }
            catch { }
        }

        #endregion

        #region connections

        public Connection[] GetAllConnections(DesignerItem item) =>
            Children.OfType<Connection>().Where(c => c.Source?.ParentDesignerItem == item || c.Sink?.ParentDesignerItem == item).ToArray();

        /// <summary>
        /// The connections between two blocks.
        /// </summary>
        public Connection[] GetConnections(DesignerItem item, DesignerItem other) =>
            GetAllConnections(item).Where(c => c.Source.ParentDesignerItem == other || c.Sink.ParentDesignerItem == other).ToArray();

        /// <summary>
        /// The connections ending on the block (on the named connector when a name is given).
        /// </summary>
        public Connection[] GetInConnections(DesignerItem item, string connectorName) =>
            Children.OfType<Connection>().Where(c => c.Sink?.ParentDesignerItem == item && (string.IsNullOrEmpty(connectorName) || c.Sink.Name == connectorName)).ToArray();

        /// <summary>
        /// The connections starting at the block (at the named connector when a name is given).
        /// </summary>
        public Connection[] GetOutConnections(DesignerItem item, string connectorName) =>
            Children.OfType<Connection>().Where(c => c.Source?.ParentDesignerItem == item && (string.IsNullOrEmpty(connectorName) || c.Source.Name == connectorName)).ToArray();

        /// <summary>
        /// The visible connection nearest the point, and its distance.
        /// </summary>
        public Connection GetNearConnection(Point point, out double lineDistance)
        {
            Connection best = null;
            lineDistance = double.MaxValue;
            foreach (var connection in Children.OfType<Connection>())
            {
                if (!connection.IsVisible || connection.PathGeometry == null) continue;
                var figure = connection.PathGeometry.Figures?.FirstOrDefault();
                if (figure == null) continue;
                var points = new List<Point> { figure.StartPoint };
                foreach (var segment in figure.Segments.OfType<Avalonia.Media.PolyLineSegment>())
                    points.AddRange(segment.Points);
                for (int i = 1; i < points.Count; i++)
                {
                    var d = DistanceToSegment(point, points[i - 1], points[i]);
                    if (d < lineDistance)
                    {
                        lineDistance = d;
                        best = connection;
                    }
                }
            }
            return best;
        }

        private static double DistanceToSegment(Point p, Point a, Point b)
        {
            var dx = b.X - a.X;
            var dy = b.Y - a.Y;
            var length = dx * dx + dy * dy;
            if (length == 0) return Distance(p, a);
            var t = Math.Clamp(((p.X - a.X) * dx + (p.Y - a.Y) * dy) / length, 0, 1);
            return Distance(p, new Point(a.X + t * dx, a.Y + t * dy));
        }

        /// <summary>
        /// Puts a connection point in the middle of the selected connection, splitting it in two.
        /// </summary>
        public void SplitConnection()
        {
            var connection = SelectionService.GetSelectedConnection();
            if (connection == null || ParentModel == null) return;
            var middle = connection.LabelPosition;
            var source = connection.Source;
            var sink = connection.Sink;
            var point = ParentModel.AddConnectorPoint(middle);
            if (point == null) return;
            UpdateLayout();
            var pointIn = point.GetConnectors().FirstOrDefault(c => c.IsInConnection);
            var pointOut = point.GetConnectors().FirstOrDefault(c => c.IsOutConnection);
            if (pointIn == null || pointOut == null) return;
            Children.Remove(connection);
            connection.Dispose();
            Children.Add(new Connection(source, pointIn));
            Children.Add(new Connection(pointOut, sink));
            point.UpdatePointConnector();
            ParentModel.PushToUndoList();
        }

        /// <summary>
        /// Follows the selected connection: shows and selects the block it leads to (or, when
        /// that block is already in view, the block it comes from).
        /// </summary>
        public void TraceConnection_Executed()
        {
            var connection = SelectionService.GetSelectedConnection();
            if (connection == null) return;
            var target = connection.SourceSinkView ? connection.Source.ParentDesignerItem : connection.Sink.ParentDesignerItem;
            connection.SourceSinkView = !connection.SourceSinkView;
            BlockCenter(target, false);
        }

        /// <summary>
        /// Scrolls the block into the middle of the view (and selects it); false while the view
        /// is not laid out yet.
        /// </summary>
        public bool BlockCenter(DesignerItem block, bool select = true)
        {
            if (block == null) return false;
            if (select) SelectionService.SelectItem(block);
            // scrolled to once the view has its size (a diagram not shown yet is only selected in)
            var view = ParentModel?.View;
            var scroll = view?.diagramScroll;
            if (scroll == null || scroll.Viewport.Width <= 0) return true;
            var zoom = ParentModel.DiagramZoom;
            var center = block.GetCenter();
            view.ScrollToHorizontalOffset(center.X * zoom - scroll.Viewport.Width / 2);
            view.ScrollToVerticalOffset(center.Y * zoom - scroll.Viewport.Height / 2);
            return true;
        }

        /// <summary>
        /// For a block that is switched off, the next block that is on along its connections
        /// (the ones followed are returned); the block itself when it is on.
        /// </summary>
        public DesignerItem GetEnabledConnectedItemIfNeed(DesignerItem block, out Connection[] conns)
        {
            var followed = new List<Connection>();
            var visited = new HashSet<DesignerItem>();
            var current = block;
            while (current != null && !current.IsEnabled && visited.Add(current))
            {
                var next = GetOutConnections(current, "").FirstOrDefault();
                if (next == null) break;
                followed.Add(next);
                current = next.Sink.ParentDesignerItem;
            }
            conns = followed.ToArray();
            return current;
        }

        #endregion
    }
}
