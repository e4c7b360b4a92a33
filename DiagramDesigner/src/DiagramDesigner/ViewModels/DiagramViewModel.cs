/*
 * Backs one diagram document: the constructor builds a DiagramView and everything else works
 * through that view's DesignerCanvas, whose children are the blocks (DesignerItem), connections
 * and description items. Edits flow into PushToUndoList, which stores an XML snapshot of the whole
 * diagram (SerializeDiagram) in UndoList and marks the document changed; undo and redo load a
 * snapshot back through ImportFromXml. Each assignment of IsChanged goes through ControlAutoSave,
 * whose timer writes a hidden "~"-prefixed copy beside the diagram file, and ImportFromFile offers
 * that copy for recovery on the next load. The remaining members load and save the file, add and
 * auto-insert or auto-replace blocks, move chains of connected blocks, bring blocks up to newer
 * palette versions and edit the diagram's variables held in Properties.
 */
using Avalonia;
using Avalonia.Media;
using DiagramDesigner.AutoPlacement;
using DiagramDesigner.Functionality;
using DiagramDesigner.Infrastructure;
using DiagramDesigner.Models;
using static DiagramDesigner.Models.Globals;
using DiagramDesigner.Services;
using MVVM_Framework;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Xml.Linq;
using ToolboxDesigner.Core;
using File = System.IO.File;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Input.TextInput;
using Avalonia.Interactivity;
using Avalonia.LogicalTree;
using Avalonia.Media.Immutable;
using Avalonia.Metadata;
using Avalonia.Platform;
using Avalonia.Platform.Storage;
using Avalonia.Reactive;
using Avalonia.Rendering;
using Avalonia.Styling;
using Avalonia.Threading;
using Avalonia.VisualTree;
using MsBox.Avalonia.Enums;
using ReactiveUI;
using Languages.Properties;

namespace DiagramDesigner.ViewModels
{
    public class DiagramViewModel : ViewModelBase
    {
        #region Property

        /// <summary>
        /// Set by BlockCenter when DesignerCanvas.BlockCenter returns false, so the block can still
        /// be centered later.
        /// </summary>
        public DesignerItem PostSelectBlock { get; set; }


        /// <summary>
        /// Built in the constructor with SerializeDiagram passed as a delegate, which is why Push()
        /// takes no value: the list obtains the current snapshot itself.
        /// </summary>
        internal UndoRedoList<XElement> UndoList { get; set; }


        /// <summary>
        /// Created in the constructor with this object as DataContext; DesignerCanvas, Blocks,
        /// Connections and the commands all read through it, so it must exist before any of them
        /// are touched.
        /// </summary>
        public DiagramView View { get; set; }
        public DesignerCanvas DesignerCanvas => View.DesignerCanvas;

        private int _selectedIndex;
        /// <summary>
        /// Source of toolbox item settings: blocks are created from clones looked up by internal
        /// name, and those clones also supply the current versions used by FindOldBlocks and
        /// StartUpdateBlocks.
        /// </summary>
        private readonly IPaletteService paletteService;

        private double _diagramZoom;

        /// <summary>
        /// Reset and then set by CheckBlocksVersion when at least one block was saved with an older
        /// version than the palette holds.
        /// </summary>
        public bool IsExistsNewBlocks = false;
        internal ProjectFileItem FileItem
        {
            get => _fileItem;
            set
            {
                _fileItem = value;
            }
        }
        internal ProjectViewModel OwnerProject
        {
            get => FileItem?.OwnerProject;
        }
        public FileInfo ThisPath => FileItem?.ThisPath;
        public bool IsNotInProject => FileItem?.IsNotInProject ?? true;
        public string ShortDisplayName => FileItem?.ShortDisplayName;
        /// <summary>
        /// Computed from FileItem and IsChanged, so it raises no notification of its own;
        /// OnChangedHeader raises it by hand. Example: a diagram shown as "Main" reads "Main*"
        /// while it has unsaved changes.
        /// </summary>
        public string Header
        {
            get => FileItem?.ShortDisplayName + (IsChanged ? "*" : "");
        }
        public string InnerHeader => FileItem?.ShortDisplayName;
        /// <summary>
        /// Keeps only the letters and digits of InnerHeader and prefixes "Z" when the result starts
        /// with a digit, e.g. "2 order-flow" gives "2orderflow" and then "Z2orderflow".
        /// </summary>
        public string ClassName
        {
            get
            {
                var name = "";
                var name1 = InnerHeader;
                foreach (var ch in name1)
                {
                    if (char.IsLetterOrDigit(ch))
                        name += ch;
                }
                // Needs at least one letter or digit in InnerHeader; with none, name is empty and
                // name[0] throws.
                if (Char.IsDigit(name[0]))
                    name = "Z" + name;
                return name;
            }
        }



        /// <summary>
        /// Called by SetChanged and SetChangedFast after every change of IsChanged so the tab
        /// header picks up the "*" marker.
        /// </summary>
        public void OnChangedHeader()
        {
            OnPropertyChanged("Header");
        }
        public int PropertiesSelectedIndex
        {
            get => _selectedIndex;
            set => this.SetProperty(ref _selectedIndex, value);
        }


        /// <summary>
        /// These are live queries over the canvas children, evaluated anew on each enumeration;
        /// callers that add or remove children while looping take a ToArray copy first.
        /// </summary>
        public IEnumerable<DesignerItem> Blocks => DesignerCanvas.Children.OfType<DesignerItem>();

        public IEnumerable<Connection> Connections => DesignerCanvas.Children.OfType<Connection>();


        public IEnumerable<DescriptionItem> Descriptions => DesignerCanvas.Children.OfType<DescriptionItem>();
        
        /// <summary>
        /// ExportToFile returns without writing anything while this is false.
        /// </summary>
        public bool IsDiagram = true;

        /// <summary>
        /// The diagram's variables. PropertiesChanged subscribes to each added item, so edits of a
        /// variable's name, type, default or scope reach the undo list.
        /// </summary>
        public ObservableCollection<DiagramProperty> Properties { get; set; } = new ObservableCollection<DiagramProperty>();


        /// <summary>
        /// Clearing the flag after it was set advances _currentVersion, so each save or reload of a
        /// modified diagram counts as a new version. Every assignment, even of an unchanged value,
        /// passes through ControlAutoSave.
        /// </summary>
        public bool IsChanged
        {
            get => _ischanged;
            set
            {
                // Example: after LockVersion both counters are 3; an edit sets the flag, a save
                // clears it, _currentVersion becomes 4 and DifferentVersion turns true.
                if (_ischanged && !value)
                {
                    this._currentVersion++;
                }
                _ischanged = value;

                // A true value starts or keeps the auto-save timer; a false value stops it and
                // deletes the auto-save copy.
                ControlAutoSave(_ischanged);
            }
        }
        /// <summary>
        /// True once the diagram has been saved or reloaded after being modified since the last
        /// LockVersion call.
        /// </summary>
        public bool DifferentVersion => !(_currentVersion == _lastVersion);
        public void LockVersion()
        {
            _lastVersion = _currentVersion;
        }
        /// <summary>
        /// ExportToFile sets this back to false on every save.
        /// </summary>
        public bool SaveForced { get; set; }

        /// <summary>
        /// True until the file's content has been loaded: Reload loads only while it is set and
        /// clears it first, and ExportToFile refuses to write while it is still set, so an unloaded
        /// diagram never overwrites its file. RestoreDiagramFromXElement also hands it to the
        /// canvas.
        /// </summary>
        public bool IsFastLoad = true;
        public DesignerItem SelectedBlock => DesignerCanvas.SelectionService.GetSelectedDesignItem();
        public SelectionService SelectionService
        {
            get
            {
                return DesignerCanvas?.SelectionService;
            }
        }
        /// <summary>
        /// A scale factor, not a percentage: the constructor and the settings handler divide the
        /// stored percentage by 100.
        /// </summary>
        public double DiagramZoom
        {
            get => _diagramZoom;
            set => this.SetProperty(ref _diagramZoom, value);
        }

        public bool AlwaysShowToolTip
        {
            get => _alwaysShowToolTip;
            set => this.SetProperty(ref _alwaysShowToolTip, value);
        }

        public ICommand UndoCommand { get; }
        public ICommand RedoCommand { get; }

        public ICommand PasteCommand { get; }
        public ICommand CutCommand { get; }
        public ICommand CopyCommand { get; }
        public ICommand DeleteCommand { get; }
        public ICommand CopyIDCommand { get; }
        public ICommand SelectAllCommand { get; }
        #endregion

        #region Property Private
        bool _ischanged;
        /// <summary>
        /// _currentVersion advances in the IsChanged setter; _lastVersion is copied from it by
        /// LockVersion; DifferentVersion compares the two.
        /// </summary>
        int _currentVersion;
        int _lastVersion;
        /// <summary>
        /// Created on first use by ControlAutoSave; its Tag keeps the interval setting as text so
        /// the interval is rebuilt only when that setting changes.
        /// </summary>
        private DispatcherTimer TimerAutoSave;
        ProjectFileItem _fileItem;
        public Size NeedSizeAfterScroll = Extensions.SizeEmpty();
        bool _alwaysShowToolTip = false;
        #endregion

        #region Constructors



        /// <summary>
        /// The order matters: UndoList must exist before any child or property change can push, and
        /// View must be created before the DesignerCanvas events are hooked, because DesignerCanvas
        /// is read through View.
        /// </summary>
        public DiagramViewModel(IPaletteService paletteService)
        {
            // The undo history holds up to the given count of snapshots produced by
            // SerializeDiagram.
            UndoList = new UndoRedoList<XElement>(50, SerializeDiagram);

            // A stored zoom of 0 is read as 5, so the diagram opens at 0.05 instead of zero scale;
            // a stored 100 gives 1.0.
            int newValue = Infrastructure.Settings.Instance.DiagramZoom;
            if (newValue == 0) newValue = 5;
            DiagramZoom = newValue / 100d;
            Infrastructure.Settings.Instance.DiagramZoomChanged += Instance_DiagramZoomChanged;

            // DesignerCanvas is part of this view, so it must be created before the event
            // subscriptions and commands below.
            View = new DiagramView
            {
                DataContext = this
            };
            this.paletteService = paletteService;

            // A template dropped from the palette is pasted as one undo step, and any child added
            // or removed on the canvas pushes a snapshot.
            DesignerCanvas.OnDropTemplate += OnDropTemplateHandler;
            DesignerCanvas.ChildrenChanged += OnChildrenChanged;
            this.Properties.CollectionChanged += PropertiesChanged;

            // The clipboard and selection commands bind to the methods of the canvas instance that
            // exists at this point.
            UndoCommand = ReactiveCommand.Create(Undo);
            RedoCommand = ReactiveCommand.Create(Redo);
            PasteCommand = ReactiveCommand.Create(DesignerCanvas.Paste);
            CutCommand = ReactiveCommand.Create(DesignerCanvas.Cut);
            CopyCommand = ReactiveCommand.Create(DesignerCanvas.CopyCurrentSelection);
            DeleteCommand = ReactiveCommand.Create(DesignerCanvas.DeleteCurrentSelection);
            SelectAllCommand = ReactiveCommand.Create(DesignerCanvas.OnSelectAllCommand);
            CopyIDCommand = ReactiveCommand.Create(DesignerCanvas.CopyIDCurrentSelection);
        }

