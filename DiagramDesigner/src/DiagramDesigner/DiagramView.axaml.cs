/*
 * A diagram editor view that wraps a ScrollViewer holding a DesignerCanvas and turns pointer,
 * wheel and context-menu input into scrolling, zoom and canvas or view-model actions. Left-button
 * drags near the viewport edges scroll the view. Shift+wheel scrolls sideways, and wheeling down
 * near the end of the content grows the canvas. Zoom steps are written to
 * Settings.Instance.DiagramZoom. Menu handlers compare the MenuItem header with localized resource
 * strings and forward to a canvas that is found lazily and cached in ThisCanvas, or to the
 * DiagramViewModel in DataContext. The first ScrollChanged with real extent and size posts
 * ShowStartBlock once.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.LogicalTree;
using Avalonia.Controls.Metadata;
using Avalonia.Markup.Xaml;
using Avalonia.PropertyGrid.Services;
using Avalonia.Threading;
using DiagramDesigner.ViewModels;
using DiagramDesigner.Functionality;
using DiagramDesigner.Infrastructure;
using DiagramDesigner.Views;
using DiagramDesigner.Controls;
using DiagramDesigner.Services;
using Avalonia.Controls.Primitives;
using System.Linq.Expressions;

namespace DiagramDesigner
{
	public partial class DiagramView : UserControl
	{
		/// <summary>
		/// Becomes true only inside the dispatched callback, after ShowStartBlock has run, so later
		/// scroll changes do not call ShowStartBlock again.
		/// </summary>
		bool loaded = false;

		/// <summary>
		/// These three fields are filled by InitializeComponent through a name-scope lookup and are
		/// null if no element has that name.
		/// </summary>
		internal UserControl diagram;
		internal ScrollViewer diagramScroll;
		internal DiagramDesigner.Functionality.DesignerCanvas DesignerCanvas;

		// находится здесь, а не в app, потому что за основу берется ScrollViewer. Если его нет, то не будет работать
		public DiagramView()
		{
			// Loads the XAML and resolves the named fields; it must run before the handlers below
			// are attached, because they dereference diagramScroll.
			InitializeComponent(true);

			// In design mode no handlers are attached, so the previewed view stays inert.
			if (Avalonia.Controls.Design.IsDesignMode)
			{
				return;
			}

			Loaded += DiagramView_Loaded;
			diagramScroll.ScrollChanged += DiagramScroll_ScrollChanged;

			diagramScroll.PointerPressed += DiagramScroll_PointerPressed;
			diagramScroll.PointerMoved += DiagramScroll_PointerMoved;
		}

		/// <summary>
		/// Last pointer position relative to this view: set on left press and updated after each
		/// move, so each move measures its delta from the previous event.
		/// </summary>
		Point _scrollMousePoint;
		private void DiagramScroll_PointerPressed(object sender, PointerPressedEventArgs e)
		{
			if (e.IsLeftButtonPressed(this))
			{
				var point = e.GetPosition(this);

				_scrollMousePoint = point;
			}
		}

		/// <summary>
		/// Auto-scrolls while dragging with the left button: within 20 px of the right or bottom
		/// edge, or 10 px of the left or top edge, the offset moves by the pointer delta. Example:
		/// viewport width 800, previous X 785, new X 790 gives dX 5, and 790 &gt; 780, so the
		/// offset grows by 5.
		/// </summary>
		private void DiagramScroll_PointerMoved(object sender, PointerEventArgs e)
		{
			try
			{
				if (e.IsLeftButtonPressed(this))
				{
					var point = e.GetPosition(this);

					var dX = point.X - _scrollMousePoint.X;
					var dY = point.Y - _scrollMousePoint.Y;

					// A zero delta at the right or bottom edge becomes a 1 px nudge, so a move
					// event that does not change that coordinate still scrolls toward the edge.
					if (dX == 0)
					{
						if (point.X > diagramScroll.Viewport.Width - 20)
						{
							dX = 1;
						}
					}

					if (dY == 0)
					{
						if (point.Y > diagramScroll.Viewport.Height - 20)
						{
							dY = 1;
						}
					}

					// Here dX is still zero only when the pointer is not near the right edge, so
					// the left-edge nudge of -1 cannot override the right one.
					if (dX == 0 && point.X < 10)
					{
						dX = -1;
					}

					if (dY == 0 && point.Y <10)
					{
						dY = -1;
					}

					// Scrolls only when the delta points toward the edge the pointer is near; a
					// drag back out of the zone, such as dX < 0 at X 790, does not scroll.
					if ((point.X > (diagramScroll.Viewport.Width - 20) && dX > 0) || (point.X < (10) && dX < 0))
					{
						ScrollToHorizontalOffset(diagramScroll.Offset.X + dX);
					}

					if ((point.Y > (diagramScroll.Viewport.Height - 20) && dY > 0) || (point.Y < (10) && dY < 0))
					{
						ScrollToVerticalOffset(diagramScroll.Offset.Y + dY);
					}

					_scrollMousePoint = point;
				}
			}
			catch
			{

			}
		}

		/// <summary>
		/// Used as a signal that layout has produced a nonzero extent. Only then is the start block
		/// shown, before loaded flips.
		/// </summary>
		private void DiagramScroll_ScrollChanged(object sender, ScrollChangedEventArgs e)
		{
			try
			{
				if (diagramScroll.Extent.Width > 0)
				{
					if (diagramScroll.Extent.Height > 0)
					{
						try
						{
							if (loaded == false)
							{
								// An additional guard: the view itself must have a nonzero height
								// or width before the posted call is queued.
								if (this.ActualHeight() > 0 || this.ActualWidth() > 0)
								{
									// без инвока устанавливается в null, потому что, CenterScreen не был завершен. То есть, здесь хорошо знать порядок событий инициализации UI
									Dispatcher.UIThread.InvokeAsync(() =>
									{
										(DataContext as DiagramViewModel).ShowStartBlock();
										loaded = true;
									}, DispatcherPriority.Render);
								}
							}
						}
						catch
						{

						}
					}
				}
			}
			catch
			{

			}
		}

		private void DiagramView_Loaded(object sender, RoutedEventArgs e)
		{
		}

		/// <summary>
		/// Canvas found by FindChild on first need and then reused. It is separate from the
		/// DesignerCanvas field, which comes from the name scope.
		/// </summary>
		DesignerCanvas ThisCanvas = null;
		/// <summary>
		/// Shift+wheel scrolls one line sideways, with a negative Delta.Y going right, then marks
		/// the event handled and returns. Without Shift nothing is scrolled here; wheeling down
		/// near the bottom only grows the canvas, and then base.OnPointerWheelChanged is called.
		/// </summary>
		private void ScrollViewer_PointerWheelChanged(object sender, PointerWheelEventArgs e)
		{
			try
			{
				// Внимление! Работа в горизонтальном направлении работает только если горизонтальный скрол не  Disabled.
				if (e.KeyModifiers.HasFlag(KeyModifiers.Shift))
				{
					if (e.Delta.Y < 0)
					{
						diagramScroll.LineRight();

						// Near the right end means the viewport's right side is within 20 px of
						// the extent's end; the canvas is then asked to grow by 20 px.
						if (diagramScroll.Viewport.Width + diagramScroll.Offset.X > diagramScroll.Extent.Width - 20)
						{
							if (ThisCanvas == null)
							{
								ThisCanvas = this.FindChild<DesignerCanvas>();
							}

							if (ThisCanvas != null)
							{
								// The needed width is converted back to unzoomed canvas units; the
								// height of 0 leaves the other dimension alone. Example: extent
								// 1000 at factor 2 gives width 510. InvalidateMeasure makes the
								// canvas re-measure with it.
								ThisCanvas.NeedSizeAfterScroll = (MySize)new Size((diagramScroll.Extent.Width + 20)
									/ Settings.Instance.dDiagramZoom, 0);

								ThisCanvas.InvalidateMeasure();
							}
						}
					}
					else
					{
						diagramScroll.LineLeft();
					}

					e.Handled = true;
					return;
				}
				else
				{
					if (e.Delta.Y < 0)
					{
						if (diagramScroll.Viewport.Height + diagramScroll.Offset.Y > diagramScroll.Extent.Height - 20)
						{
							if (ThisCanvas == null)
							{
								ThisCanvas = this.FindChild<DesignerCanvas>();
							}

							if (ThisCanvas != null)
							{
								// Same growth as the horizontal case, but for height, with the
								// width left at 0.
								ThisCanvas.NeedSizeAfterScroll = (MySize)new Size(0,
									(diagramScroll.Extent.Height + 20) / Settings.Instance.dDiagramZoom);
								ThisCanvas.InvalidateMeasure();
							}
						}
					}
				}
			}
			catch
			{
			}

			base.OnPointerWheelChanged(e);
		}

		/// <summary>
		/// Adds 5 to the zoom percentage, capped at 200, and treats 100 as a stop inside the 90–110
		/// band. Example: 85 gives 90, which snaps to 100; 100 gives 105, which jumps to 111; 95
		/// gives exactly 100.
		/// </summary>
		internal void OnZoomAdd()
		{
			try
			{
				var nZoom = Settings.Instance.DiagramZoom;
				nZoom = nZoom + 5;
				if (nZoom > 200)
				{
					nZoom = 200;
				}

				if (nZoom > 100 && nZoom <= 110)
				{
					nZoom = 111;
				}

				if (nZoom >= 90 && nZoom < 100)
				{
					nZoom = 100;
				}

				Settings.Instance.DiagramZoom = nZoom;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Mirror of OnZoomAdd: subtracts 5 with a floor of 5. Example: 100 gives 95, which drops
		/// to 89; 111 gives 106, which snaps to 100.
		/// </summary>
		internal void OnZoomSubtract()
		{
			try
			{
				var nZoom = Settings.Instance.DiagramZoom;
				nZoom = nZoom - 5;
				if (nZoom < 5)
				{
					nZoom = 5;
				}

				if (nZoom >= 90 && nZoom < 100)
				{
					nZoom = 89;
				}

				if (nZoom > 100 && nZoom <= 110)
				{
					nZoom = 100;
				}

				Settings.Instance.DiagramZoom = nZoom;
			}
			catch
			{

			}
		}

		/// <summary>
		/// Shifts the offset so that a canvas point keeps its place when the zoom changes. The
		/// shift is the point scaled by the current Settings factor minus the point scaled by the
		/// zoom passed in. A tenth of the pointer's distance from the viewport centre is then
		/// added. Example: X 100, passed 1, current 1.5 gives 50; pointer at 600 in an 800 px
		/// viewport adds 20, so the offset moves by 70.
		/// </summary>
		internal void SetScroll(Point pointCanvas, Point pointScroll, double zoom)
		{
			try
			{
				var kZoom = Infrastructure.Settings.Instance.dDiagramZoom;

				double kX1 = pointCanvas.X * zoom;
				double kY1 = pointCanvas.Y * zoom;

				double kX2 = pointCanvas.X * kZoom;
				double kY2 = pointCanvas.Y * kZoom;


				double kX = kX2 - kX1;
				double kY = kY2 - kY1;

				var scollxp = diagramScroll.Viewport.Width / 2; // Координаты в scroll
				var scollyp = diagramScroll.Viewport.Height / 2; // Координаты в scroll

				kX = kX + (pointScroll.X - scollxp) / 10;
				kY = kY + (pointScroll.Y - scollyp) / 10;

				ScrollToHorizontalOffset(diagramScroll.Offset.X + kX);
				ScrollToVerticalOffset(diagramScroll.Offset.Y + kY);
			}
			catch
			{

			}
		}

		/// <summary>
		/// Replaces only X in the offset and keeps Y; the vertical helper below does the reverse.
		/// </summary>
		internal void ScrollToHorizontalOffset(double v)
		{
			diagramScroll.Offset = diagramScroll.Offset.WithX(v);
		}

		internal void ScrollToVerticalOffset(double v)
		{
			diagramScroll.Offset = diagramScroll.Offset.WithY(v);
		}

		/// <summary>
		/// Records the pointer position relative to this view in App.MainModel.ScrollPointerPoint.
		/// </summary>
		private void ScrollViewer_PointerMoved(object sender, PointerEventArgs e)
		{
			App.MainModel.ScrollPointerPoint = e.GetPosition(this);
		}

		/// <summary>
		/// Context menu of the canvas background. The header text must equal one of the localized
		/// resource strings exactly; any other header does nothing.
		/// </summary>
		private void DesignerCanvas_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				MenuItem mi = sender as MenuItem;
				if (mi == null) return;

				if (ThisCanvas == null)
				{
					ThisCanvas = this.FindChild<DesignerCanvas>();
				}

				string strHeader = $"{mi.Header}";

				if (strHeader == Languages.Properties.Resources.PasteMenu)
				{
					ThisCanvas.OnPasteCommand();
				}
				else if (strHeader == Languages.Properties.Resources.SelectAllMenu)
				{
					ThisCanvas.OnSelectAllCommand();
				}
				else if (strHeader == Languages.Properties.Resources.MenuPushBlocksApart)
				{
					(DataContext as DiagramViewModel).OnPushBlocksApart();
				}
				else if (strHeader == Languages.Properties.Resources.MenuPushBlocksEachOther)
				{
					(DataContext as DiagramViewModel).OnPushBlocksEachOther();
				}
				else if (strHeader == Languages.Properties.Resources.AutoPlacementBlocks)
				{
					(DataContext as DiagramViewModel).OnAutoPlacementBlocks();
				}
				else if (strHeader == Languages.Properties.Resources.AddConnector)
				{
					(DataContext as DiagramViewModel).OnAddConnector();
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Context menu of a block. Each action works on the canvas's current selection, and the
		/// breakpoint call does nothing when no item is selected.
		/// </summary>
		private void DesignerItem_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				MenuItem mi = sender as MenuItem;
				if (mi == null) return;

				if (ThisCanvas == null)
				{
					ThisCanvas = this.FindChild<DesignerCanvas>();
				}

				string strHeader = $"{mi.Header}";
				if (strHeader == Languages.Properties.Resources.BreakpointMenu)
				{
					ThisCanvas.SelectedItem?.SetBreakpoint();
				}
				else if (strHeader == Languages.Properties.Resources.CutMenu)
				{
					ThisCanvas.Cut();
				}
				else if (strHeader == Languages.Properties.Resources.CopyMenu)
				{
					ThisCanvas.CopyCurrentSelection();
				}
				else if (strHeader == Languages.Properties.Resources.CopyID)
				{
					ThisCanvas.CopyIDCurrentSelection();
				}
				else if (strHeader == Languages.Properties.Resources.DeleteMenu)
				{
					ThisCanvas.DeleteCurrentSelection();
				}
				else if (strHeader == Languages.Properties.Resources.EditDescriptionItemMenu)
				{
					ThisCanvas.EditDescriptionSelection();
				}
				else if (strHeader == Languages.Properties.Resources.EnabledItemMenu)
				{
					ThisCanvas.EnabledSelection();
				}
				else if (strHeader == Languages.Properties.Resources.ToggleOutputItemMenu)
				{
					ThisCanvas.ToggleOutputSelection();
				}
				else if (strHeader == Languages.Properties.Resources.ButtonDebugActiveBlock)
				{
					ThisCanvas.ParentModel.OnDebugActiveBlock();
				}
				else if (strHeader == Languages.Properties.Resources.ButtonDebugStepIntoBlock)
				{
					ThisCanvas.ParentModel.OnDebugStepIntoBlock();
				}
				else if (strHeader == Languages.Properties.Resources.SetDefaultSize)
				{
					ThisCanvas.DefaultSizeSelection();
				}
				else if (strHeader == Languages.Properties.Resources.UpdateBlock)
				{
					ThisCanvas.ParentModel.UpdateBlockSelection();
				}
				else if (strHeader == Languages.Properties.Resources.ToggleExpressionOnPauseItemMenu)
				{
					ThisCanvas.EditExpressionOnPause();
				}
				else if (strHeader == Languages.Properties.Resources.ConvertToProcess)
				{
					ThisCanvas.ConvertToProcess();
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Context menu of a connection: delete, split or trace, applied through the canvas to its
		/// current selection.
		/// </summary>
		private void Connection_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				MenuItem mi = sender as MenuItem;
				if (mi == null) return;

				if (ThisCanvas == null)
				{
					ThisCanvas = this.FindChild<DesignerCanvas>();
				}

				string strHeader = $"{mi.Header}";
				if (strHeader == Languages.Properties.Resources.DeleteMenu)
				{
					ThisCanvas.DeleteCurrentSelection();
				}
				else if (strHeader == Languages.Properties.Resources.SplitConnection)
				{
					ThisCanvas.SplitConnection();
				}
				else if (strHeader == Languages.Properties.Resources.TraceConnection)
				{
					ThisCanvas.TraceConnection_Executed();
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Clicking a block's description icon makes that block the only selected item, so the
		/// description edit that follows applies to it alone.
		/// </summary>
		private void DescriptionIcon_PointerPressed(object sender, PointerPressedEventArgs e)
		{
			Visual visual = e.Source as Visual;
			if (visual != null)
			{
				DesignerItem item = visual.FindDesignerItem();

				if (item != null)
				{
					if (ThisCanvas == null)
					{
						ThisCanvas = this.FindChild<DesignerCanvas>();
					}

					ThisCanvas.SelectionService.ClearSelection();
					ThisCanvas.SelectionService.AddToSelection(item);

					ThisCanvas?.EditDescriptionSelection();// Нужно вывести окно со свойствами
				}
			}
		}

		/// <summary>
		/// The sender's DataContext must be a DesignerItem. An item that is already selected is
		/// left as it is, so an existing selection that includes it is kept.
		/// </summary>
		private void SelectDesignItem(object sender)
		{
			try
			{
				var visual = sender as Visual;
				if (visual != null)
				{
					DesignerItem item = visual.DataContext as DesignerItem;

					if (item != null)
					{
						if (!item.IsSelected)
						{
							if (ThisCanvas == null)
							{
								ThisCanvas = this.FindChild<DesignerCanvas>();
							}

							ThisCanvas?.SelectionService.SelectItem(item);
						}
					}
				}
			}
			catch
			{

			}
		}

		/// <summary>
		/// Selects the block under the menu first, then calls InvokeShowWindow on the canvas.
		/// </summary>
		private void InvokeShowWindow_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				SelectDesignItem(sender);
				//Сперва нужно выделить объект, который в контекстном меню. Обычно, он уже выделен, но в solidBorder не работает

				if (ThisCanvas == null)
				{
					ThisCanvas = this.FindChild<DesignerCanvas>();
				}

				ThisCanvas.InvokeShowWindow();
			}
			catch
			{

			}
		}

		private void IsProcessBlock_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				SelectDesignItem(sender);
				//Сперва нужно выделить объект, который в контекстном меню. Обычно, он уже выделен, но в solidBorder не работает
				if (ThisCanvas == null)
				{
					ThisCanvas = this.FindChild<DesignerCanvas>();
				}

				ThisCanvas.ProcessBlockOpen();
			}
			catch
			{

			}
		}

		private void IsEditArgument_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				SelectDesignItem(sender);
				//Сперва нужно выделить объект, который в контекстном меню. Обычно, он уже выделен, но в solidBorder не работает
				if (ThisCanvas == null)
				{
					ThisCanvas = this.FindChild<DesignerCanvas>();
				}

				ThisCanvas.RobotBlockArgument();
			}
			catch
			{

			}
		}

		private void ProcessBlockArgument_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				SelectDesignItem(sender);
				//Сперва нужно выделить объект, который в контекстном меню. Обычно, он уже выделен, но в solidBorder не работает
				if (ThisCanvas == null)
				{
					ThisCanvas = this.FindChild<DesignerCanvas>();
				}

				ThisCanvas.ProcessBlockArgument();
			}
			catch
			{

			}
		}

		/// <summary>
		/// Called on pointer release; it toggles output for the current selection, whatever element
		/// raised the event.
		/// </summary>
		private void OutputBorder_Click(object sender, PointerReleasedEventArgs e)
		{
			try
			{
				if (ThisCanvas == null)
				{
					ThisCanvas = this.FindChild<DesignerCanvas>();
				}

				ThisCanvas.ToggleOutputSelection();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Called on pointer release; it toggles expression-on-pause for the current selection, not
		/// for the sender.
		/// </summary>
		private void ExpressionOnPauseBorder_Click(object sender, PointerReleasedEventArgs e)
		{
			try
			{
				if (ThisCanvas == null)
				{
					ThisCanvas = this.FindChild<DesignerCanvas>();
				}

				ThisCanvas.ToggleExpressionOnPause();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Selects the menu's block first, then asks the canvas's ParentModel to hide collapsed
		/// blocks.
		/// </summary>
		private void IsCollapsedBlock_Hidden_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				SelectDesignItem(sender);
				//Сперва нужно выделить объект, который в контекстном меню. Обычно, он уже выделен, но в solidBorder не работает
				if (ThisCanvas == null)
				{
					ThisCanvas = this.FindChild<DesignerCanvas>();
				}

				ThisCanvas.ParentModel.CollapsedBlockHidden();
			}
			catch
			{

			}
		}

		private void IsCollapsedBlock_Visible_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				SelectDesignItem(sender);
				//Сперва нужно выделить объект, который в контекстном меню. Обычно, он уже выделен, но в solidBorder не работает
				if (ThisCanvas == null)
				{
					ThisCanvas = this.FindChild<DesignerCanvas>();
				}

				ThisCanvas.ParentModel.CollapsedBlockVisible();
			}
			catch
			{

			}
		}

		/// <summary>
		/// Selects the menu's block, then calls the canvas's C# code action; the Python, VB and
		/// JavaScript handlers below follow the same steps.
		/// </summary>
		private void IsInvokeCSharpCode_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				SelectDesignItem(sender);
				//Сперва нужно выделить объект, который в контекстном меню. Обычно, он уже выделен, но в solidBorder не работает
				if (ThisCanvas == null)
				{
					ThisCanvas = this.FindChild<DesignerCanvas>();
				}

				ThisCanvas.InvokeCSharpCode();
			}
			catch
			{
			}
		}

		private void IsInvokePythonCode_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				SelectDesignItem(sender);
				//Сперва нужно выделить объект, который в контекстном меню. Обычно, он уже выделен, но в solidBorder не работает
				if (ThisCanvas == null)
				{
					ThisCanvas = this.FindChild<DesignerCanvas>();
				}

				ThisCanvas.InvokePythonCode();
			}
			catch
			{
			}
		}

		private void IsInvokeVBCode_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				SelectDesignItem(sender);
				//Сперва нужно выделить объект, который в контекстном меню. Обычно, он уже выделен, но в solidBorder не работает
				if (ThisCanvas == null)
				{
					ThisCanvas = this.FindChild<DesignerCanvas>();
				}

				ThisCanvas.InvokeVBCode();
			}
			catch
			{
			}
		}

		private void IsInvokeJavaScriptCode_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				SelectDesignItem(sender);
				//Сперва нужно выделить объект, который в контекстном меню. Обычно, он уже выделен, но в solidBorder не работает
				if (ThisCanvas == null)
				{
					ThisCanvas = this.FindChild<DesignerCanvas>();
				}

				ThisCanvas.InvokeJavaScriptCode();
			}
			catch
			{
			}
		}

		/// <summary>
		/// With loadXaml false the XAML is not loaded and the three named fields are only looked up
		/// again in the existing name scope.
		/// </summary>
		public void InitializeComponent(bool loadXaml = true)
		{
			if (loadXaml)
			{
				InitializeComponent();
			}

			diagram = this.FindNameScope()?.Find<Avalonia.Controls.UserControl>("diagram");
			diagramScroll = this.FindNameScope()?.Find<Avalonia.Controls.ScrollViewer>("diagramScroll");
			DesignerCanvas = this.FindNameScope()?.Find<DiagramDesigner.Functionality.DesignerCanvas>("DesignerCanvas");
		}
	}
}
