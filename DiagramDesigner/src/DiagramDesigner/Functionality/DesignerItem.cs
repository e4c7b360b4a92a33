/*
 * A canvas block control that wraps a ToolboxItemSettings object and reflects its settings as
 * Avalonia styled properties (breakpoint, output, collapse, edit mode, thumbnail, description) for
 * the template to bind to. The constructor calls Initialize, which resets every flag and then
 * derives them from the toolbox item's InternalName and fields. Loaded swaps the connector
 * decorator, fills switch captions and queues connection building on the canvas. Pointer and key
 * handlers drive selection and in-place editing through a DesignerCanvas that is looked up lazily
 * from the parent and cached. The Toggle, Set and Edit methods write to the toolbox item first,
 * then mirror the value locally and ask the active tab to refresh the selected item.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Metadata;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Media;
using Avalonia.Threading;
using DiagramDesigner.Controls;
using DiagramDesigner.ViewModels;
using DiagramDesigner.Windows;
using Material.Icons.Avalonia;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ToolboxDesigner.Core;
using ToolboxDesigner.Windows;

namespace DiagramDesigner.Functionality
{

    /// <summary>
    /// The template is expected to supply the four named parts; only PART_ConnectorDecorator is
    /// looked up by name in this class, and GetConnectors throws if it is absent.
    /// </summary>
    [TemplatePart(Name = "PART_DragThumb", Type = typeof(DragThumb))]
    [TemplatePart(Name = "PART_ResizeDecorator", Type = typeof(ContentControl))]
    [TemplatePart(Name = "PART_ConnectorDecorator", Type = typeof(ContentControl))]
    [TemplatePart(Name = "PART_ContentPresenter", Type = typeof(ContentPresenter))]
    public class DesignerItem : ContentControl, ISelectable, IGroupable
    {
        /// <summary>
        /// Exposed read-only through ID and changed only by SetNewID; ToString returns it as well.
        /// </summary>
        private Guid id;
        /// <summary>
        /// Canvas that owns this item. It is resolved from GetParent on first need and cached, so
        /// it stays null until one of the setters or handlers that look it up runs.
        /// </summary>
        private DesignerCanvas _designer;

        public string Caption { get; set; } = string.Empty;
        /// <summary>
        /// These three backing values are used only when Content is not a ToolboxItemSettings;
        /// SetData fills them and the public InternalName, DisplayName and FriendlyName fall back
        /// to them.
        /// </summary>
        private string _InternalName { get; set; } = string.Empty;
        private string _DisplayName { get; set; } = string.Empty;
        private string _FriendlyName { get; set; } = string.Empty;
        public DateTime DateTimeCreated { get; set; } = DateTime.Now;
        public string TextColor { get; set; } = "#FF000000";

        /// <summary>
        /// InternalNames listed here get IsDescriptionEnabled set to false in Initialize, so their
        /// Description never turns IsDescription on.
        /// </summary>
        private string[] IsDescriptionEnabledExclude = { "Comment" };
        public bool IsDescriptionEnabled = true;
        public string ExpressionOnPause { get; set; } = "";

        public Connection? AutoInsertBlockConnection;
        public DesignerItem? AutoReplaceBlockBlock;
        /// <summary>
        /// Cache filled by GetConnectors. DesignerItem_Loaded sets it back to null after replacing
        /// the decorator content, which forces a rebuild from the new connectors.
        /// </summary>
        private List<Connector> Connectors;

        /// <summary>
        /// Per-output counters that are compared by the IsMinEnabledConnected properties and zeroed
        /// by ClearEnabledConnected.
        /// </summary>
        public int EnabledConnectedNext;
        public int EnabledConnectedYes;
        public int EnabledConnectedOut;
        public int EnabledConnectedError;

        /// <summary>
        /// Makes style selectors treat this control and any subclass as DesignerItem.
        /// </summary>
        protected override System.Type StyleKeyOverride => typeof(DesignerItem);
        public Guid ID => id;
        public override string ToString() => $"{ID}";

        public static readonly StyledProperty<Brush> ForegroundColorProperty =
            AvaloniaProperty.Register<DesignerItem, Brush>
                (nameof(ForegroundColor), defaultBindingMode: BindingMode.OneWay);

        public Brush ForegroundColor
        {
            get => GetValue(ForegroundColorProperty);
            set => SetValue(ForegroundColorProperty, value);
        }


        public static readonly StyledProperty<bool> BreakpointProperty =
            AvaloniaProperty.Register<DesignerItem, bool>
                (nameof(Breakpoint), defaultBindingMode: BindingMode.OneWay);


        public static readonly StyledProperty<bool> IsAutoInsertBlockProperty =
            AvaloniaProperty.Register<DesignerItem, bool>
                (nameof(IsAutoInsertBlock), defaultBindingMode: BindingMode.OneWay);

        public static readonly StyledProperty<bool> IsAutoReplaceBlockProperty =
            AvaloniaProperty.Register<DesignerItem, bool>
                (nameof(IsAutoReplaceBlock), defaultBindingMode: BindingMode.OneWay);

        public static readonly StyledProperty<bool> IsEnabledProperty =
            AvaloniaProperty.Register<DesignerItem, bool>
                (nameof(IsEnabled), defaultBindingMode: BindingMode.OneWay);

        public static readonly StyledProperty<bool> IsDescriptionProperty =
             AvaloniaProperty.Register<DesignerItem, bool>
                 (nameof(IsDescription), defaultBindingMode: BindingMode.OneWay);

        public static readonly StyledProperty<string> DescriptionProperty =
            AvaloniaProperty.Register<DesignerItem, string>
                (nameof(Description), defaultBindingMode: BindingMode.OneWay);

        public bool NoDelete { get; set; }

        public bool Proportional { get; set; }

        public bool Breakpoint
        {
            get => GetValue(BreakpointProperty);
            set
            {
                SetValue(BreakpointProperty, value);
                // Every set, including the one made in Initialize, pushes the breakpoint list out
                // through SendBreakpoints.
                App.MainModel.SendBreakpoints();
            }
        }

        public bool IsAutoInsertBlock
        {
            get => GetValue(IsAutoInsertBlockProperty);
            set => SetValue(IsAutoInsertBlockProperty, value);
        }

        public bool IsAutoReplaceBlock
        {
            get => GetValue(IsAutoReplaceBlockProperty);
            set => SetValue(IsAutoReplaceBlockProperty, value);
        }

        public bool IsEnabled
        {
            get => GetValue(IsEnabledProperty);
            set => SetValue(IsEnabledProperty, value);
        }

        public bool IsDescription
        {
            get => GetValue(IsDescriptionProperty);
            set => SetValue(IsDescriptionProperty, value);
        }

        /// <summary>
        /// Setting Description also recomputes IsDescription; it is true only when descriptions are
        /// enabled for this block type and the text is neither null nor empty.
        /// </summary>
        public string Description
        {
            get => GetValue(DescriptionProperty);
            set
            {
                var newValue = value;
                SetValue(DescriptionProperty, newValue);
                IsDescription = IsDescriptionEnabled && !String.IsNullOrEmpty(newValue);
            }
        }

        public bool IsProcessBlock { get; set; }

        public bool IsInvokeCSharpCode { get; set; }

        public bool IsPointConnector { get; set; }

        public static readonly StyledProperty<bool> IsOutPointConnectorProperty =
           AvaloniaProperty.Register<DesignerItem, bool>
               (nameof(IsOutPointConnector), defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Starts as true for toolbox-backed items in Initialize; UpdatePointConnector sets it to
        /// true only while the point connector has no outgoing connection.
        /// </summary>
        public bool IsOutPointConnector
        {
            get => GetValue(IsOutPointConnectorProperty);
            set => SetValue(IsOutPointConnectorProperty, value);
        }        
        
        public bool IsInvokePythonCode { get; set; }

        public bool IsInvokeJavaCode { get; set; }
        public bool IsInvokeJavaScriptCode { get; set; }
        public bool IsInvokeVBCode { get; set; }

        public bool IsInvokeShowWindow { get; set; }

        public bool IsRobotEditArgument { get; set; }

        public bool IsUseExtendedButton { get; set; }

        public string CaptionExtendedButton { get; set; }

        public static readonly StyledProperty<bool> SwitchProjectVersion125Property =
           AvaloniaProperty.Register<DesignerItem, bool>
               (nameof(SwitchProjectVersion125), defaultBindingMode: BindingMode.OneWay);

        public bool SwitchProjectVersion125
        {
            get => GetValue(SwitchProjectVersion125Property);
            set => SetValue(SwitchProjectVersion125Property, value);
        }

        public static readonly StyledProperty<bool> IsThumbImageProperty =
            AvaloniaProperty.Register<DesignerItem, bool>
                (nameof(IsThumbImage), defaultBindingMode: BindingMode.OneWay);

        public bool IsThumbImage
        {
            get => GetValue(IsThumbImageProperty);
            set => SetValue(IsThumbImageProperty, value);
        }


        public static readonly StyledProperty<Guid> ThumbImageIDProperty =
                    AvaloniaProperty.Register<DesignerItem, Guid>
                        (nameof(ThumbImageID), defaultBindingMode: BindingMode.OneWay);

        public Guid ThumbImageID
        {
            get => GetValue(ThumbImageIDProperty);
            set => SetValue(ThumbImageIDProperty, value);
        }


        public static readonly StyledProperty<bool> IsPSVerifiedProperty =
                    AvaloniaProperty.Register<DesignerItem, bool>
                        (nameof(IsPSVerified), defaultBindingMode: BindingMode.OneWay);

        public bool IsPSVerified
        {
            get => GetValue(IsPSVerifiedProperty);
            set => SetValue(IsPSVerifiedProperty, value);
        }


        public static readonly StyledProperty<bool> IsOutputProperty =
                    AvaloniaProperty.Register<DesignerItem, bool>
                        (nameof(IsOutput), defaultBindingMode: BindingMode.OneWay);

        public bool IsOutput
        {
            get => GetValue(IsOutputProperty);
            set => SetValue(IsOutputProperty, value);
        }

        public static readonly StyledProperty<bool> IsExpressionOnPauseProperty =
                    AvaloniaProperty.Register<DesignerItem, bool>
                        (nameof(IsExpressionOnPause), defaultBindingMode: BindingMode.OneWay);

        public bool IsExpressionOnPause
        {
            get => GetValue(IsExpressionOnPauseProperty);
            set => SetValue(IsExpressionOnPauseProperty, value);
        }

        public static readonly StyledProperty<string> CollapsedBlockTextProperty =
            AvaloniaProperty.Register<DesignerItem, string>
                (nameof(CollapsedBlockText), defaultBindingMode: BindingMode.OneWay);

        public string CollapsedBlockText
        {
            get => GetValue(CollapsedBlockTextProperty);
            set => SetValue(CollapsedBlockTextProperty, value);
        }

        public static readonly StyledProperty<bool> IsCollapsedEnabledProperty =
            AvaloniaProperty.Register<DesignerItem, bool>
                (nameof(IsCollapsedEnabled), defaultBindingMode: BindingMode.OneWay);

        public bool IsCollapsedEnabled
        {
            get => GetValue(IsCollapsedEnabledProperty);
            set => SetValue(IsCollapsedEnabledProperty, value);
        }

        public static readonly StyledProperty<bool> IsCollapsedBlockProperty =
                    AvaloniaProperty.Register<DesignerItem, bool>
                        (nameof(IsCollapsedBlock), defaultBindingMode: BindingMode.OneWay);

        public bool IsCollapsedBlock
        {
            get => GetValue(IsCollapsedBlockProperty);
            set => SetValue(IsCollapsedBlockProperty, value);
        }

        public static readonly StyledProperty<bool> IsSwapYesNoEnabledProperty =
                    AvaloniaProperty.Register<DesignerItem, bool>
                        (nameof(IsSwapYesNoEnabled), defaultBindingMode: BindingMode.OneWay);

        public bool IsSwapYesNoEnabled
        {
            get => GetValue(IsSwapYesNoEnabledProperty);
            set => SetValue(IsSwapYesNoEnabledProperty, value);
        }        

        public static readonly StyledProperty<bool> IsEditModeProperty =
            AvaloniaProperty.Register<DesignerItem, bool>
                (nameof(IsEditMode), defaultBindingMode: BindingMode.OneWay);

        public bool IsEditMode
        {
            get => GetValue(IsEditModeProperty);
            set => SetValue(IsEditModeProperty, value);
        }


        public static readonly StyledProperty<Guid> ParentIDProperty =
            AvaloniaProperty.Register<DesignerItem, Guid>
                (nameof(ParentID), defaultBindingMode: BindingMode.OneWay);

        public Guid ParentID
        {
            get => GetValue(ParentIDProperty);
            set => SetValue(ParentIDProperty, value);
        }
        
        public static readonly StyledProperty<bool> IsGroupProperty =
            AvaloniaProperty.Register<DesignerItem, bool>
                (nameof(IsGroup), defaultBindingMode: BindingMode.OneWay);

        public bool IsGroup
        {
            get => GetValue(IsGroupProperty);
            set => SetValue(IsGroupProperty, value);
        }



        public static readonly StyledProperty<bool> IsSelectedProperty =
            AvaloniaProperty.Register<DesignerItem, bool>(nameof(IsSelected), defaultBindingMode: BindingMode.OneWay);


        /// <summary>
        /// The setter repaints the whole canvas after every change, so whatever the canvas draws
        /// for the selection follows the new state at once.
        /// </summary>
        public bool IsSelected
        {
            get => GetValue(IsSelectedProperty);

            set
            {
                SetValue(IsSelectedProperty, value);
                // The canvas is looked up here as well as in the pointer handlers, because
                // selection can be changed before any pointer event on this item.
                if (_designer is null)
                    _designer = this.GetParent() as DesignerCanvas;
                _designer?.InvalidateVisual();
            }
        }


        public static readonly StyledProperty<bool> IsHighlightAsOutProperty =
            AvaloniaProperty.Register<DesignerItem, bool>(nameof(IsHighlightAsOut), defaultBindingMode: BindingMode.OneWay);


        public bool IsHighlightAsOut
        {
            get => GetValue(IsHighlightAsOutProperty);
            set => SetValue(IsHighlightAsOutProperty, value);
        }


        public static readonly StyledProperty<bool> IsCurrentFindBlockProperty =
            AvaloniaProperty.Register<DesignerItem, bool>(nameof(IsCurrentFindBlock), defaultBindingMode: BindingMode.OneWay);

        public bool IsCurrentFindBlock
        {
            get => GetValue(IsCurrentFindBlockProperty);
            set => SetValue(IsCurrentFindBlockProperty, value);
        }


        /// <summary>
        /// Read and written through the static Get and Set helpers below, on any Visual rather than
        /// only on a DesignerItem.
        /// </summary>
        public static readonly StyledProperty<ControlTemplate> DragThumbTemplateProperty =
            AvaloniaProperty.Register<DesignerItem, ControlTemplate>("DragThumbTemplate", defaultBindingMode: BindingMode.OneWay);

        public static ControlTemplate GetDragThumbTemplate(Visual element) => element.GetValue(DragThumbTemplateProperty);
        public static void SetDragThumbTemplate(Visual element, ControlTemplate value) => element.SetValue(DragThumbTemplateProperty, value);



        public static readonly StyledProperty<ContentControl> ConnectorDecoratorTemplateProperty =
            AvaloniaProperty.Register<DesignerItem, ContentControl>("ConnectorDecoratorTemplate", defaultBindingMode: BindingMode.OneWay);

        public static ContentControl GetConnectorDecoratorTemplate(Visual element) => element.GetValue(ConnectorDecoratorTemplateProperty);

        /// <summary>
        /// The supplied control has clipping switched off before it is stored, so connectors placed
        /// outside its bounds stay visible. A null value throws here.
        /// </summary>
        public static void SetConnectorDecoratorTemplate(Visual element, ContentControl value)
        {
            value.ClipToBounds = false;
            element.SetValue(ConnectorDecoratorTemplateProperty, value);
        }


        public bool IsDragConnectionOver
        {
            get => GetValue(IsDragConnectionOverProperty);
            set => SetValue(IsDragConnectionOverProperty, value);
        }

        public static readonly StyledProperty<bool> IsDragConnectionOverProperty =
            AvaloniaProperty.Register<DesignerItem, bool>(nameof(IsDragConnectionOver), defaultBindingMode: BindingMode.OneWay);


        /// <summary>
        /// Content must be assigned before Initialize, because Initialize reads it to derive the
        /// block flags and the thumbnail.
        /// </summary>
        public DesignerItem(Guid _id, object content, bool isFastLoad = false)
        {
            id = _id;
            Content = content;
            Initialize(isFastLoad);
            ClipToBounds = false;
        }


        /// <summary>
        /// Null whenever Content is anything other than a ToolboxItemSettings.
        /// </summary>
        public ToolboxItemSettings ToolboxItemSettings => Content as ToolboxItemSettings;


        /// <summary>
        /// The counter is treated as the minimum when it is less than or equal to each of the other
        /// three, so ties make several of these properties true. Example: Next=1, Yes=1, Out=2,
        /// Error=3 gives true for Next and Yes and false for Out and Error.
        /// </summary>
        public bool IsMinEnabledConnectedNext
        {
            get
            {
                if (EnabledConnectedNext > EnabledConnectedYes)
                    return false;
                if (EnabledConnectedNext > EnabledConnectedOut)
                    return false;
                if (EnabledConnectedNext > EnabledConnectedError)
                    return false;
                return true;
            }
        }

        public bool IsMinEnabledConnectedYes
        {
            get
            {
                if (EnabledConnectedYes > EnabledConnectedNext)
                    return false;
                if (EnabledConnectedYes > EnabledConnectedOut)
                    return false;
                if (EnabledConnectedYes > EnabledConnectedError)
                    return false;
                return true;
            }
        }

        public bool IsMinEnabledConnectedOut
        {
            get
            {
                if (EnabledConnectedOut > EnabledConnectedYes)
                    return false;
                if (EnabledConnectedOut > EnabledConnectedNext)
                    return false;
                if (EnabledConnectedOut > EnabledConnectedError)
                    return false;
                return true;
            }
        }

        public bool IsMinEnabledConnectedError
        {
            get
            {
                if (EnabledConnectedError > EnabledConnectedYes)
                    return false;
                if (EnabledConnectedError > EnabledConnectedOut)
                    return false;
                if (EnabledConnectedError > EnabledConnectedNext)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Zeroes all four counters, which makes every IsMinEnabledConnected property true until
        /// they are counted again.
        /// </summary>
        public void ClearEnabledConnected()
        {
            EnabledConnectedNext = 0;
            EnabledConnectedYes = 0;
            EnabledConnectedOut = 0;
            EnabledConnectedError = 0;
        }


        /// <summary>
        /// Every flag is reset to its default first, so an item without toolbox content ends up
        /// with plain defaults. Only then are the type flags derived from the toolbox item's
        /// InternalName.
        /// </summary>
        public void Initialize(bool isFastLoad)
        {

            Loaded += DesignerItem_Loaded;
            Name = "designerItem";
            Focusable = false;

            SetTextColor("#FF000000");
            IsEnabled = true;
            Description = "";
            IsPSVerified = true;
            IsOutput = false;

            IsProcessBlock = false;
            IsInvokeCSharpCode = false;
            IsInvokePythonCode = false;
            IsInvokeJavaCode = false;
            IsInvokeJavaScriptCode = false;
            IsInvokeVBCode = false;
            IsInvokeShowWindow = false;
            IsRobotEditArgument = false;
            IsUseExtendedButton = false;
            IsCollapsedEnabled = false;
            IsSwapYesNoEnabled = false;

            IsHighlightAsOut = false;
            IsCurrentFindBlock = false;
            CaptionExtendedButton = "";
            CollapsedBlockText = "";
            // Copied once from the main model at creation; later changes on the model do not reach
            // items that already exist.
            SwitchProjectVersion125 = App.MainModel.SwitchProjectVersion125;

            if (Content is ToolboxItemSettings toolbox)
            {

                // Palette correction and the theme are applied before any flag is derived, so the
                // flags read the corrected settings.
                App.MainModel.Toolbox.paletteService.CorrectToolbox(ref toolbox);
                App.cThemeManager.Apply(ref toolbox);

                IsPointConnector = (toolbox.InternalName == "PointConnector");
                IsOutPointConnector = true;
                IsProcessBlock = (toolbox.InternalName == "ProcessContainer");
                IsInvokeCSharpCode = (toolbox.InternalName == "InvokeCSharpCode");                
                IsInvokePythonCode = (toolbox.InternalName == "InvokePythonCode");
                IsInvokeJavaCode = (toolbox.InternalName == "InvokeJavaCode");
                IsInvokeJavaScriptCode = (toolbox.InternalName == "InvokeJavaScriptCode");
                IsInvokeVBCode = (toolbox.InternalName == "InvokeVBCode");
                IsInvokeShowWindow = (toolbox.InternalName == "InvokeShowWindow");
                IsRobotEditArgument = (toolbox.InternalName == "StartBackgroundRobot");
                IsExpressionOnPause = toolbox.IsExpressionOnPause;
                // Only the two container kinds named here can collapse; IsCollapsedBlock still
                // comes from the stored toolbox value.
                IsCollapsedEnabled = (toolbox.InternalName == "CollapseContainer" || toolbox.InternalName == "TryCatchContainer");
                IsCollapsedBlock = toolbox.IsCollapsedBlock;
                IsSwapYesNoEnabled = CheckSwapYesNo(toolbox);

                // This assignment goes through the Breakpoint setter and so also triggers
                // SendBreakpoints.
                Breakpoint = toolbox.Breakpoint;
                // IsDescriptionEnabled is updated before Description is assigned again, so the
                // Description setter recomputes IsDescription with the flag for this block type.
                IsDescriptionEnabled = !IsDescriptionEnabledExclude.Contains(toolbox.InternalName);
                Description = "";
            }
            // Runs for every item, but SetThumbImage returns at once when Content is not a
            // ToolboxItemSettings.
            SetThumbImage();
        }




        /// <summary>
        /// Определяет может ли блок иметь соединения Да/Нет
        /// </summary>
        /// <param name="toolbox"></param>
        /// <returns></returns>
        private bool CheckSwapYesNo(ToolboxItemSettings toolbox)
        {
            // A block qualifies only when it has connectors named both "Yes" and "No". Any
            // exception, such as a null ConnectorsSettings list, is caught and the result is
            // false.
            try
            {
                bool isNo = false;
                bool isYes = false;
                foreach(var c in toolbox.ConnectorsSettings)
                {
                    if (c.Name == "No")
                        isNo = true;

                    if (c.Name == "Yes")
                        isYes = true;
                }
                if (isNo & isYes)
                    return true;
            }
            catch { }
            return false;
        }




        /// <summary>
        /// TextColor keeps the given string even when Color.Parse rejects it; in that case only the
        /// brush falls back to black.
        /// </summary>
        public void SetTextColor(string strColor)
        {
            try
            {
                TextColor = strColor;
                ForegroundColor = new SolidColorBrush(Color.Parse(strColor), 1);
            }
            catch
            {
                ForegroundColor = Brushes.Black.ToBrush();
            }
        }



        /// <summary>
        /// Only the first property named "ThumbImage" is considered. If its value does not parse as
        /// a Guid, ThumbImageID and IsThumbImage keep their previous values, and the loop ends
        /// either way.
        /// </summary>
        public void SetThumbImage()
        {
            if (!(Content is ToolboxItemSettings toolbox))
                return;
            foreach (var p in toolbox.Properties)
            {
                if (p.Name == "ThumbImage")
                {
                    try
                    {
                        ThumbImageID = Guid.Parse(p.Value);
                        IsThumbImage = true;
                    }
                    catch
                    {
                        ;
                    }
                    return;
                }
            }
        }



        /// <summary>
        /// A double tap turns on edit mode. The event is marked handled only on that switch, so a
        /// double tap that arrives during edit mode keeps routing.
        /// </summary>
        public void toDoubleTapped(TappedEventArgs e)
        {
            try
            {
                if (!IsEditMode)
                {
                    IsEditMode = true;
                    e.Handled = true;
                }
            }
            catch
            {
            }
        }




        /// <summary>
        /// The item first becomes focusable and takes focus, so OnLostFocus and OnKeyUp can later
        /// end edit mode. If the canvas cannot be found, the selection calls throw and the catch
        /// swallows the press.
        /// </summary>
        public void toPointerPressed(PointerPressedEventArgs e)
        {
            try
            {
                Focusable = true;
                Focus();

                if (_designer is null)
                    _designer = this.GetParent() as DesignerCanvas;



                var keyModifiers = e.KeyModifiers;
                // With Ctrl or Shift held, the item toggles its own membership in the selection.
                // The second else belongs to this modifier test, because the inner if already has
                // its else.
                if (keyModifiers.HasFlag(KeyModifiers.Control) || keyModifiers.HasFlag(KeyModifiers.Shift))
                    // if CTRL pressed toggle selection state
                    if (this.IsSelected)
                        _designer.SelectionService.RemoveFromSelection(this);
                    else
                        _designer.SelectionService.AddToSelection(this);

                else if (!IsSelected)
                {
                    // if this item is not selected, select only this item
                    Focus();
                    // Without modifiers, an unselected item replaces the selection and is brought
                    // to front. An item that is already selected leaves the selection as it is, so
                    // a multi-item selection survives the press.
                    _designer.SelectionService.SelectedBlocking = true;
                    _designer.SelectionService.SelectItem(this);
                    _designer.BringToFront_Executed();
                    e.Handled = true;
                }
            }
            catch { }
        }


        /// <summary>
        /// This work runs on Loaded rather than at construction, because the template parts and the
        /// parent canvas exist only once the item is in the visual tree.
        /// </summary>
        private void DesignerItem_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.Template is not null)
            {
                try
                {
                    // Не факт, что вызов всегда происходил последним, поэтому вызов переносим в Loaded
                    var connectorDecorator_Template = GetConnectorDecoratorTemplate(this);

                    var connectorDecorator = this.FindName("PART_ConnectorDecorator") as ContentControl;

                    if (connectorDecorator is not null && connectorDecorator_Template is not null)
                    {
                        // The decorator's first child must be a Grid. Its children are replaced by
                        // the control from ConnectorDecoratorTemplate, and the connector cache is
                        // dropped so it is rebuilt from the new controls.
                        if (connectorDecorator.GetChild(0) is Grid connectorDecoratorChild)
                        {
                            connectorDecoratorChild.Children.Clear();
                            connectorDecoratorChild.Children.Add(connectorDecorator_Template);
                            Connectors = null;
                        }
                    }
                }
                catch
                {
                }
                // Runs only when a template is present, after the decorator swap, so the
                // SwitchCase captions land on the connectors that are actually shown.
                UpdateFields();
            }

            if (Content is not null)
            {
                // Property changes on the toolbox item trigger re-verification of this block
                // through Toolbox_PropertyChanged.
                if (Content is ToolboxItemSettings toolbox)
                    toolbox.PropertyChanged += Toolbox_PropertyChanged;
            }

            try
            {
                // Both canvas calls are queued on the UI dispatcher instead of run inline, so they
                // happen after the current layout pass. They run in the order queued: connections
                // are created first, then collapsed blocks are applied.
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if (_designer is null)
                        _designer = this.GetParent() as DesignerCanvas;

                    _designer.CreateConnection();
                });
            }
            catch
            {
            }

            try
            {
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if (_designer is null)
                        _designer = this.GetParent() as DesignerCanvas;
                    _designer.CollapsedBlocks();
                });
            }
            catch
            {
            }
        }

        



        /// <summary>
        /// While true, property changes on the toolbox item skip verification. Callers can set it
        /// around bulk edits.
        /// </summary>
        public bool Toolbox_PropertyChangedBlock = false;

        /// <summary>
        /// Verification is skipped for DisplayName changes and for properties whose declared type
        /// is Bool, Enum or EnumMulti; every other change reruns App.PSVerified.Verify on this
        /// item.
        /// </summary>
        private void Toolbox_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (Toolbox_PropertyChangedBlock)
                return;

            if (e.PropertyName=="DisplayName")
                return;

            if (IsPropertyFixed(e.PropertyName))
                return;

            App.PSVerified.Verify(this);

        }





        /// <summary>
        /// Leaving focus ends edit mode unless the pointer is still over the item, so focus shifts
        /// caused by clicks inside the block keep the editor open.
        /// </summary>
        protected override void OnLostFocus(FocusChangedEventArgs e)
        {
            if (!IsPointerOver)
                IsEditMode = false;
            base.OnLostFocus(e);
        }



        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
        }




        protected override void OnKeyUp(KeyEventArgs e)
        {


            if (IsEditMode)
            {
                // Escape, or Enter with exactly the Control modifier, ends edit mode and consumes
                // the key. Ctrl+Shift+Enter does not match, because the modifiers are compared for
                // equality.
                if (e.Key == Key.Escape || (e.Key == Key.Enter && e.KeyModifiers == KeyModifiers.Control))
                {
                    IsEditMode = false;
                    e.Handled = true;
                    return;
                }
            }

            base.OnKeyUp(e);
        }




        /// <summary>
        /// Only toolbox-backed items can be toggled; any other content leaves IsEnabled unchanged.
        /// </summary>
        public void ToggleEnabled()
        {
            try
            {
                if (!(Content is ToolboxItemSettings itemSettings))
                    return;
                IsEnabled = !IsEnabled;
            }
            catch
            {
            }
        }





        /// <summary>
        /// The three name properties read live from the toolbox item when there is one, and
        /// otherwise return the copies stored by SetData.
        /// </summary>
        public string InternalName
        {
            get
            {
                if (!(Content is ToolboxItemSettings itemSettings))
                    return _InternalName;

                return itemSettings.InternalName;
            }
        }
        public string DisplayName
        {
            get
            {
                if (!(Content is ToolboxItemSettings itemSettings))
                    return _DisplayName;

                return itemSettings.DisplayName;
            }
        }
        public string FriendlyName
        {
            get
            {
                if (!(Content is ToolboxItemSettings itemSettings))
                    return _FriendlyName;
                return itemSettings.FriendlyName;
            }
        }



        /// <summary>
        /// Replaces the identity used by ID and ToString; nothing else on the item is touched.
        /// </summary>
        internal void SetNewID(Guid guid)
        {
            this.id = guid;
        }



        /// <summary>
        /// Fills the SwitchCase connector captions from the toolbox item's dynamic properties and
        /// recomputes IsOutput. Any failure is swallowed, which leaves values from earlier runs in
        /// place.
        /// </summary>
        internal void UpdateFields()
        {
            try
            {
                if (!(Content is ToolboxItemSettings toolbox))
                    return;

                if (toolbox.InternalName == "SwitchCase")
                {
                    if (this.FindName("PART_ConnectorDecorator") is ContentControl connectorDecorator)
                    {
                        List<Connector> _Connectors = new List<Connector>();
                        connectorDecorator.GetConnectors(_Connectors);
                        foreach (Connector connector in _Connectors)
                        {
                            if (connector.Name == "Yes1")
                            {
                                // string.Format turns a null condition into an empty string, so a
                                // missing Condition1 shows "[1]" instead of a blank caption; the
                                // same rule applies to connectors Yes2 to Yes5.
                                string Caption = string.Format("{0}", toolbox.DynamicProperties["Condition1"]);
                                if (Caption.Length == 0)
                                    Caption = "[1]";
                                connector.Caption = Caption;
                            }

                            if (connector.Name == "Yes2")
                            {
                                string Caption = string.Format("{0}", toolbox.DynamicProperties["Condition2"]);
                                if (Caption.Length == 0)
                                    Caption = "[2]";
                                connector.Caption = Caption;
                            }

                            if (connector.Name == "Yes3")
                            {
                                string Caption = string.Format("{0}", toolbox.DynamicProperties["Condition3"]);
                                if (Caption.Length == 0)
                                    Caption = "[3]";
                                connector.Caption = Caption;
                            }

                            if (connector.Name == "Yes4")
                            {
                                string Caption = string.Format("{0}", toolbox.DynamicProperties["Condition4"]);
                                if (Caption.Length == 0)
                                    Caption = "[4]";
                                connector.Caption = Caption;
                            }

                            if (connector.Name == "Yes5")
                            {
                                string Caption = string.Format("{0}", toolbox.DynamicProperties["Condition5"]);
                                if (Caption.Length == 0)
                                    Caption = "[5]";
                                connector.Caption = Caption;
                            }
                        }
                    }
                }

                // IsOutput is true only when ReportLevel formats exactly as "Output"; every other
                // value, null included, gives false.
                IsOutput = string.Format("{0}", toolbox.DynamicProperties["ReportLevel"]) == "Output";
            }
            catch { }
        }



        /// <summary>
        /// Flips ReportLevel between "Output" and "Default", with a null selection counted as not
        /// Output, so it becomes "Output". IsOutput itself is not set here; it follows ReportLevel
        /// when UpdateFields runs.
        /// </summary>
        internal void ToggleOutput()
        {
            try
            {
                if (!(Content is ToolboxItemSettings toolboxItem))
                    return;

                if (!(toolboxItem.DynamicProperties["ReportLevel"] is Avalonia.PropertyGrid.ToolboxItem.EnumType reportLevel))
                    return;

                if ((reportLevel.SelectedValue ?? "") == "Output")
                    reportLevel.SelectedValue = "Default";
                else
                    reportLevel.SelectedValue = "Output";

                // The refresh goes through the selected tab, not through this item's own canvas.
                // If no tab is selected, the forced dereference throws and the catch ends the
                // method quietly after the value has already changed.
                var content = App.DesignersTabControl.SelectedContent as DiagramDesigner.Models.TabItem;
                content!.Content.UpdateSelectedDesignerItem();

            }
            catch
            {
            }
        }


        /// <summary>
        /// Despite the toggle wording, this clears the pause flag on both the toolbox item and the
        /// control. The stored expression text is left untouched.
        /// </summary>
        internal void ToggleExpressionOnPause()
        {
            try
            {
                if (!(Content is ToolboxItemSettings toolboxItem))
                    return;

                toolboxItem.IsExpressionOnPause = false;
                IsExpressionOnPause = false;
                var content = App.DesignersTabControl.SelectedContent as DiagramDesigner.Models.TabItem;
                content!.Content.UpdateSelectedDesignerItem();
            }
            catch
            {
            }
        }


        /// <summary>
        /// Passing null flips the current Breakpoint; true or false sets it. Point connectors never
        /// receive breakpoints. The model is written first, then the control, whose setter sends
        /// the updated breakpoint list.
        /// </summary>
        internal void SetBreakpoint(bool? value = null)
        {
            try
            {
                if (IsPointConnector)
                    return;
                if (!(Content is ToolboxItemSettings toolboxItem))
                    return;
                if (value is null)
                    value = !Breakpoint;
                toolboxItem.Breakpoint = (bool)value;
                Breakpoint = (bool)value;
                var content = App.DesignersTabControl.SelectedContent as DiagramDesigner.Models.TabItem;
                content!.Content.UpdateSelectedDesignerItem();

            }
            catch
            {
            }
        }



        /// <summary>
        /// Opens the expression editor as a modal dialog over the main window and reads the result
        /// from the same Expression object after the dialog closes. A non-empty result turns the
        /// pause flag on, and an empty one turns it off.
        /// </summary>
        internal async void EditExpressionOnPause()
        {
            try
            {
                if (!(Content is ToolboxItemSettings toolboxItem))
                    return;

                ExpressionOnPause = toolboxItem.ExpressionOnPause;
                Expression Expression = new Expression(ExpressionOnPause);

                var window = new ExpressionWindow(Expression);
                window.Title = Languages.Properties.Resources.EditExpression;
                await window.ShowDialog(App.ThisMainWindow);
                ExpressionOnPause = Expression.Value;
                toolboxItem.ExpressionOnPause = ExpressionOnPause;
                if (ExpressionOnPause.Length > 0)
                {
                    toolboxItem.IsExpressionOnPause = true;
                    IsExpressionOnPause = true;
                }
                else
                {
                    toolboxItem.IsExpressionOnPause = false;
                    IsExpressionOnPause = false;
                }
                var content = App.DesignersTabControl.SelectedContent as DiagramDesigner.Models.TabItem;
                content!.Content.UpdateSelectedDesignerItem();
            }
            catch
            {
            }
        }





        /// <summary>
        /// The view model is initialized before it becomes DataContext, and the window is shown
        /// without blocking, so this method returns while the window stays open. The Robot variant
        /// below follows the same steps with its own window and model.
        /// </summary>
        internal async void EditProcessBlockArgument()
        {
            try
            {
                if (!(Content is ToolboxItemSettings toolboxItem))
                    return;

                var window = new ProcessEditArgumentWindow();
                var model = new ProcessEditArgumentViewModel(toolboxItem);
                await model.Initialize();
                window.DataContext = model;
                window.Show();
            }
            catch { }
        }



        internal async void EditRobotBlockArgument()
        {
            try
            {
                if (!(Content is ToolboxItemSettings toolboxItem))
                    return;

                var window = new RobotEditArgumentWindow();
                var model = new RobotEditArgumentViewModel(toolboxItem);
                await model.Initialize();
                window.DataContext = model;
                window.Show();
            }
            catch { }
        }



        /// <summary>
        /// Returns true only when a property with this name is declared as Bool, Enum or EnumMulti.
        /// Unknown names, other types and non-toolbox content give false, and a false result lets
        /// the change go on to verification.
        /// </summary>
        bool IsPropertyFixed(string propertyName)
        {
            try
            {
                if (!(Content is ToolboxItemSettings content))
                    return false;

                foreach (Property property in content.Properties)
                {
                    if (property.Name == propertyName)
                    {
                        if (property.Type == "Bool")
                            return true;

                        if (property.Type == "Enum")
                            return true;

                        if (property.Type == "EnumMulti")
                            return true;
                    }
                }
            }
            catch
            {
            }
            return false;
        }




        /// <summary>
        /// Converts a center point to a top-left position from the current actual size. Example: a
        /// center of (200, 100) with a width of 80 and a height of 40 gives left 160 and top 80.
        /// </summary>
        internal void SetPositionCenter(Point center)
        {
            center = new Point(center.X - this.ActualWidth() / 2, center.Y - this.ActualHeight() / 2);
            this.SetLeft(center.X);
            this.SetTop(center.Y);
        }
        internal void SetPosition(Point point)
        {
            this.SetLeft(point.X);
            this.SetTop(point.Y);
        }
        internal void SetPosition(double left, double top)
        {
            this.SetLeft(left);
            this.SetTop(top);
        }

        /// <summary>
        /// The deltas are subtracted, so positive values move the item left and up. Example: left
        /// 100 with deltaX 10 becomes 90.
        /// </summary>
        internal void Move(double deltaX, double deltaY)
        {
            this.SetLeft(this.GetLeft() - deltaX);
            this.SetTop(this.GetTop() - deltaY);
        }



        internal List<Connector> GetConnectors()
        {
            // The connector list is built from the template and cached until Loaded refills the
            // decorator. If the decorator part is missing, the call throws.
            if (Connectors is null)
            {
                Connectors = new List<Connector>();
                (this.FindName("PART_ConnectorDecorator") as ContentControl).GetConnectors(Connectors);
            }
            return Connectors;
        }


        /// <summary>
        /// An empty name returns the first connector; otherwise the first connector with a matching
        /// Name is returned, or null when none matches.
        /// </summary>
        internal Connector? GetConnector(string name)  //ConnectorDragThumb name
        {
            var Connectors = GetConnectors();
            if (Connectors is null)
                return null;
            if (name.IsEmpty() && Connectors.Count > 0)
                return Connectors[0];
            foreach (Connector connector in Connectors)
            {
                if (connector.Name == name)
                {
                    return connector;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first connector with the given orientation, so when several share a side,
        /// list order decides which one is returned.
        /// </summary>
        internal Connector? GetConnector(ConnectorOrientation orientation)
        {
            var Connectors = GetConnectors();
            if (Connectors is null)
                return null;
            foreach (Connector connector in Connectors)
            {
                if (connector.Orientation == orientation)
                {
                    return connector;
                }
            }
            return null;
        }


        /// <summary>
        /// Counts the connections on the single point connector that start from it;
        /// IsOutPointConnector stays true only when that count is zero. Example: two connections
        /// with one sourced here give 1, so the flag becomes false.
        /// </summary>
        internal void UpdatePointConnector()
        {
            try
            {
                if (!IsPointConnector)
                    return;
                var connector = GetConnectors().FirstOrDefault();
                int qtyConn_Out = 0;
                foreach (Connection? c in connector.Connections)
                {
                    if (c.Source == connector)
                        qtyConn_Out++;
                }
                IsOutPointConnector = qtyConn_Out == 0;
            }
            catch { }
        }


        /// <summary>
        /// Stores names for items whose Content is not a ToolboxItemSettings; the name properties
        /// ignore these values while toolbox content is present.
        /// </summary>
        internal void SetData(ToolboxItemSettings toolbox)
        {
            try
            {
                _InternalName = toolbox.InternalName;
                _DisplayName = toolbox.DisplayName;
                _FriendlyName = toolbox.FriendlyName;
            }
            catch
            {
            }
        }



        /// <summary>
        /// Gives each non-empty Image property (except ThumbImage) its own file. The PNG named by
        /// the current value is copied under a new Guid in the project's Images folder, and the
        /// property and its dynamic value are pointed at the copy.
        /// </summary>
        internal void UpdateImageProperties()
        {
            try
            {
                // Uses the project that owns the current tab and falls back to the main project
                // when there is no tab or owner.
                string ImageDir = System.IO.Path.Combine((App.MainModel.CurrentTabItem?.Content?.OwnerProject ?? App.MainModel.Project).ProjectFile.DirectoryName, "Images");
                var ToolboxItemSettings = this.ToolboxItemSettings;
                foreach (var prop in ToolboxItemSettings.Properties)
                {
                    if (prop.Type == "Image" && prop.Name != "ThumbImage" && prop.Value.IsNotEmpty())
                    {
                        try
                        {
                            var SourceFile = System.IO.Path.Combine(ImageDir, prop.Value + ".png");
                            var newGUID = Guid.NewGuid().ToString();

                            var TargetFile = System.IO.Path.Combine(ImageDir, newGUID + ".png");
                            // File.Copy throws when the source PNG is missing. The inner catch
                            // then skips only that property, leaving its value unchanged, and the
                            // loop goes on with the rest.
                            System.IO.File.Copy(SourceFile, TargetFile);

                            prop.Value = newGUID;
                            object value = ToolboxItemSettings.SetPropertyValue(prop, newGUID);
                            ToolboxItemSettings.DynamicProperties[prop.Name] = value;
                            }
                        catch { }
                    }
                }
            }
            catch { }
        }


        internal void toPointerReleased(PointerReleasedEventArgs e)
        {
            // The canvas is told about a selection change only when the extension reports the left
            // button for this release.
            if (e.IsLeftButtonPressed(this))
            {
                if (_designer is null)
                    _designer = this.GetParent() as DesignerCanvas;
                _designer.OnSelectedItemChanged();
            }
        }



        /// <summary>
        /// True only for a toolbox-backed block that has at least one connector oriented Right and
        /// no connector named "Error". An Error connector ends the scan with false even if a Right
        /// connector was already seen.
        /// </summary>
        internal bool CheckAutoInsertBlock()
        {
            try
            {
                bool has_BgColor = false;
                if (this.Content is ToolboxItemSettings toolbox)
                {
                    foreach (var connectorSettings in toolbox.ConnectorsSettings)
                    {
                        if (connectorSettings.Name == "Error")
                            return false;
                        if (connectorSettings.Orientation == ConnectorOrientation.Right)
                        {
                            has_BgColor = true;
                        }
                    }
                }

                if (!has_BgColor)
                    return false;




                return true;
            }
            catch
            {
                return false;
            }
        }

    }
}