        /// <summary>
        /// Works only while a redo step exists and no run mode is active. With
        /// SettingDisableUndoRedo the snapshot is not loaded, but the diagram is still marked
        /// changed.
        /// </summary>
        private void Redo()
        {
            if (UndoList.RedoIndex > 0 && !Globals.Variables.IsCurrentModeInRunningModes)
            {
                if (!Infrastructure.Settings.Instance.SettingDisableUndoRedo)
                {
                    // generateNewId is false so the restored blocks keep the IDs they had in the
                    // snapshot.
                    ImportFromXml(UndoList.Redo(), false);
                }
                // A replayed snapshot differs from the saved file, so the document is marked
                // changed and the header gains its "*".
                SetChanged();
            }
        }

        /// <summary>
        /// Same rules as Redo, plus at least one tab must be open in the main model.
        /// </summary>
        private void Undo()
        {
            if (UndoList.UndoIndex > 0 && App.MainModel.TabItemList.Count > 0 && !Globals.Variables.IsCurrentModeInRunningModes)
            {
                if (!Infrastructure.Settings.Instance.SettingDisableUndoRedo)
                {
                    ImportFromXml(UndoList.Undo(), false);
                }
                SetChanged();
            }
        }
        /// <summary>
        /// While pushing is disabled (ImportFromXml, template drops, block updates) the method
        /// returns before SetChanged, so a batch of canvas changes records nothing until its caller
        /// pushes once at the end.
        /// </summary>
        public void PushToUndoList()
        {
            // Also skips SetChanged, so changes made during an import do not mark the document
            // modified.
            if (UndoList.IsDisabled) return;

            if (!Infrastructure.Settings.Instance.SettingDisableUndoRedo)
            {
                UndoList.Push();
            }
            SetChanged();
        }

        /// <summary>
        /// Pushing is disabled while the template's blocks and variables are added, because each
        /// child or variable added would otherwise push its own snapshot; a single snapshot is
        /// pushed afterwards.
        /// </summary>
        private async void OnDropTemplateHandler(Template template, Point position)
        {
            UndoList.DisablePush();

            await DesignerCanvas.PasteTemplate(template.Diagram, position);

            // Variables whose name already exists in the diagram are skipped, so the diagram's own
            // definition wins over the template's.
            foreach (var property in template.Properties)
            {
                if (!this.Properties.Any(d => d.Name == property.Name))
                {
                    this.Properties.Add(property);
                }
            }
            UndoList.EnablePush();
            PushToUndoList();
        }
        /// <summary>
        /// Only the first item of NewItems or OldItems is handled; Add attaches the change handler
        /// and Remove detaches it, and each of them pushes an undo snapshot. Other actions, such as
        /// the Reset sent by Clear, are ignored, and any exception is swallowed.
        /// </summary>
        private void PropertiesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            try
            {
                if (e.Action == NotifyCollectionChangedAction.Add)
                {
                    // While ImportFromXml has pushing disabled, the handler is still attached
                    // here, but PushToUndoList returns at once.
                    var diagramProperty = e.NewItems[0] as DiagramProperty;
                    if (diagramProperty != null)
                    {
                        diagramProperty.PropertyChanged += DiagramPropertyChanged;
                        PushToUndoList();
                    }
                }
                if (e.Action == NotifyCollectionChangedAction.Remove)
                {
                    var diagramProperty = e.OldItems[0] as DiagramProperty;
                    if (diagramProperty != null)
                    {
                        diagramProperty.PropertyChanged -= DiagramPropertyChanged;
                        PushToUndoList();
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, the type check on sender applies only to
        /// DefaultValue; changes of Name, Type or IsGlobal push a snapshot for any sender.
        /// Notifications for other property names are ignored.
        /// </summary>
        private void DiagramPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is DiagramProperty && e.PropertyName == nameof(DiagramProperty.DefaultValue)
                                || e.PropertyName == nameof(DiagramProperty.Name)
                                || e.PropertyName == nameof(DiagramProperty.Type)
                                || e.PropertyName == nameof(DiagramProperty.IsGlobal))
            {
                PushToUndoList();
            }
        }

        /// <summary>
        /// True when anything, block or connection, is selected.
        /// </summary>
        private bool CanSelectionMore()
        {
            return SelectionService.CurrentSelection.Any();
        }
        /// <summary>
        /// True only for a selected block that is not a point connector; a failure in the selection
        /// service counts as false.
        /// </summary>
        private bool CanSelectionDesignerItem()
        {
            try
            {
                var item = SelectionService.GetSelectedDesignItem();
                if (item == null) return false;
                if (item.IsPointConnector) return false;
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// True when the selection service reports a selected connection; a failure counts as
        /// false.
        /// </summary>
        private bool CanSelectionConnection()
        {
            try
            {
                var conn = SelectionService.GetSelectedConnection();
                if (conn == null) return false;
                return true;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// Both debug helpers forward to the main model and swallow any exception it throws.
        /// </summary>
        public void OnDebugActiveBlock()
        {
            try
            {
                App.MainModel.SendDebugActiveBlock();
            }
            catch
            {

            }
        }
        public void OnDebugStepIntoBlock()
        {
            try
            {
                App.MainModel.SendDebugStepIntoBlock();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Every add or remove on the canvas pushes a snapshot unless pushing is currently
        /// disabled.
        /// </summary>
        private void OnChildrenChanged(object? sender, EventArgs e)
        {
            PushToUndoList();
        }

        /// <summary>
        /// Pulls the sink block of the connection nearest the pointer so that it sits 60 units
        /// below (Bottom source) or right of (Right source) the source connector, then moves
        /// everything downstream by the same offset. Example: source at (100,200) facing Bottom,
        /// sink at (100,400): the target is (100,260), the offset is (0,-140) and the chain moves
        /// up 140.
        /// </summary>
        public void OnPushBlocksEachOther()
        {
            try
            {
                PushToUndoList();
                // With no pointer position, or no connection near it, the following accesses throw
                // and the catch ends the operation after the snapshot was already taken.
                Point point = App.MainModel.DesignerPointerPoint.Value;

                // MoveBlocksProcess is the visited set for MoveConnectedBlocks and must start
                // empty for each operation.
                MoveBlocksProcess.Clear();

                var conn = DesignerCanvas.GetNearConnection(point, out double lineDistance);

                MyPoint moveOffset = new MyPoint(0, 0);
                // For a source connector facing any other way the offset stays (0,0), so nothing
                // moves.
                if (conn.Source.Orientation == ConnectorOrientation.Bottom)
                {
                    MyPoint sourcePoint = (MyPoint)conn.Source.Position;
                    MyPoint sinkPoint = (MyPoint)conn.Sink.Position;
                    MyPoint newSourcePoint = new MyPoint(sourcePoint.X, sourcePoint.Y + 60);
                    moveOffset.X = newSourcePoint.X - sinkPoint.X;
                    moveOffset.Y = newSourcePoint.Y - sinkPoint.Y;
                }
                if (conn.Source.Orientation == ConnectorOrientation.Right)
                {
                    MyPoint sourcePoint = (MyPoint)conn.Source.Position;
                    MyPoint sinkPoint = (MyPoint)conn.Sink.Position;
                    MyPoint newSourcePoint = new MyPoint(sourcePoint.X + 60, sourcePoint.Y);
                    moveOffset.X = newSourcePoint.X - sinkPoint.X;
                    moveOffset.Y = newSourcePoint.Y - sinkPoint.Y;
                }
                // The sink block is marked visited before the walk, so a cycle leading back to it
                // does not move it twice.
                var designerItem = conn.Sink.ParentDesignerItem;
                if (designerItem != null)
                {
                    MoveBlocksProcess.Add(designerItem.ID);
                    designerItem.AddToLeft(moveOffset.X);
                    designerItem.AddToTop(moveOffset.Y);
                    MoveConnectedBlocks(designerItem, conn.Source.Position, moveOffset.X, moveOffset.Y, conn.Source.Orientation);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Marks designerItem as a candidate to replace another block whose center lies within 25
        /// units and whose connector names and size match (see EqualsConnections). Start blocks are
        /// never replaced or used as replacements, and blocks with more than four connector
        /// settings are not checked. The gate is SettingAutoInsertBlock; SetAutoReplaceBlock checks
        /// SettingAutoReplaceBlock again before acting.
        /// </summary>
        public void CheckAutoReplaceBlock(DesignerItem designerItem)
        {
            try
            {
                if (!Infrastructure.Settings.Instance.SettingAutoInsertBlock) return;
                if (designerItem.ToolboxItemSettings.InternalName == "Start")
                    return;


                // Blocks with more than four connector settings are never offered as replacements.
                if (designerItem.ToolboxItemSettings.ConnectorsSettings.Count > 4) return;

                var point = designerItem.GetCenter();
                // Each non-matching block resets the flags, and the first match sets them and
                // returns, so after the loop they describe only whether a match was found; with no
                // other blocks they keep their previous values.
                foreach (var block in this.Blocks)
                {
                    if (block.ID == designerItem.ID) continue;
                    if (block.ToolboxItemSettings.InternalName == "Start")
                        continue;
                    var point2 = block.GetCenter();
                    var d = point.GetDistance(point2);
                    // Example: centers at (100,100) and (115,120) are 25 apart, which fails the
                    // strict < 25 test.
                    if ((d < 25) && EqualsConnections(designerItem, block))
                    {
                        designerItem.IsAutoReplaceBlock = true;
                        designerItem.AutoReplaceBlockBlock = block;
                        return;
                    }
                    else
                    {
                        designerItem.IsAutoReplaceBlock = false;
                        designerItem.AutoReplaceBlockBlock = null;
                    }
                }

            }
            catch
            {

            }
        }

        /// <summary>
        /// Two blocks match when they have the same number of connector settings, the same toolbox
        /// width and height, and every connector name of block1 occurs in block2; order does not
        /// matter, so A,B,C matches C,B,A.
        /// </summary>
        private bool EqualsConnections(DesignerItem block1, DesignerItem block2)
        {

            // Comparing counts first keeps the name check from passing when block2 has extra
            // connectors.
            if (block1.ToolboxItemSettings.ConnectorsSettings.Count != block2.ToolboxItemSettings.ConnectorsSettings.Count)
                return false;
            if (block1.ToolboxItemSettings.Width != block2.ToolboxItemSettings.Width)
                return false;
            if (block1.ToolboxItemSettings.Height != block2.ToolboxItemSettings.Height)
                return false;

            int count = 0;
            // Counts block1's connectors whose name appears anywhere in block2; the result must
            // equal block1's count.
            foreach (var co1 in block1.ToolboxItemSettings.ConnectorsSettings)
            {
                bool isok = false;
                foreach (var co2 in block2.ToolboxItemSettings.ConnectorsSettings)
                {
                    if (co2.Name == co1.Name)
                    {
                        isok = true;
                        break;
                    }
                }
                if (isok)
                    count++;
            }

            // A name of block1 missing from block2 leaves count below the total and rejects the
            // pair.
            if (count != block1.ToolboxItemSettings.ConnectorsSettings.Count)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Decides whether designerItem, dropped near a connection, should later be spliced into
        /// it. Only blocks that have no connections yet qualify; the nearest connection must lie
        /// within 25 units, and its source must face Bottom, or Right when
        /// designerItem.CheckAutoInsertBlock() also agrees. The result is left in IsAutoInsertBlock
        /// and AutoInsertBlockConnection for SetAutoInsertBlock.
        /// </summary>
        public void CheckAutoInsertBlock(DesignerItem designerItem)
        {
            try
            {
                if (!Infrastructure.Settings.Instance.SettingAutoInsertBlock) return;
                // A block that is already wired is never auto-inserted.
                var cons = DesignerCanvas.GetAllConnections(designerItem);
                if (cons.Length > 0) return;

                var point = designerItem.GetCenter();

                // lineDistance receives the distance from the item's center to that connection and
                // is checked against 25 below.
                var conn = DesignerCanvas.GetNearConnection(point, out double lineDistance);
                if (conn == null)
                {
                    designerItem.IsAutoInsertBlock = false;
                    return;
                }

                // A Bottom-facing source needs no further check; it goes straight on to the
                // distance test.
                if (conn.Source.Orientation == ConnectorOrientation.Bottom)
                {

                }
                else if (conn.Source.Orientation == ConnectorOrientation.Right)
                {
                    // For a Right-facing source the block itself must allow horizontal insertion.
                    if (designerItem.CheckAutoInsertBlock() == false)
                    {
                        designerItem.IsAutoInsertBlock = false;
                        designerItem.AutoInsertBlockConnection = null;
                        return;
                    }
                }
                else
                {
                    designerItem.IsAutoInsertBlock = false;
                    designerItem.AutoInsertBlockConnection = null;
                    return;
                }

                // Same 25-unit reach as the replace check; 25 or more clears the candidate.
                if (lineDistance >= 25)
                {
                    designerItem.IsAutoInsertBlock = false;
                    designerItem.AutoInsertBlockConnection = null;
                    return;
                }

                designerItem.IsAutoInsertBlock = true;
                designerItem.AutoInsertBlockConnection = conn;
            }
            catch
            {

            }
        }
        /// <summary>
        /// After the user confirms, places designerItem on top of the block it replaces with the
        /// same position and size, moves that block's connections over to it and removes the old
        /// block from the canvas. A snapshot is pushed first so the replacement can be undone.
        /// </summary>
        public async void SetAutoReplaceBlock(DesignerItem designerItem)
        {
            try
            {
                if (!Infrastructure.Settings.Instance.SettingAutoReplaceBlock) return;

                var block = designerItem.AutoReplaceBlockBlock;

                
                // The question names the block being replaced first, then the new one.
                var message = string.Format(Resources.CheckReplaceBlock, block.DisplayName, designerItem.DisplayName);
                var result = await MessageBox.MessageQuestion(App.ThisMainWindow, message);
                if (result != ButtonResult.Yes) return;

                // The snapshot is taken only after the user agreed, so a declined question leaves
                // no undo step.
                PushToUndoList();

                // The new block takes the old one's actual size, not its own toolbox size.
                designerItem.SetPosition(block.GetLeft(), block.GetTop());
                designerItem.Width = block.ActualWidth();
                designerItem.Height = block.ActualHeight();

                var list0 = block.GetConnectors();
                var list1 = designerItem.GetConnectors();

                // Connections are matched by orientation: every connection on an old connector
                // moves to the first new connector facing the same way; a later connector with the
                // same orientation then finds the old list already empty.
                for (int i = 0; i < list0.Count; i++)
                {
                    var connector1 = list0[i];
                    for (int j = 0; j < list1.Count; j++)
                    {
                        var connector2 = list1[j];
                        if (connector2.Orientation == connector1.Orientation)
                        {
                            // Iterates a copy, because connector1's list is cleared after the
                            // loop; each connection keeps its other end and only the end on the
                            // old block is redirected.
                            foreach (var connection in connector1.Connections.ToArray())
                            {

                                if (connection.Source == connector1)
                                    connection.Source = connector2;
                                if (connection.Sink == connector1)
                                    connection.Sink = connector2;
                                connector2.Connections.Add(connection);
                            }
                            // Leaves the old block's connectors without connections before the
                            // block is removed.
                            connector1.Connections.Clear();
                        }

                    }
                }



                // Removing the block is a canvas child change and so also passes through
                // OnChildrenChanged.
                DesignerCanvas.Children.Remove(block);

                block = null;

                App.DoEvents(10);
            }
            catch
            {

            }
        }
        /// <summary>
        /// Splices designerItem into the connection chosen by CheckAutoInsertBlock: downstream
        /// blocks are pushed apart to make room, the old connection is removed, the block is
        /// centered between its two ends and two new connections link source to block and block to
        /// sink.
        /// </summary>
        public void SetAutoInsertBlock(DesignerItem designerItem)
        {
            try
            {
                if (!Infrastructure.Settings.Instance.SettingAutoInsertBlock) return;
                var point = designerItem.GetCenter();

                var conn = designerItem.AutoInsertBlockConnection;
                if (conn == null) return;

                PushToUndoList();

                // The gap is 1.5 times the block's size. Example: a 100x60 block on a Bottom
                // connection pushes the sink and everything below it down by 90.
                var blockRect = designerItem.GetRect(0);
                // The push happens before the connectors are looked up, so if the block lacks a
                // matching in or out connector the method returns with the blocks already moved.
                this.PushBlocksApart(conn, blockRect.Width * 3 / 2, blockRect.Height * 3 / 2);


                Connector source = conn.Source;
                Connector source2 = null;
                Connector sink2 = null;
                Connector sink = conn.Sink;
                var list1 = designerItem.GetConnectors();
                // For a vertical connection the block's Top input and Bottom output are used; for
                // a horizontal one its Left input and Right output. If several match, the last one
                // in the list wins.
                if (conn.Source.Orientation == ConnectorOrientation.Bottom)
                {
                    foreach (var connector in list1)
                    {
                        if (connector.IsInConnection && connector.Orientation == ConnectorOrientation.Top)
                            source2 = connector;
                        if (connector.IsOutConnection && connector.Orientation == ConnectorOrientation.Bottom)
                            sink2 = connector;
                    }
                }
                else if (conn.Source.Orientation == ConnectorOrientation.Right)
                {
                    foreach (var connector in list1)
                    {
                        if (connector.IsInConnection && connector.Orientation == ConnectorOrientation.Left)
                            source2 = connector;
                        if (connector.IsOutConnection && connector.Orientation == ConnectorOrientation.Right)
                            sink2 = connector;
                    }
                }

                // Both an input and an output on the block are required; without them the original
                // connection stays.
                if (source2 == null || sink2 == null) return;
                // The two new connections take the old connection's z-index so the layering stays
                // the same.
                var zIndex = Extensions.GetZIndex(conn);
                DesignerCanvas.Children.Remove(conn);
                conn.Dispose();
                conn = null;
                App.DoEvents(10);

                // The ends are read after the push, so the midpoint lies in the new gap. Example:
                // source (200,100), sink pushed from (200,300) to (200,390): midpoint (200,245); a
                // block centered at (150,80) moves by (50,165).
                var point1 = source.Position;
                var point2 = sink.Position;
                var p0X = (point1.X + point2.X) / 2;
                var p0Y = (point1.Y + point2.Y) / 2;
                // point was taken before anything moved; the block itself is not connected, so the
                // push did not shift it.
                designerItem.AddToLeft(p0X - point.X);
                designerItem.AddToTop(p0Y - point.Y);

                App.DoEvents(10);

                // The new connections keep the original direction: source to the block's input,
                // the block's output to the old sink.
                var conn1 = new Connection(source, source2);
                conn1.SetZIndex(zIndex);
                DesignerCanvas.Children.Add(conn1);
                var conn2 = new Connection(sink2, sink);
                conn2.SetZIndex(zIndex);
                DesignerCanvas.Children.Add(conn2);


            }
            catch
            {

            }
        }

        /// <summary>
        /// Pointer-driven variant: pushes the downstream part of the nearest connection away by the
        /// default 150 units, after taking a snapshot; without a nearby connection nothing moves.
        /// </summary>
        public void OnPushBlocksApart()
        {
            try
            {
                PushToUndoList();
                Point point = App.MainModel.DesignerPointerPoint.Value;

                MoveBlocksProcess.Clear();

                var conn = DesignerCanvas.GetNearConnection(point, out double lineDistance);
                if (conn == null) return;
                PushBlocksApart(conn);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Moves the sink block of conn, and every block reached from it by MoveConnectedBlocks, by
        /// Height down for a Bottom source or by Width right for a Right source; other orientations
        /// give a zero offset.
        /// </summary>
        private void PushBlocksApart(Connection conn, double Width = 150, double Height = 150)
        {
            try
            {

                MoveBlocksProcess.Clear();
                MyPoint moveOffset = new MyPoint(0, 0);
                // Example: a Bottom source with the default Height of 150 gives the offset
                // (0,150).
                if (conn.Source.Orientation == ConnectorOrientation.Bottom)
                {
                    MyPoint sinkPoint = (MyPoint)conn.Sink.Position;
                    MyPoint newSinkPoint = new MyPoint(sinkPoint.X, sinkPoint.Y + Height);
                    moveOffset.X = newSinkPoint.X - sinkPoint.X;
                    moveOffset.Y = newSinkPoint.Y - sinkPoint.Y;
                }
                else if (conn.Source.Orientation == ConnectorOrientation.Right)
                {
                    MyPoint sinkPoint = (MyPoint)conn.Sink.Position;
                    MyPoint newSinkPoint = new MyPoint(sinkPoint.X + Width, sinkPoint.Y);
                    moveOffset.X = newSinkPoint.X - sinkPoint.X;
                    moveOffset.Y = newSinkPoint.Y - sinkPoint.Y;
                }
                // The sink block is recorded as visited before recursing so the walk cannot come
                // back and move it again.
                var designerItem = conn.Sink.ParentDesignerItem;
                if (designerItem != null)
                {
                    MoveBlocksProcess.Add(designerItem.ID);
                    designerItem.AddToLeft(moveOffset.X);
                    designerItem.AddToTop(moveOffset.Y);
                    MoveConnectedBlocks(designerItem, conn.Source.Position, moveOffset.X, moveOffset.Y, conn.Source.Orientation);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Among the blocks whose top edge lies below point, returns the one whose center is
        /// nearest in a straight line; returns null when no block lies below. Example: from (0,0),
        /// a block centered at (30,40) (distance 50) beats one at (60,0) (distance 60), provided
        /// both tops are below 0.
        /// </summary>
        public DesignerItem GetNearbyBlock(Point point)
        {
            DesignerItem result = null;
            double num = Double.MaxValue;
            var designerItems = Blocks.ToArray();
            foreach (var designerItem in designerItems)
            {
                var rect = new Rect(designerItem.GetLeft(), designerItem.GetTop(), designerItem.ActualWidth(), designerItem.ActualHeight());
                // Blocks starting at or above the point are not candidates at all, however close.
                if (rect.Top > point.Y)
                {
                    var center = rect.Center();
                    var d = Math.Sqrt(Math.Pow(center.Y - point.Y, 2) + Math.Pow(center.X - point.X, 2));
                    if (d < num)
                    {
                        num = d;
                        result = designerItem;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// IDs already moved by the current push or pull. It keeps each block from moving twice and
        /// ends the recursion on cyclic diagrams; every entry point clears it first.
        /// </summary>
        List<Guid> MoveBlocksProcess = new List<Guid>();
        /// <summary>
        /// Follows each connection whose source belongs to block, moves its sink block by the
        /// offset and recurses from there. Sink blocks lying wholly above point (Bottom) or wholly
        /// left of it (Right) are left in place, which keeps loops that lead back up the diagram
        /// from being dragged along.
        /// </summary>
        private void MoveConnectedBlocks(DesignerItem block, Point point, double offsetX, double offsetY,  ConnectorOrientation orientation)
        {
            try
            {
                // A snapshot of the connections: the walk moves blocks but does not add or remove
                // connections.
                var conns = View.DesignerCanvas.Children.OfType<Connection>().ToList();
                for (int i = 0; i < conns.Count; i++)
                {
                    var conn = conns[i];
                    // A failure on one connection, for example a connector whose DataContext is
                    // not a DesignerItem, is swallowed so the remaining connections are still
                    // processed.
                    try
                    {
                        if ((conn.Source.DataContext as DesignerItem).ID == block.ID)
                        {
                            var item2 = conn.Sink.DataContext as DesignerItem;

                            Rect r2 = new Rect(item2.GetLeft(), item2.GetTop(), item2.ActualWidth(), item2.ActualHeight());

                            // The test means the block's bottom edge is above point. Example:
                            // point.Y 300, top 100, height 80: 300-100 = 200 > 80, so the block
                            // stays.
                            if (point.Y - r2.Top > r2.Height && orientation == ConnectorOrientation.Bottom)
                                continue;
                            if (point.X - r2.Left > r2.Width && orientation == ConnectorOrientation.Right)
                                continue;

                            // Already moved in this operation; skipping it also stops the
                            // recursion on cycles.
                            if (MoveBlocksProcess.Contains(item2.ID))
                                continue;

                            MoveBlocksProcess.Add(item2.ID);

                            if (offsetX != 0)
                                item2.AddToLeft(offsetX );
                            if (offsetY != 0)
                                item2.AddToTop(offsetY);

                            MoveConnectedBlocks(item2, point, offsetX, offsetY, orientation);


                        }
                    }
                    catch
                    {

                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Collapses each selected block on the canvas and sets the flag both on the item and on
        /// its toolbox settings so it is stored with the diagram; the caption shows the resource
        /// text plus the count returned by the canvas.
        /// </summary>
        public void CollapsedBlockHidden()
        {
            try
            {
                foreach (var block in SelectionService.CurrentSelection.OfType<DesignerItem>().ToList())
                {
                    block.IsCollapsedBlock = true;
                    if (block.Content is ToolboxItemSettings tool)
                        tool.IsCollapsedBlock = true;
                    var count = StartCollapsedBlock(block, true);
                    // Example: if the canvas reports 4, the caption is the resource text followed
                    // by " 4".
                    block.CollapsedBlockText = Resources.CollapsedBlocks + $" {count}";
                }
                SetChanged();
            }
            catch
            {

            }
        }
        /// <summary>
        /// Reverses CollapsedBlockHidden for each selected block and empties its caption.
        /// </summary>
        public void CollapsedBlockVisible()
        {
            try
            {
                foreach (var block in SelectionService.CurrentSelection.OfType<DesignerItem>().ToList())
                {
                    block.IsCollapsedBlock = false;
                    if (block.Content is ToolboxItemSettings tool)
                        tool.IsCollapsedBlock = false;
                    StartCollapsedBlock(block, false);
                    block.CollapsedBlockText = "";
                }
                SetChanged();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Returns whatever the canvas reports, or 0 when it throws.
        /// </summary>
        public int StartCollapsedBlock(DesignerItem block, bool isCollapsed)
        {
            try
            {
                return DesignerCanvas.StartCollapsedBlock(block, isCollapsed);
            }
            catch
            {

            }
            return 0;
        }


        #endregion
        #region Controls

        /// <summary>
        /// Same mapping as in the constructor: a percentage from the settings, with 0 read as 5.
        /// </summary>
        private void Instance_DiagramZoomChanged(object? sender, int e)
        {
            int newValue = e;
            if (newValue == 0) newValue = 5;
            DiagramZoom = newValue / 100d;
        }

        /// <summary>
        /// Runs on every assignment of IsChanged. Disabled auto-save or an unchanged diagram stops
        /// the timer and deletes the auto-save copy; otherwise the timer is created once, its
        /// interval is set in minutes from SettingAutoSaveValue, and it is started if it is not
        /// already running.
        /// </summary>
        private void ControlAutoSave(bool ischanged)
        {
            try
            {
                // Clearing IsChanged after a save or a load therefore also deletes the "~" copy.
                if (!Infrastructure.Settings.Instance.SettingEnableAutoSave || !ischanged)
                {
                    TimerAutoSave?.Stop();


                    AutoSaveProcessed(false);
                    return;
                }

                // Created on first use; the Tick handler is attached only once.
                if (TimerAutoSave == null)
                {
                    TimerAutoSave = new DispatcherTimer();
                    TimerAutoSave.Tick += TimerAutoSave_Tick;
                }

                // Example: a setting of 5 gives TimeSpan(0,5,0), five minutes, and Tag "5"; as
                // long as the setting stays 5 the interval is left alone.
                if ($"{TimerAutoSave.Tag}" != Infrastructure.Settings.Instance.SettingAutoSaveValue.ToString())
                {
                    TimerAutoSave.Interval = new TimeSpan(0, Infrastructure.Settings.Instance.SettingAutoSaveValue, 0);
                    TimerAutoSave.Tag = Infrastructure.Settings.Instance.SettingAutoSaveValue.ToString();
                }
                // A timer that is already running is not restarted, so further edits do not push
                // the next auto-save back.
                if (!TimerAutoSave.IsEnabled) TimerAutoSave.Start();
            }
            catch
            {

            }
        }

        private void TimerAutoSave_Tick(object? sender, EventArgs e)
        {
            try
            {
                AutoSaveProcessed(true);
            }
            catch
            {

            }
        }

        /// <summary>
        /// The auto-save copy is the diagram's file name with "~" in front, in the same folder: for
        /// Main.x it is ~Main.x. issave false deletes that copy; true writes the current diagram
        /// into it and hides it. Any failure, including a missing ThisPath, is swallowed.
        /// </summary>
        private void AutoSaveProcessed(bool issave)
        {
            try
            {
                var thisPath = this.ThisPath;
                // ImportFromFile builds the same name to find the copy, so the two must stay in
                // step.
                var name = Path.Combine(thisPath.DirectoryName, "~" + thisPath.Name);
                // The deletion path also runs whenever ControlAutoSave sees IsChanged cleared.
                if (!issave)
                {
                    File.Delete(name);
                    return;
                }

                try
                {
                    var newFile = new FileInfo(name);
                    // An existing copy is hidden from the last auto-save; it is made normal first
                    // because on Windows writing over a hidden file fails.
                    if (newFile.Exists) newFile.Attributes = FileAttributes.Normal;
                    SaveToFile(newFile.FullName);
                    newFile.Attributes = FileAttributes.Hidden;
                }
                catch
                {
                }

            }
            catch
            {

            }
        }

        /// <summary>
        /// Writes the serialized diagram as UTF-8 text; write failures are passed on to the caller.
        /// </summary>
        private void SaveToFile(string fileName)
        {
            try
            {
                // The diagram XML is saved into memory and read back as a string, which is then
                // written out as UTF-8.
                var element = SerializeDiagram();
                using (var stream = new MemoryStream())
                {
                    // Position must go back to 0 after Save, or the reader would start at the end
                    // and return an empty string.
                    element.Save(stream);
                    stream.Position = 0;
                    using (var reader = new StreamReader(stream))
                    {
                        var inStr = reader.ReadToEnd();
                        File.WriteAllText(fileName, inStr, Encoding.UTF8);
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// The root element holds the canvas blocks, the connections and an element named
        /// "Properties" with the variables. ImportFromXml looks that element up by the same
        /// nameof(Properties), so the names must match.
        /// </summary>
        private XElement SerializeDiagram()
        {
            var designerItems = DesignerCanvas.SerializeDesignerItems();
            var connections = DesignerCanvas.SerializeConnections();

            var properties = this.Properties.ToXElement();
            // ToXElement gives its own element name; renaming it is what lets ImportFromXml find
            // the variables.
            properties.Name = nameof(Properties);

            var root = new XElement("Root");
            root.Add(designerItems);
            root.Add(connections);
            root.Add(properties);

            return root;
        }
        #endregion

        #region External Methods

        /// <summary>
        /// Loads the file at most once: the first call clears IsFastLoad before loading, so later
        /// calls return at once even if that load failed or the file did not exist. Returns this so
        /// callers can await and keep using the instance.
        /// </summary>
        public async Task<DiagramViewModel> Reload()
        {
            try
            {
                // Already loaded, or a load is already under way.
                if (!IsFastLoad)
                {
                    return this;
                }
                // Cleared before the load so ExportToFile accepts saves from this point on.
                IsFastLoad = false;
                if (ThisPath.Exists)
                {
                    await this.ImportFromFile(ThisPath.FullName, false);
                }

            }
            catch
            {

            }

            return this;
        }
        /// <summary>
        /// If a "~" auto-save copy exists, asks whether to recover it; then loads the XML, replaces
        /// the diagram's content, resets the undo history to that single state and finally clears
        /// the changed flag. Load errors are written to the main log and return false; the block
        /// version check runs only after a successful load of a real file with IDs kept.
        /// </summary>
        public async Task<bool> ImportFromFile(string fullName, bool generateNewId)
        {
            try
            {
                // Same naming rule as AutoSaveProcessed: "~" prepended to the file name in the
                // same folder.
                string firstFullName = Path.Combine(Path.GetDirectoryName(fullName), "~" + Path.GetFileName(fullName));
                if (File.Exists(firstFullName))
                {
                    var first = new FileInfo(firstFullName);
                    var message = string.Format(Resources.AutoSaveRecoveryQuestion, Path.GetFileNameWithoutExtension(fullName), first.LastWriteTime);
                    var result = await MessageBox.MessageQuestion(App.ThisMainWindow, message);
                    // On Yes the auto-save copy replaces the diagram file. On any other answer the
                    // copy is left, but the SetChanged(false) in finally reaches
                    // AutoSaveProcessed(false) and deletes the "~" copy of ThisPath, which is this
                    // same file when the call comes from Reload.
                    if (result == ButtonResult.Yes)
                    {
                        // The copy is hidden; making it normal keeps the file that takes the
                        // diagram's name from staying hidden after the move.
                        first.Attributes = FileAttributes.Normal;

                        File.Delete(fullName);
                        File.Move(first.FullName, fullName);
                    }
                }
                // ImportFromXml throws when the XML produces no blocks, which sends this load to
                // the error log below.
                var xml = XElement.Load(fullName);
                ImportFromXml(xml, generateNewId);

                // The history starts over with the loaded state as its first snapshot; the
                // SetChanged(true) made by this push is undone by the finally block.
                UndoList.Clear();
                PushToUndoList();


            }
            catch (Exception z)
            {
                // The inner exception's message is appended after " : " when there is one.
                var zError = z.Message;

                if (z.InnerException != null)
                    zError += " : " + z.InnerException.Message;
                var log = new LogItem();
                log.ForegroundColor = Colors.Red;
                log.IsBold = true;
                log.Text = Resources.ErrorLoadDiagram + ": " + zError;
                log.MessageBlock = Path.GetFileName(fullName);
                log.MessageBlockToolTip = "";
                log.MessageBlockCommand = "SelectProjectItem|||" + fullName;
                App.MainModel.LogViewModel.AddLog(log);
                App.MainModel.LogExpanded = true;

                return false;
            }
            finally
            {

                // Runs on success and failure alike, so a freshly loaded or failed document is
                // never marked modified; through ControlAutoSave it also stops the timer and
                // deletes the auto-save copy.
                SetChanged(false);
            }

            // Skipped when blocks got new IDs (an import rather than an open) and for linked
            // diagrams.
            if (!generateNewId && FileItem.IsNotLink)
            {
                CheckBlocksVersion();
            }

            return true;
        }
        /// <summary>
        /// Logs the display names of outdated blocks once each and sets IsExistsNewBlocks; with
        /// none, the flag stays false and nothing is logged.
        /// </summary>
        private void CheckBlocksVersion()
        {
            IsExistsNewBlocks = false;
            var oldBlocks = FindOldBlocks();
            if (oldBlocks.Count > 0)
            {
                // Aggregate needs a non-empty sequence, which the Count check guarantees. Example:
                // If, Loop, If gives "If, Loop".
                var str = oldBlocks.Distinct().Aggregate((b1, b2) => b1 + ", " + b2);
                var message = string.Format(Resources.CheckBlockVersionMessage, str);
                var log = new LogItem();
                log.ForegroundColor = Colors.DarkBlue;
                log.Text = message;
                log.MessageBlock = ThisPath.Name;
                log.MessageBlockToolTip = "";
                log.MessageBlockCommand = "SelectProjectItem|||" + ThisPath.FullName;
                App.MainModel.LogViewModel.AddLog(log);
                IsExistsNewBlocks = true;
            }
        }

        /// <summary>
        /// Lists the palette display name of each block whose saved version is older than the
        /// palette's; for the Start block any difference counts, newer versions included. Blocks
        /// unknown to the palette are skipped, and names can repeat.
        /// </summary>
        private List<string> FindOldBlocks()
        {
            var list = new List<string>();
            foreach (var block in Blocks.ToArray())
            {
                if (block.Content is ToolboxItemSettings tool)
                {
                    var toolboxItem = paletteService.GetItemByInternalName(tool.InternalName);
                    if (toolboxItem != null)
                    {
                        // The palette item is used only for its version and display name here.
                        var is1 = tool.Version < toolboxItem?.Version;
                        // Start is compared for inequality, so a Start block with a higher version
                        // than the palette is also reported.
                        if (toolboxItem.InternalName == "Start")
                        {
                            if (tool.Version != toolboxItem?.Version)
                            {
                                is1 = true;
                            }
                        }
                        if (is1)
                        {
                            list.Add(toolboxItem.DisplayName);
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Replaces all variables and the canvas content with the XML; throws when no block
        /// results, after push has been enabled again.
        /// </summary>
        public void ImportFromXml(XElement xml, bool generateNewId)
        {
            // Pushing is disabled so that clearing and re-adding the variables and restoring the
            // canvas record no snapshots; callers push once afterwards if they want one.
            UndoList.DisablePush();
            var properties = xml.Element(nameof(Properties));

            // Without a "Properties" element the list is null and the diagram just ends up with no
            // variables.
            var list = properties?.Elements(nameof(DiagramProperty))
                .Select(e => e.FromXElement<DiagramProperty>())?.ToList();

            // Clear raises a Reset event, which PropertiesChanged does not handle; each Add below
            // does attach the change handler.
            this.Properties.Clear();

            list?.ForEach(p =>
            {
                // The rule is re-evaluated against the whole collection, so a name is invalid
                // while any other variable has the same name.
                p.AddValidationRule(nameof(p.Name), () => !this.Properties.Where(pr => pr != p).Any(pr => pr.Name.Equals(p.Name)), Resources.DuplicatesNameMessage);
                this.Properties.Add(p);
            });


            // Canvas content is replaced only after the variables, so both come from the same XML.
            RestoreDiagramFromXElement(xml, generateNewId);

            // An XML that yields no blocks is treated as a diagram of the wrong version. Pushing
            // is enabled before the throw, otherwise the undo list would stay disabled.
            if (Blocks.Count() == 0)
            {
                UndoList.EnablePush();
                throw new Exception(Resources.ErrorLoadDiagramWrongVersion);
            }

            UndoList.EnablePush();
        }

        /// <summary>
        /// Returns the first block with that ID, or null.
        /// </summary>
        public DesignerItem FindBlock(Guid id)
        {
            return DesignerCanvas.Children.OfType<DesignerItem>().FirstOrDefault(item => item.ID == id);
        }

        /// <summary>
        /// The most recently created block counts as the head; on equal timestamps the first in
        /// child order wins, and an empty canvas gives null.
        /// </summary>
        public DesignerItem FindHeadBlock()
        {
            if (Blocks.Count() > 0)
            {
                // Max on an empty sequence would throw, which the Count check prevents.
                var maxTime = Blocks.Max(item => item.DateTimeCreated);
                return Blocks.FirstOrDefault(item => item.DateTimeCreated == maxTime);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// All string overloads clone the palette settings by internal name and defer to the
        /// ToolboxItemSettings overload; any failure, including an unknown name, returns null.
        /// </summary>
        public DesignerItem AddNewBlock(string internalName)
        {
            try
            {
                var itemSettings = paletteService.CloneItemByInternalName(internalName);
                return AddNewBlock(itemSettings, Guid.NewGuid());
            }
            catch
            {

            }

            return null;
        }

        public DesignerItem AddNewBlock(string internalName, DesignerItem headBlock = null)
        {
            try
            {
                var itemSettings = paletteService.CloneItemByInternalName(internalName);
                var id = Guid.NewGuid();
                return AddNewBlock(itemSettings, id, headBlock);
            }
            catch
            {

            }

            return null;
        }

        public DesignerItem AddNewBlock(string internalName, Guid id, DesignerItem headBlock = null, bool autoCreateConnection = true)
        {
            try
            {
                var itemSettings = paletteService.CloneItemByInternalName(internalName);
                return AddNewBlock(itemSettings, id, headBlock, autoCreateConnection);
            }
            catch
            {

            }

            return null;
        }

        /// <summary>
        /// Places a new block below headBlock (or the newest block) and connects it. Starting from
        /// headBlock, the loop looks for a Bottom connector that can still take an outgoing
        /// connection and, if there is none, follows the first block connected below, so the new
        /// block goes after the first free outlet in that chain. An empty canvas returns null.
        /// </summary>
        public DesignerItem AddNewBlock(ToolboxItemSettings itemSettings, Guid id, DesignerItem headBlock = null, bool autoCreateConnection = true)
        {
            try
            {
                // With no head given, the most recently created block is used.
                headBlock = headBlock ?? FindHeadBlock();
                if (headBlock == null) return null;

                var list = new List<Connector>();
                var list0 = new List<DesignerItem>();

                list0.Add(headBlock);
                // Walks down the chain of blocks connected at the bottom; list0 records visited
                // blocks so a cycle ends the walk.
                while (headBlock != null)
                {
                    var connectors0 = new List<Connector>();

                    (headBlock?.FindName("PART_ConnectorDecorator")).GetConnectors(connectors0);
                    list.Clear();
                    foreach (var con in connectors0)
                    {
                        // Only Bottom connectors that still accept an outgoing connection qualify
                        // as attachment points.
                        if (con.ValidateAddOutConnection())
                        {
                            if (con.Orientation == ConnectorOrientation.Bottom)
                                list.Add(con);
                        }
                    }

                    // A free outlet was found: headBlock is the block to attach to.
                    if (list.Count > 0) break;
                    var blocks = DesignerCanvas.GetConnectedBlocks(headBlock, ConnectorOrientation.Bottom);
                    if (blocks.Length == 0) break;
                    headBlock = blocks[0];
                    // A block seen before means the chain loops; list stays empty, so no
                    // connection is created later.
                    if (list0.Contains(headBlock)) break;
                    list0.Add(headBlock);
                }






                // The new block starts with the palette size, not the head block's.
                var designerItem = new DesignerItem(id, itemSettings )
                {
                    NoDelete = itemSettings.NoDelete,
                    Proportional = itemSettings.Proportional,
                    Width = itemSettings.Width,
                    Height = itemSettings.Height,
                };

                designerItem.SetTextColor(itemSettings.TextColor);

                double offsetX = 0;
                double offsetY = 0;
                if (headBlock != null)
                {
                    // Centers the new block horizontally under the head. Example: head at left 100
                    // and width 200, new width 120: left = 100 + (200-120)/2 = 140.
                    offsetX = Canvas.GetLeft(headBlock) + (headBlock.Width - designerItem.Width) / 2;
                    // The new block is placed 50 units below the head's bottom edge.
                    offsetY = Canvas.GetTop(headBlock) + headBlock.ActualHeight() + 50;
                }
                designerItem.SetLeft(offsetX).SetTop(offsetY);

                if (itemSettings.ConnectorsSettings != null)
                {
                    DesignerCanvas.CreateTemplateForConnectors(designerItem, itemSettings);
                }
                DesignerCanvas.SetConnectorDecoratorTemplate(designerItem);
                DesignerCanvas.Children.Add(designerItem);
                DesignerCanvas.InvalidateVisual();
                DesignerCanvas.UpdateLayout();

                // Gives the canvas time to apply templates and lay out; the connector lookup below
                // needs the new block's connectors and their positions.
                App.DoEvents(500);
                if (autoCreateConnection)
                {
                    // The connectors only exist once the template has been applied, hence the
                    // layout pass and the wait above.
                    Control designerItemConnectorDecorator = designerItem.FindName("PART_ConnectorDecorator");
                    var list1 = new List<Connector>();
                    designerItemConnectorDecorator.GetConnectors(list1);


                    // Running minimum over every pair; Double.MaxValue means no pair chosen yet.
                    var m0 = new Tuple<Connector, Connector, double>(null, null, Double.MaxValue);

                    foreach (var conn1 in list1)
                    {
                        foreach (var conn2 in list)
                        {
                            var fp2 = new Point(
                            Math.Abs(conn1.Position.X - conn2.Position.X),
                            Math.Abs(conn1.Position.Y - conn2.Position.Y));
                            var fp = Math.Sqrt(fp2.X * fp2.X + fp2.Y * fp2.Y);
                            // Picks the closest pair in which the new block's connector accepts an
                            // incoming connection and the head's connector still accepts an
                            // outgoing one.
                            if (m0.Item3 > fp && conn1.ValidateAddInConnection() && conn2.ValidateAddOutConnection())
                                m0 = new Tuple<Connector, Connector, double>(conn1, conn2, fp);
                        }
                    }

                    if (m0.Item1 != null && m0.Item2 != null)
                    {
                        // The connection runs from the head's outlet (source) to the new block's
                        // input (sink).
                        var conn = new Connection(m0.Item2, m0.Item1);
                        DesignerCanvas.Children.Add(conn);
                    }

                }
                designerItem.BringIntoView();

                // Gluing runs after the connection exists, so it sees the block already wired.
                if (Infrastructure.Settings.Instance.SettingAutoGlueBlocks == true)
                {
                    DesignerCanvas.GlueBlocks(designerItem);
                }

                // One snapshot for the whole insertion, marking the document changed.
                this.PushToUndoList();
                return designerItem;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Chains the blocks: each new block is placed under the one created before it. When
        /// ProcessBlock returns null (an existing block was updated, or the block was invalid), the
        /// next block falls back to the newest block on the canvas.
        /// </summary>
        public void ProcessBlockList(BlockList blockList)
        {
            DesignerItem previousBlock = null;
            blockList.Blocks.ForEach(b =>
            {
                previousBlock = ProcessBlock(b, previousBlock);
            });
        }
        /// <summary>
        /// Applies one described block: an invalid ID is logged and skipped, a block whose ID
        /// already exists is updated in place and returns null, and an unknown one is created from
        /// the palette under that ID. Only newly created blocks are returned.
        /// </summary>
        public DesignerItem ProcessBlock(Block block, DesignerItem previousBlock = null)
        {
            if (!Guid.TryParse(block.ID, out Guid guid))
            {
                App.cLog.Write(Resources.InvalidBlockFormatMessage + "\r\nID=" + block.ID);
                return null;
            }
            App.MainModel.GetFileThumbImage(block.GetThumbImageID());

            // Reached only after TryParse succeeded, so converting the ID here is expected to
            // succeed.
            var designerItem = FindBlock(block.ID.ToGuid());
            if (designerItem != null)
            {
                ToolboxItemSettings itemSettings = designerItem.Content as ToolboxItemSettings;
                SetBlockProperies(block, itemSettings, false);
                designerItem.SetThumbImage();
            }
            else
            {
                // An internal name unknown to the palette yields null settings and the block is
                // dropped.
                var itemSettings = paletteService.CloneItemByInternalName(block.InternalName);
                if (itemSettings != null)
                {
                    SetBlockProperies(block, itemSettings, true);
                    designerItem = AddNewBlock(itemSettings, block.ID.ToGuid(), previousBlock);
                    if (designerItem == null) return null;
                    return designerItem;
                }
            }
            return null;


        }

        /// <summary>
        /// Copies each parameter whose local name is one of the block's dynamic properties. For an
        /// existing block, an Expression property that already has a value keeps it unless the
        /// incoming value is still non-empty after its surrounding quotes are removed. Example:
        /// "$x+1" stays when the incoming value is "" or two quote marks, and becomes 5 when it is
        /// 5.
        /// </summary>
        private static void SetBlockProperies(Block block, ToolboxItemSettings itemSettings, bool isNew)
        {

            foreach (var parameter in block.Parameters)
            {

                if (itemSettings.DynamicProperties.ContainsKey(parameter.Name.LocalName))
                {
                    var value = itemSettings.DynamicProperties[parameter.Name.LocalName];
                    var prop = itemSettings.Properties.FirstOrDefault(prop => prop.Name == parameter.Name.LocalName);
                    // New blocks, non-Expression properties and empty expressions always take the
                    // incoming value.
                    if (isNew || prop.Type != "Expression" || prop.Value.IsEmpty() || (!parameter.Value.IsEmpty() && !parameter.Value.TrimStart('\"').TrimEnd('\"').IsEmpty()))
                    {
                        value = itemSettings.SetPropertyValue(prop, parameter.Value);
                        itemSettings.DynamicProperties[parameter.Name.LocalName] = value;
                        // For multi-select enums the raw parameter text is also stored as the
                        // selected value on the converted object.
                        if (prop.Type == "EnumMulti")
                        {
                            if (value is Avalonia.PropertyGrid.ToolboxItem.EnumMultiType enumMultiType)
                            {
                                enumMultiType.SelectedValue = parameter.Value;
                            }
                        }
                    }
                }

            }

            // Selectors are replaced only when the block provides one and the item has a matching
            // dynamic property.
            if (block.blockSelector != null && itemSettings.DynamicProperties.ContainsKey("Selector"))
            {
                itemSettings.DynamicProperties["Selector"] = block.blockSelector.ToSelector();
            }
            if (block.blockSelector2 != null && itemSettings.DynamicProperties.ContainsKey("Selector2"))
            {
                itemSettings.DynamicProperties["Selector2"] = block.blockSelector2.ToSelector();
            }
        }
        /// <summary>
        /// When the canvas cannot center the block now, it is kept in PostSelectBlock.
        /// </summary>
        internal void BlockCenter(DesignerItem block)
        {
            if (!DesignerCanvas.BlockCenter(block, false))
                PostSelectBlock = block;
        }

        /// <summary>
        /// Lets the canvas rebuild blocks and connections from the XML; if it had to give any block
        /// a new ID the file item is flagged for saving, and the changed flag is cleared either
        /// way.
        /// </summary>
        public void RestoreDiagramFromXElement(XElement root, bool generateNewId)
        {
            DesignerCanvas.IsFastLoad = IsFastLoad;
            DesignerCanvas.RestoreDiagramFromXElement(root, generateNewId, out int countNewIdBlock);
            // New IDs differ from what the file holds, so the file must be written again to keep
            // them.
            if (countNewIdBlock > 0)
                FileItem.NeedSave = true;
            SetChanged(false);
        }




        /// <summary>
        /// Returns the canvas's template XML of the current selection.
        /// </summary>
        public XElement Copy()
        {
            return DesignerCanvas.CopyTemplate();
        }

        /// <summary>
        /// Pastes a template at the canvas origin and adds its variables whose names are not taken
        /// yet, each with the duplicate-name rule. Pushing is not disabled here, so the canvas and
        /// variable changes push snapshots of their own before the final one.
        /// </summary>
        public async void PasteTemplate(Template template)
        {
            try
            {
                DesignerCanvas.UpdateLayout();
                // new Point() is (0,0): pasted templates start at the canvas origin, unlike
                // dropped ones, which use the drop position.
                await DesignerCanvas.PasteTemplate(template.Diagram, new Point());

                foreach (var property in template.Properties)
                {

                    if (!this.Properties.Any(d => d.Name == property.Name))
                    {
                        property.AddValidationRule("Name", () => !this.Properties.Where(p => p != property).Any(p => p.Name.Equals(property.Name)), Resources.DuplicatesNameMessage);
                        this.Properties.Add(property);
                    }
                }
                // Records the complete state after the template and its variables were added.
                PushToUndoList();
            }
            catch
            {

            }
        }
        #endregion
        #region Internal methods

        /// <summary>
        /// Refreshes the selected block's fields and marks the document changed; with no selection
        /// nothing happens.
        /// </summary>
        public void UpdateSelectedDesignerItem()
        {
            var item = SelectedBlock;
            if (item != null)
            {
                item.UpdateFields();
                SetChanged();
            }
        }



        /// <summary>
        /// Goes through the IsChanged setter, so it also drives the version counter and the
        /// auto-save timer; a true value also refreshes the project statistics.
        /// </summary>
        public void SetChanged(bool changed = true)
        {
            IsChanged = changed;
            OnChangedHeader();

            if (IsChanged)
            {
                App.MainModel.UpdateStatProject();
            }
        }
        /// <summary>
        /// Same as SetChanged but skips the project statistics update.
        /// </summary>
        public void SetChangedFast(bool changed = true)
        {
            IsChanged = changed;
            OnChangedHeader();
        }

        /// <summary>
        /// Starts an asynchronous check for each ProcessContainer block; CheckBlockProcess is async
        /// void, so the loop does not wait for any of them.
        /// </summary>
        internal void CheckBlocksProcess()
        {
            try
            {
                foreach (var block in this.Blocks)
                {
                    if (block.InternalName == "ProcessContainer")
                    {
                        CheckBlockProcess(block);
                    }
                }
            }
            catch
            {

            }

        }
        /// <summary>
        /// Makes sure the diagram named by a ProcessContainer block is reachable from the project:
        /// if no project diagram has that file name (compared case-insensitively, extension
        /// included), and the DiagramName property with its quotes removed names an existing file,
        /// that file is added to the project as a link.
        /// </summary>
        async void CheckBlockProcess(DesignerItem block)
        {
            try
            {
                if (block.ToolboxItemSettings != null)
                {
                    var pVal = await block.ToolboxItemSettings.GetNestedDiagramName();
                    if (string.IsNullOrEmpty(pVal))
                        return;
                    // A name given as an expression is only known at run time, so there is nothing
                    // to look up.
                    if (pVal == "{{{IsExpression}}}")
                        return;
                    FileInfo fileFound = null;
                    // Without an owner project the empty array makes every name count as not
                    // found.
                    foreach (var diagramItem in OwnerProject?.Diagrams ?? new ProjectFileItem[] { })
                    {
                        if (diagramItem.Diagram.ThisPath.Name.ToLower() == pVal.ToLower())
                        {
                            fileFound = diagramItem.Diagram.ThisPath;
                            break;
                        }
                    }
                    if (fileFound != null) return;

                    // The DiagramName value may be quoted; the quotes are trimmed before it is
                    // used as a path.
                    var file1 = new FileInfo($"{block.ToolboxItemSettings.DynamicProperties["DiagramName"]}".Trim('\"'));
                    if (file1.Exists)
                    {
                        OwnerProject?.AddLinkForDiagram(file1);
                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// True when any ProcessContainer block calls the diagram named verName, compared without
        /// extension and case-sensitively. The catch is outside the loop, so a failure on one block
        /// ends the search with false.
        /// </summary>
        internal bool ChechCallDiagram(string verName)
        {
            try
            {
                var blocks = Blocks.ToArray();
                foreach (var block in blocks)
                {
                    if (block.InternalName == "ProcessContainer")
                    {
                        // Example: a DiagramName of "Sub.x" in quotes becomes Sub.x, then Sub, and
                        // matches verName "Sub".
                        if (($"{block.ToolboxItemSettings.DynamicProperties["DiagramName"]}".Trim('\"').GetNameWithoutExtension()) == verName)
                        {
                            return true;
                        }
                    }
                }
            }
            catch
            {

            }
            return false;
        }


        /// <summary>
        /// Drops a point connector at the last pointer position on the canvas; with no recorded
        /// position nothing happens.
        /// </summary>
        public void OnAddConnector()
        {
            try
            {
                var point = App.MainModel.DesignerPointerPoint;
                if (point != null)
                {
                    var itemSettings = App.MainModel.Toolbox.paletteService.CloneItemByInternalName("PointConnector");
                    this.DesignerCanvas.AddDropBlock(itemSettings, point.Value);
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Adds a point connector at the given point and returns it, or null on failure.
        /// </summary>
        public DesignerItem AddConnectorPoint(Point point)
        {
            try
            {
                var itemSettings = App.MainModel.Toolbox.paletteService.CloneItemByInternalName("PointConnector");
                return this.DesignerCanvas.AddDropBlock(itemSettings, point, false);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Asks first; only a Yes runs the automatic layout.
        /// </summary>
        public async void OnAutoPlacementBlocks()
        {
            try
            {
                var result = await MessageBox.MessageQuestion(App.ThisMainWindow, Resources.AutoPlacementBlocksQuation);
                if (result != ButtonResult.Yes) return;

                OnAutoPlacementBlocksProcessed();
            }
            catch
            {

            }

        }
        /// <summary>
        /// Lays out the blocks in two passes, Start and then StartDragon, and afterwards centers
        /// the Start block.
        /// </summary>
        public void OnAutoPlacementBlocksProcessed()
        {
            try
            {
                // Snapshot before any block moves, so the whole layout is one undo step.
                PushToUndoList();
                var auto = new ClassAutoPlacement(this);
                auto.Start();
                App.DoEvents(10);
                auto.StartDragon();
                SetChanged();
                // Background priority lets the layout changes be processed before the Start block
                // is centered.
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    ShowStartBlock();
                }, DispatcherPriority.Background);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs only the StartDragon pass, after confirmation, with one snapshot taken before it.
        /// </summary>
        public async void OnAutoConnectDragonBlocks()
        {
            try
            {
                var result = await MessageBox.MessageQuestion(App.ThisMainWindow, Resources.AutoConnectDragonBlocksQuation);
                if (result != ButtonResult.Yes) return;
                PushToUndoList();

                var auto = new ClassAutoPlacement(this);
                auto.StartDragon();
                SetChanged();

            }
            catch
            {

            }

        }

        /// <summary>
        /// The connections found by the canvas are not needed here and are discarded.
        /// </summary>
        internal DesignerItem GetEnabledConnectedItemIfNeed(DesignerItem block)
        {
            return this.DesignerCanvas.GetEnabledConnectedItemIfNeed(block, out Connection[] conns);
        }
        internal void OnZoomAdd()
        {
            try
            {
                this.View?.OnZoomAdd();
            }
            catch
            {

            }
        }

        internal void OnZoomSubtract()
        {
            try
            {
                this.View?.OnZoomSubtract();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Centers the first enabled Start block; disabled Start blocks are passed over.
        /// </summary>
        internal void ShowStartBlock()
        {
            try
            {
                App.DoEvents(10);
                foreach (var block in this.Blocks)
                {
                    if (block.InternalName == "Start" && block.IsEnabled)
                    {
                        DesignerCanvas.BlockCenter(block);
                        break;
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Saves to the diagram's own path.
        /// </summary>
        public void ExportToFileDirect()
        {
            ExportToFile(ThisPath.FullName);
        }
        /// <summary>
        /// Writes nothing while the diagram is not a diagram, has no blocks or has not been loaded
        /// yet (IsFastLoad). Otherwise it stops the auto-save timer, lets the project keep a
        /// backup, writes the file, moves the file item when the path changed, and clears the
        /// changed flag.
        /// </summary>
        public void ExportToFile(string fileName)
        {
            try
            {
                // An empty canvas is never saved, which keeps a diagram that failed to load from
                // overwriting its file.
                if (!IsDiagram) return;
                if (Blocks.Count() == 0) return;
                if (IsFastLoad) return;

                // Stopped first so an auto-save cannot fire in the middle of the save.
                TimerAutoSave?.Stop();
                SaveForced = false;

                // The backup is taken before the file is overwritten.
                this.OwnerProject?.SaveBackup(fileName, Globals.Variables.DiagramExtension, IsNotInProject);
                SaveToFile(fileName);
                // Saving under another path moves the project's file item to that path (a diagram
                // outside the project goes to the project that holds its item).
                if (this.FileItem != null && ThisPath.FullName != fileName)
                {
                    (this.OwnerProject ?? App.MainModel?.GetSelectedProjectContext(true))?.MoveFileItem(FileItem, fileName);
                }


                // Clearing the flag advances the version counter and, through ControlAutoSave,
                // deletes the "~" auto-save copy.
                SetChanged(false);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Deletes everything except one Start block: all items are selected, the first Start block
        /// found is deselected and the rest of the selection is deleted.
        /// </summary>
        internal void Clear()
        {
            try
            {
                DesignerCanvas.SelectionService.ClearSelection();
                // Only the first Start block is spared; any further Start block is deleted with
                // the rest.
                DesignerCanvas.SelectionService.SelectAll();
                foreach (var item in DesignerCanvas.SelectionService.CurrentSelection)
                {
                    var designer = item as DesignerItem;
                    if (designer is not null && designer.InternalName == "Start")
                    {
                        // Leaving the loop right after removing matters, since it ends the
                        // enumeration of the selection being changed.
                        DesignerCanvas.SelectionService.RemoveFromSelection(designer);
                        break;
                    }
                }
                DesignerCanvas.DeleteCurrentSelection();

            }
            catch
            {

            }
        }

        /// <summary>
        /// When enabled, adds a DescriptionItem to the right of each block that has a description,
        /// 1.5 times the block's width, the same height and on top of everything; when disabled,
        /// removes every DescriptionItem from the canvas.
        /// </summary>
        internal void OnAlwaysShowToolTip()
        {
            try
            {
                if (AlwaysShowToolTip)
                {
                    foreach (var block in this.Blocks.ToArray())
                    {
                        if (block.IsDescription)
                        {
                            // Example: a block at (100,50) of 200x80 gets a description at
                            // (300,50) of 300x80.
                            var descriptionItem = new DescriptionItem();
                            descriptionItem.Description = block.Description;
                            DesignerCanvas.Children.Add(descriptionItem);
                            var rect = block.GetRect();
                            descriptionItem.SetLeft(rect.Left + rect.Width);
                            descriptionItem.SetTop(rect.Top);
                            // The description is half again as wide as its block so that longer
                            // text fits.
                            descriptionItem.Width = rect.Width + rect.Width / 2;
                            descriptionItem.Height = rect.Height;
                            descriptionItem.SetZIndex(int.MaxValue);
                        }
                    }
                }
                else
                {
                    // A copy is iterated because removing children changes the live Descriptions
                    // query.
                    foreach (var block in this.Descriptions.ToArray())
                    {
                        DesignerCanvas.Children.Remove(block);
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// A target path left by project creation is used once without a dialog and then cleared;
        /// otherwise a save picker offers the diagram extension or all files. The chosen folder is
        /// remembered as PreviousDirectory.
        /// </summary>
        public async Task ExportToFileAs()
        {
            // The pending path is cleared after use so the next "save as" shows the dialog again.
            if (App.MainModel.CreateProject_FullPathDiagram.IsNotEmpty())
            {
                Infrastructure.Settings.Instance.PreviousDirectory = Path.GetDirectoryName(App.MainModel.CreateProject_FullPathDiagram);
                ExportToFile(App.MainModel.CreateProject_FullPathDiagram);
                App.MainModel.CreateProject_FullPathDiagram = "";
                return;
            }

            var ext = Globals.Variables.DiagramExtension;
            var sf = new FilePickerSaveOptions();
            sf.Title = Resources.SaveDiagramAs;
            sf.DefaultExtension = "." + ext;
            sf.SuggestedFileName = ShortDisplayName;
            List<FilePickerFileType> types = new List<FilePickerFileType>();
            types.Add(new FilePickerFileType(Resources.DiagramFiles)
            {
                Patterns = new[] { "*." + ext },
                MimeTypes = new[] { "*/*" }
            });
            types.Add(new FilePickerFileType(Resources.AllFiles)
            {
                Patterns = new[] { "*.*" },
                MimeTypes = new[] { "*/*" }
            });
            sf.FileTypeChoices = types.ToArray();
            // A cancelled dialog returns null and nothing is saved.
            var theFile = await App.ThisMainWindow.StorageProvider.SaveFilePickerAsync(sf);
            if (theFile != null)
            {
                var fileName = theFile.GetPath();
                Infrastructure.Settings.Instance.PreviousDirectory = Path.GetDirectoryName(fileName);
                ExportToFile(fileName);
            }
        }
        /// <summary>
        /// Replaces a block with a fresh palette copy at the same ID, keeping its property values,
        /// geometry and connections. Point connectors, comments and to-do blocks only take the new
        /// friendly name and version in place. Connections are stored as block ID plus connector
        /// name, because the old connector objects go away with the old block.
        /// </summary>
        private void UpdateBlock(DesignerItem oldBlock, ToolboxItemSettings oldItem, ToolboxItemSettings toolboxItem)
        {
            if (toolboxItem == null)
            {
                return;
            }


            // These kinds are updated in place, so their connections stay untouched.
            if (oldItem.InternalName == "PointConnector" ||
                oldItem.InternalName == "Comment" ||
                oldItem.InternalName == "ToDoBlock")
            {
                oldItem.FriendlyName = toolboxItem.FriendlyName;
                oldItem.Version = toolboxItem.Version;
                return;
            }

            // The selection is cleared because the selected block may be the one removed below.
            DesignerCanvas.SelectionService.ClearSelection();


            if (!paletteService.IsOriginalDisplayName(oldItem.DisplayName))
            {
                // Восстанавливать имя DisplayName
                // можно только если оно было измененно
                toolboxItem.DisplayName = oldItem.DisplayName;
            }

            // Values are copied by name; properties the new version lacks are dropped, and new
            // ones keep their palette defaults.
            foreach (var property in oldItem.Properties)
            {
                var prop = toolboxItem.Properties.FirstOrDefault(p => p.Name == property.Name);
                if (prop != null)
                {
                    prop.Value = property.Value;
                }
            }

            // Called after the old values were copied in, so the item's values are initialized
            // from them.
            toolboxItem.InitValues();
            var designerItemConnectorDecorator = oldBlock.FindName("PART_ConnectorDecorator");
            var connectorsOld = new List<Connector>();
            designerItemConnectorDecorator.GetConnectors(connectorsOld);

            // Every connection on any connector of the old block is recorded with both of its
            // ends, so incoming and outgoing links are both restored.
            var connectionList = (from c in connectorsOld from cn in c.Connections select new
            {
                SourceId = cn.Source.ParentDesignerItem.ID,
                SourceName = cn.Source.Name,
                SinkId = cn.Sink.ParentDesignerItem.ID,
                SinkName = cn.Sink.Name,
                IsVisible = cn.IsVisible
            }).ToList();

            // The old block is removed before the new one with the same ID is added, so ID lookups
            // never see two blocks.
            DesignerCanvas.RemoveItem(oldBlock);
            var item = CreateNewBlockFromOldBlock(oldBlock, toolboxItem);

            if (toolboxItem.ConnectorsSettings != null)
            {
                DesignerCanvas.CreateTemplateForConnectors(item, toolboxItem);
            }

            DesignerCanvas.SetConnectorDecoratorTemplate(item);
            DesignerCanvas.Children.Add(item);
            DesignerCanvas.UpdateLayout();
            // Восстанавливаем соединения
            foreach (var conJoin in connectionList)
            {
                var sourceCon = DesignerCanvas.GetConnector(conJoin.SourceId, conJoin.SourceName);
                var sinkCon = DesignerCanvas.GetConnector(conJoin.SinkId, conJoin.SinkName);
                var ms = 3000;
                // The new block's connectors appear only after its template is applied, so the
                // lookup is retried every 300 ms for about 3 seconds (10 tries). A connection
                // whose connector name no longer exists in the new version is dropped after that.
                while (sourceCon == null || sinkCon == null)
                {
                    App.DoEvents(300);
                    sourceCon = DesignerCanvas.GetConnector(conJoin.SourceId, conJoin.SourceName);
                    sinkCon = DesignerCanvas.GetConnector(conJoin.SinkId, conJoin.SinkName);
                    ms -= 300;
                    if (ms <= 0) break;
                }
                if (sourceCon != null && sinkCon != null)
                {
                    var conn = new Connection(sourceCon, sinkCon);
                    conn.IsVisible = conJoin.IsVisible;
                    DesignerCanvas.Children.Add(conn);
                }

            }
            DesignerCanvas.UpdateLayout();
        }

        /// <summary>
        /// The replacement keeps the old block's ID, size, position, z-index, visibility, parent,
        /// group, enabled state, description and verification flag; NoDelete, Proportional and text
        /// color come from the new settings.
        /// </summary>
        private static DesignerItem CreateNewBlockFromOldBlock(DesignerItem oldBlock, ToolboxItemSettings toolboxItem)
        {
            var width = oldBlock.Width;
            var height = oldBlock.Height;

            var newBlock = new DesignerItem(oldBlock.ID, toolboxItem)
            {
                NoDelete = toolboxItem.NoDelete,
                Proportional = toolboxItem.Proportional,
                Width = width,
                Height = height,
                ParentID = oldBlock.ParentID,
                IsGroup = oldBlock.IsGroup,
                IsEnabled = oldBlock.IsEnabled,
                Description = oldBlock.Description,
                IsPSVerified = oldBlock.IsPSVerified
            };
            newBlock.SetTextColor(toolboxItem.TextColor);

            newBlock.SetLeft(oldBlock.GetLeft()).SetTop(oldBlock.GetTop()).SetZIndex(oldBlock.GetZIndex());
            newBlock.IsVisible = oldBlock.IsVisible;
            return newBlock;
        }

        /// <summary>
        /// Adds a variable with the first free name built from the resource prefix and 1, 2, 3 and
        /// so on. Trying up to Count+1 always finds a free one, since at most Count names can be
        /// taken. Example: with prefix+1 and prefix+3 present, prefix+2 is used.
        /// </summary>
        public void OnAddPropertyCommand()
        {
            string name = "";
            try
            {

                // The loop ends at the first free name; name keeps the last candidate tried.
                for (int i = 1; i <= this.Properties.Count + 1; i++)
                {
                    name = Resources.NewVariable + i;
                    if (this.Properties.FirstOrDefault(p => p.Name == name) is null) break;
                }

                var type = "Number";
                var val = "0";

                // In debug and pause modes new variables are of type Object with an empty default;
                // otherwise they are Number with "0".
                if (Globals.Variables.IsCurrentModeInDebugAndPauseModes)
                {
                    type = "Object";
                    val = "";
                }

                DiagramProperty newProperty = new DiagramProperty()
                {
                    Prefix = "$",
                    Name = name,
                    Type = type,
                    IsGlobal = false,
                    DefaultValue = val
                };
                // The rule reads the live collection, so it also reports a duplicate created by a
                // later rename.
                newProperty.AddValidationRule(nameof(newProperty.Name), () => !this.Properties.Where(p => p != newProperty).Any(p => p.Name.Equals(newProperty.Name)), Resources.DuplicatesNameMessage);

                this.Properties.Add(newProperty);
            }
            catch
            {

            }
        }

        /// <summary>
        /// arr is the list of selected variables. Removing more than one asks first; the selection
        /// then moves to the item before the first removed one, which is -1 when that was the first
        /// item. Each removal pushes its own snapshot through PropertiesChanged.
        /// </summary>
        public async void OnRemovePropertyCommand(object? arr)
        {
#pragma warning disable CS8602 // Разыменование вероятной пустой ссылки.
            try
            {
                var arrList = (IList)arr;
                var dataArr = arrList.Cast<DiagramProperty>().ToList();
                // A single variable is removed without asking.
                if (dataArr.Count > 1)
                {
                    var result = await MessageBox.MessageQuestion(Resources.AskRemoveSelectedProperties, Resources.DiagramDesigner);
                    if (result != ButtonResult.Yes) return;
                }

                int index = -1;
                for (int i = 0; i < dataArr.Count; i++)
                {
                    if (index < 0)
                        index = this.Properties.IndexOf(dataArr[i]);
                    this.Properties.Remove(dataArr[i]);
                }
                // Example: removing items at indexes 2 and 3 selects index 1.
                this.PropertiesSelectedIndex = index - 1;

                SetChanged();

            }
            catch
            {

            }
#pragma warning restore CS8602 // Разыменование вероятной пустой ссылки.

        }

        /// <summary>
        /// Replaces the main model's variable clipboard with copies of the selected variables; an
        /// empty selection leaves the clipboard as it was.
        /// </summary>
        public void OnCopyPropertyCommand(object? arr)
        {
#pragma warning disable CS8602 // Разыменование вероятной пустой ссылки.
            try
            {
                var arrList = (IList)arr;
                var dataArr = arrList.Cast<DiagramProperty>().ToList();

                // Returning before Clear keeps earlier copied variables when nothing is selected.
                if (dataArr.Count == 0) return;
                App.MainModel.ListCopyProperty.Clear();

                for (int i = 0; i < dataArr.Count; i++)
                {
                    App.MainModel.ListCopyProperty.Add(dataArr[i].Copy());
                }
            }
            catch
            {

            }
#pragma warning restore CS8602 // Разыменование вероятной пустой ссылки.

        }

        /// <summary>
        /// Adds every copied variable even if its name already exists; the attached rule then marks
        /// the duplicate as invalid instead of blocking the paste.
        /// </summary>
        public void OnPastePropertyCommand()
        {
            try
            {

                foreach (var property in App.MainModel.ListCopyProperty)
                {
                    DiagramProperty newProperty = new DiagramProperty()
                    {
                        Prefix = "$",
                        Name = property.Name,
                        Type = property.Type,
                        IsGlobal = property.IsGlobal,
                        DefaultValue = property.DefaultValue
                    };
                    // Each paste creates a new object, so the clipboard entries can be pasted
                    // again.
                    newProperty.AddValidationRule(nameof(newProperty.Name), () => !this.Properties.Where(p => p != newProperty).Any(p => p.Name.Equals(newProperty.Name)), Resources.DuplicatesNameMessage);
                    this.Properties.Add(newProperty);
                }
            }
            catch
            {

            }

        }

        /// <summary>
        /// Swaps the variable with the one above it and keeps it selected; the first item or a null
        /// argument does nothing.
        /// </summary>
        public void OnMoveUpPropertyCommand(DiagramProperty? property)
        {


            try
            {
                if (property is null) return;
                var index = this.Properties.IndexOf(property);
                index--;
                if (index < 0) return;

                // Example: the item at index 3 swaps with index 2 and index 2 is selected.
                this.Properties.SwapItem(index, index + 1);
                this.PropertiesSelectedIndex = index;
                SetChanged();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Swaps the variable with the one below it and keeps it selected; the last item does
        /// nothing.
        /// </summary>
        public void OnMoveDownPropertyCommand(DiagramProperty? property)
        {
            try
            {
                if (property is null) return;
                var index = this.Properties.IndexOf(property);
                index++;
                if (index >= this.Properties.Count) return;

                // Example: in a list of 4 the item at index 1 swaps with index 2 and index 2 is
                // selected.
                this.Properties.SwapItem(index - 1, index);
                this.PropertiesSelectedIndex = index;
                SetChanged();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Opens a view window for the variable's value, deserialized according to its type
        /// (DataTable, Hashtable, list of strings or Object); any other type shows GetValue().
        /// Returns true once a window is shown, false if anything fails.
        /// </summary>
        public bool ShowViewLog(DiagramProperty property)
        {
            try
            {

                if (property.Type == nameof(DataTable))
                {
                    var logItem = new LogItem();
                    logItem.MessageBlock = property.Name;
                    // A value that does not deserialize as a DataTable is shown as a plain object
                    // instead.
                    logItem.RawObject = property.DeserializeTo<DataTable>();
                    if (logItem.RawObject == null)
                        logItem.RawObject = property.DeserializeTo<object>();
                    var window = new ViewLogItemWindow();
                    window.ThisItem = logItem;
                    window.Show();
                    return true;
                }
                if (property.Type == nameof(Hashtable))
                {
                    var logItem = new LogItem();
                    logItem.MessageBlock = property.Name;
                    logItem.RawObject = property.DeserializeTo<Hashtable>();
                    var window = new ViewLogItemWindow();
                    window.ThisItem = logItem;
                    window.Show();
                    return true;
                }

                if (property.Type == nameof(List<string>))
                {
                    var logItem = new LogItem();
                    logItem.MessageBlock = property.Name;
                    logItem.RawObject = property.DeserializeToList();
                    var window = new ViewLogItemWindow();
                    window.ThisItem = logItem;
                    window.Show();
                    return true;
                }

                if (property.Type == "Object")
                {
                    var logItem = new LogItem();
                    logItem.MessageBlock = property.Name;
                    logItem.RawObject = property.DeserializeTo<object>();
                    var window = new ViewLogItemWindow();
                    window.ThisItem = logItem;
                    window.Show();
                    return true;
                }
                // Fallback for every other type, for example Number.
                var logItem0 = new LogItem();
                logItem0.MessageBlock = property.Name;
                logItem0.RawObject = property.GetValue();
                var window0 = new ViewLogItemWindow();
                window0.ThisItem = logItem0;
                window0.Show();
                return true;
            }
            catch
            {

            }
            return false;
        }

        /// <summary>
        /// Brings the diagram's blocks up to date with the palette: linked diagrams are skipped,
        /// the file is loaded first if needed, and the palette list can be refreshed before
        /// comparing. All replacements are done with pushing disabled and then recorded as one
        /// snapshot.
        /// </summary>
        public async Task UpdateBlocks(bool isForced, bool isUpdateToolboxList)
        {
            try
            {
                // Linked diagrams are not updated from this project.
                if (FileItem.IsLink) return;

                await this.Reload();
                if (isUpdateToolboxList)
                {
                    this.paletteService.UpdateToolboxList();
                }

                // The finally re-enables pushing even when an update throws, otherwise the undo
                // list would stay disabled.
                this.UndoList.DisablePush();
                try { StartUpdateBlocks(isForced); }
                finally { this.UndoList.EnablePush(); }
                // One undo step covers all the replaced blocks.
                this.PushToUndoList();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Replaces each non-point-connector block whose saved version is older than the palette's,
        /// or every known block when forced is true; Start also counts on any version difference.
        /// The result is logged with the count and the distinct names, e.g. 3 updated blocks of
        /// types If, If and Loop log 3 with "(If, Loop)".
        /// </summary>
        private void StartUpdateBlocks(bool forced = false)
        {
            var updateBlocksList = new List<ToolboxItemSettings>();
            // A copy is needed because UpdateBlock removes and adds canvas children while this
            // loop runs.
            var designerItems = DesignerCanvas.Children.OfType<DesignerItem>().ToArray();
            foreach (var oldBlock in designerItems)
            {
                if (oldBlock.IsPointConnector) continue;
                if (oldBlock.Content is ToolboxItemSettings oldItem)
                {

                    var toolboxItem = paletteService.CloneItemByInternalName(oldItem.InternalName);
                    if (toolboxItem != null)
                    {
                        // Same version rule as FindOldBlocks, so what was reported at load is what
                        // gets updated here.
                        var is1 = oldItem.Version < toolboxItem?.Version || forced;
                        if (toolboxItem.InternalName == "Start")
                        {
                            if (oldItem.Version != toolboxItem?.Version)
                            {
                                is1 = true;
                            }
                        }
                        if (is1)
                        {
                            UpdateBlock(oldBlock, oldItem, toolboxItem);
                            updateBlocksList.Add(toolboxItem);
                        }
                    }
                }
            }

            string str = null;
            if (updateBlocksList.Count > 0)
            {
                // The count includes repeated block types; only the names are de-duplicated.
                var updateStr = updateBlocksList.Select(b => b.DisplayName).Distinct().Aggregate((b1, b2) => b1 + ", " + b2);
                str = "(" + updateStr + ")";

                var message = string.Format(Resources.UpdatedBlockCountMessage, updateBlocksList.Count, str);
                App.MainModel.AddLogMessageFileItem(message, FileItem);
            }
        }

        /// <summary>
        /// Replaces every selected block with its current palette version regardless of version and
        /// logs each one; a failure skips only that block. Pushing stays enabled, so each
        /// replacement goes through the normal canvas change handling.
        /// </summary>
        public void UpdateBlockSelection()
        {
            try
            {
                foreach (var selected in SelectionService.CurrentSelection.OfType<DesignerItem>().ToArray())
                {
                    try
                    {
                        // Blocks unknown to the palette are left as they are.
                        if (selected.Content is ToolboxItemSettings oldItem)
                        {
                            var toolboxItem = paletteService.CloneItemByInternalName(oldItem.InternalName);
                            if (toolboxItem != null)
                            {
                                UpdateBlock(selected, oldItem, toolboxItem);
                                var mess2 = string.Format(Resources.UpdateBlockMessage, selected.DisplayName, InnerHeader);
                                App.MainModel.AddLogMessageInfo(mess2);
                            }
                        }
                    }
                    catch
                    {

                    }
                }

                // The selection is cleared because the old selected objects were replaced by new
                // ones.
                SelectionService.ClearSelection();
                DesignerCanvas.OnChildrenChanged();
                App.MainModel.AddLogMessageInfo(Resources.UpdateDiagramCompleted);
            }
            catch
            {

            }

        }
        #endregion
    }
}
