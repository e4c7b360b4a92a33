/*
 * Runs a window for browsing UI automation trees, both the desktop and web pages, and for editing
 * the selectors built for a chosen element. A timer fills the tree from the desktop root once the
 * window has loaded. A capture callback or a GoSelector pipe message can instead rebuild the tree
 * down to Program.cWork.SelectedElement. Selecting a node runs FillData, which caches Additional
 * and Selector data on the element's ValvaRioData and feeds the Attributes, Selectors and
 * SelectorValues collections bound to the grids. Selectors are exported as XML to the clipboard,
 * or pushed to pipe clients as base64.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Input;
using Avalonia.Input.Platform;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Threading;
using NamedPipeWrapper;
using ProcessAgent;
using ProcessAgent.Automation;
using ProcessAgent.AutomationHelpers;
using ReactiveUI;
using ValvaRio.Properties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using static System.Net.Mime.MediaTypeNames;
using ClassSystem = Helpers.ClassSystem;
using TreeNode = ValvaRio.TreeNode;

namespace ValvaRio
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window, INotifyPropertyChanged
	{
		/// <summary>
		/// Named pipe server for this user. It takes GoSelector requests and sends SetSelector
		/// messages back out.
		/// </summary>
		private NamedPipeServer<string>? InstancePipeServer;
		/// <summary>
		/// One-shot timer that runs the initial desktop tree load. The refresh button restarts it.
		/// </summary>
		private DispatcherTimer? timer_initialize;

		protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
		{
			PropertyChanged?.Invoke(this, new(propertyName));
		}
		/// <summary>
		/// Returns false and raises no PropertyChanged when the new value equals the old one under
		/// the default comparer.
		/// </summary>
		protected virtual bool SetProperty<T>(ref T item, T value, [CallerMemberName] string? propertyName = null)
		{
			if (EqualityComparer<T>.Default.Equals(item, value)) return false;
			item = value;
			OnPropertyChanged(propertyName);
			return true;
		}
		private bool _IsVerifySuccess;
		private bool _IsVerifyError;

		public event PropertyChangedEventHandler? PropertyChanged;
		public ICommand SelectorCollectCommand { get; }

		public bool IsVerifySuccess
		{
			get { return _IsVerifySuccess; }
			set { SetProperty(ref _IsVerifySuccess, value); }
		}

		public bool IsVerifyError
		{
			get { return _IsVerifyError; }
			set { SetProperty(ref _IsVerifyError, value); }
		}
		private bool IsBusy = true;
		public ObservableCollection<TreeNode> Structures { get; } = new();
		public ObservableCollection<AttributeItem> Attributes { get; } = new();
		public ObservableCollection<SelectorItem> Selectors { get; } = new();
		public ObservableCollection<SelectorValueItem> SelectorValues { get; } = new();
		/// <summary>
		/// Property names left out of the selector value grid even when they carry an attribute
		/// name.
		/// </summary>
		private string[] HidesProperty = new string[] { "Enabled", "RawParentCSS", "FullPath", "FirstRowAsColumn", "ColumnName", "ColumnAttribute", "Attribute", "PoorScore" };

		/// <summary>
		/// In design mode the constructor returns early, so no Loaded or Closed handler is attached
		/// and SelectorCollectCommand stays null.
		/// </summary>
		public MainWindow()
		{
			InitializeComponent();
			((DataGridTemplateColumn)list_selector.Columns[2]).CellTemplate = new FuncDataTemplate<SelectorItem>((_, _) => BuildValueTemplate());

			if (Avalonia.Controls.Design.IsDesignMode)
			{
				return;
			}

			Loaded += MainWindow_Loaded;
			Closed += MainWindow_Closed;
			SelectorCollectCommand = ReactiveCommand.Create(OnSelectorCollect);
		}
		private void MainWindow_Closed(object? sender, EventArgs e)
		{
			StopPipeServer();
		}
		/// <summary>
		/// Binds the window to itself and starts the pipe server. The tree load is deferred to a
		/// 100 ms timer so that it runs after the window has finished loading.
		/// </summary>
		private void MainWindow_Loaded(object? sender, RoutedEventArgs e)
		{
			Program.fMain = this;
			this.DataContext = this;
			this.Title = Program.m_appName;

			StartPipeServer();

			ClassNativeElement.IgnoreCssSelector = true;

			timer_initialize = new DispatcherTimer(TimeSpan.FromMilliseconds(100), DispatcherPriority.Default, timer_initialize_Tick);
			timer_initialize.Start();
		}
		/// <summary>
		/// Stopping the timer first makes each Start produce exactly one rebuild. Only the desktop
		/// root and its first level of children are collected here; deeper levels load on double
		/// tap. IsBusy is cleared even when the load fails.
		/// </summary>
		private void timer_initialize_Tick(object? sender, EventArgs e)
		{
			if (timer_initialize != null) timer_initialize.Stop();

			try
			{
				ClearData();

				Structures.Clear();
				try
				{
					ClassNativeElement.FindElementFlag = FindElementEnum.None;
					var rootElement = ProcessAgent.App.cWork.UIAutomation.GetDesktop();
					var rootNode = GetTreeNode(rootElement);
					if (rootNode == null)
					{
						return;
					}
					this.Structures.Add(rootNode);
					CollectChildren(rootNode);
					rootNode.Expand();
				}
				catch
				{
				}
			}
			catch
			{
			}
			finally
			{
				IsBusy = false;
			}
		}
		/// <summary>
		/// Also used by GoSelector, which brings the window forward before a search.
		/// </summary>
		public void ShowMainForm()
		{
			Show();
			Activate();
		}
		private void ShowHideForm(bool ishide)
		{
			try
			{
				if (ishide)
				{
					this.WindowState = WindowState.Minimized;
				}
				else
				{
					Show();
					Activate();
				}
			}
			catch
			{
			}
		}
		/// <summary>
		/// Dispatcher.UIThread.Invoke runs the handler on the UI thread and blocks the calling
		/// thread until it finishes.
		/// </summary>
		internal void OnCaptureCancelAsync()
		{
			Dispatcher.UIThread.Invoke(() =>
			{
				OnCaptureCancel();
			});
		}
		internal void OnCaptureSuccessAsync()
		{
			Dispatcher.UIThread.Invoke(() =>
			{
				OnCaptureSuccess();
			});
		}
		/// <summary>
		/// FindElementFlag is reset before the tree is rebuilt around the captured element.
		/// </summary>
		private void OnCaptureSuccess()
		{
			ShowHideForm(false);

			ClassNativeElement.FindElementFlag = FindElementEnum.None;
			FillTree();
		}
		private void OnCaptureCancel()
		{
			ShowHideForm(false);
		}
		private void ClearTree()
		{
			try
			{
				Structures.Clear();
				App.DoEvents(10);
			}
			catch
			{
			}
		}
		/// <summary>
		/// Clears the old tree and data, then builds the path to the selected element using parent
		/// links suited to its kind. The finally block fills the data grids for whichever node ends
		/// up selected, even when there is no selected element.
		/// </summary>
		private void FillTree()
		{
			try
			{
				ClearTree();
				ClearData();
				ShowHideWaitCursor(true);
				ClassNativeElement.IgnoreScroll = true;

				if (Program.cWork.SelectedElement == null)
				{
					return;
				}
				if (Program.cWork.SelectedElement.IsInternet)
				{
					FillTreeInternet();
				}
				else
				{
					FillTreeDesktop();
				}
			}
			catch
			{
			}
			finally
			{
				ShowHideWaitCursor(false);

                FillData(this.tree_structures.SelectedNode());
			}
		}
		/// <summary>
		/// Walks GetParentInternet up from the selected element, pushing each ancestor. Popping
		/// then yields the topmost ancestor first. For a path Page, Div, Button, Page becomes the
		/// root node and Div, Button stay on the stack for FillTree.
		/// </summary>
		private void FillTreeInternet()
		{
			try
			{
				var elements = new Stack<AutomationElement>();
				AutomationElement element = Program.cWork.SelectedElement;
				while (element != null)
				{
					elements.Push(element);
					element = element.GetParentInternet();
				}
				AutomationElement? rootelement = elements.Pop();
				TreeNode? rootnode = GetTreeNode(rootelement);
				this.Structures.Add(rootnode);
				FillTree(rootnode, elements);
				rootnode.ExpandAll();

				App.DoEvents(10);
				Avalonia.Threading.Dispatcher.UIThread.Invoke(() =>
				{
					TreeExpand();
				});
			}
			catch
			{
			}
		}
		/// <summary>
		/// Same path-building as FillTreeInternet, but it follows RawParent, so the root is the
		/// element with no raw parent.
		/// </summary>
		private void FillTreeDesktop()
		{
			try
			{
				ClassNativeElement.FindElementFlag = FindElementEnum.None;
				var elements = new Stack<AutomationElement>();
				AutomationElement element = Program.cWork.SelectedElement;
				while (element != null)
				{
					elements.Push(element);
					element = element.RawParent;
				}
				AutomationElement? rootelement = elements.Pop();
				TreeNode? rootnode = GetTreeNode(rootelement);
				Structures.Add(rootnode);
				FillTree(rootnode, elements);
				rootnode.ExpandAll();

				App.DoEvents(10);
				Avalonia.Threading.Dispatcher.UIThread.Invoke(() =>
				{
					TreeExpand();
				});
			}
			catch
			{
			}
		}
		/// <summary>
		/// Expands the container of the selected item so its children are visible. A missing
		/// container is swallowed by the catch.
		/// </summary>
		private void TreeExpand()
		{
			try
			{					
		        TreeViewItem? selectedContainer = (TreeViewItem?)tree_structures.TreeContainerFromItem(tree_structures.SelectedItem);
				selectedContainer.IsExpanded = true;
			}
			catch
			{
			}
		}
		/// <summary>
		/// Recursively descends along the popped path. At each level all children of mainnode are
		/// collected, and the next path element is matched to an existing child or appended. That
		/// child is marked selected and becomes the next level. Recursion stops when the stack is
		/// empty.
		/// </summary>
		private void FillTree(TreeNode mainnode, Stack<AutomationElement> elements)
		{
			try
			{
				if (elements.Count == 0)
				{
					return;
				}
				CollectChildren(mainnode);
				AutomationElement childelement = elements.Pop();
				TreeNode? childnode = GetTreeNode(mainnode.Nodes, childelement);
				if (childnode == null)
				{
					childnode = GetTreeNode(childelement);
					mainnode.Nodes.Add(childnode);
				}
				childnode.IsSelected = true;
				FillTree(childnode, elements);
			}
			catch
			{
			}
		}
		/// <summary>
		/// Matches nodes by AutomationElement.Equals on each node's element. The first match wins,
		/// and null is returned when no node matches.
		/// </summary>
		private TreeNode? GetTreeNode(TreeNodeCollection nodes, AutomationElement? element)
		{
			foreach (TreeNode node in nodes)
			{
				AutomationElement? element2 = node.ToElement();
				if (element.Equals(element2))
				{
					return node;
				}
			}
			return null;
		}
		/// <summary>
		/// DoEvents lets the cursor change show before the long work that follows.
		/// </summary>
		private void ShowHideWaitCursor(bool isshow)
		{
			try
			{
				if (isshow)
				{
					this.Cursor = new Cursor(StandardCursorType.Wait);
				}
				else
				{
					this.Cursor = Cursor.Default;
				}

				App.DoEvents(10);
			}
			catch
			{
			}
		}
		/// <summary>
		/// Never returns null in practice. A null element or an exception yields a placeholder node
		/// with image 1 whose text is "Element is null" or the exception message.
		/// </summary>
		private TreeNode? GetTreeNode(AutomationElement? element)
		{
			try
			{
				if (element == null)
				{
					return new TreeNode("Element is null", 1);
				}
				var imageindex = 0;
				var name = element.GetNameForExplorer();
				imageindex = GetIndexImage(element);

				return new TreeNode(name, imageindex)
				{
					Element = element
				};
			}
			catch (Exception ex)
			{
				return new TreeNode($"{ex.Message}", 1);
			}
		}
		/// <summary>
		/// Maps an element's ControlType code to an image index. Several codes share an image, for
		/// example 24 and 51 both give 5. Any unlisted code, or an exception, gives 0.
		/// </summary>
		private int GetIndexImage(AutomationElement element)
		{
			try
			{
				var controltype = element.ControlType;
				if (controltype == 0) return 2;
				if (controltype == 4) return 4;
				if (controltype == 1) return 4;
				if (controltype == 51) return 5;
				if (controltype == 24) return 5;
				if (controltype == 14) return 6;
				if (controltype == 23) return 8;
				if (controltype == 26) return 14;
				if (controltype == 39) return 9;
				if (controltype == 35) return 10;
				if (controltype == 34) return 11;
				if (controltype == 9) return 11;
				if (controltype == 11) return 12;
				if (controltype == 10) return 12;
				if (controltype == 40) return 12;
				if (controltype == 36) return 15;
				if (controltype == 2) return 13;

				return 0;
			}
			catch
			{
				return 0;
			}
		}
		/// <summary>
		/// Appends only children not already present, so repeated calls from FillTree or a double
		/// tap add no duplicate nodes. Failures are written to the process log.
		/// </summary>
		private void CollectChildren(TreeNode mainNode)
		{
			try
			{
				var element = mainNode.ToElement();
				if (element == null)
				{
					return;
				}
				foreach (var item in element.FindAllChildren())
				{
					var childNode = GetTreeNode(mainNode.Nodes, item);
					if (childNode == null)
					{
						childNode = GetTreeNode(item);
						mainNode.Nodes.Add(childNode);
					}
				}
			}
			catch (Exception ex)
			{
				ProcessAgent.App.cLog.WriteProcessLog($"CollectChildren: {ex}");
			}
		}
		/// <summary>
		/// Additional data is collected only once per element and then reused from ValvaRioData.
		/// The selector is rebuilt only when isCollectSelector is true; otherwise any cached
		/// selector is shown as it is.
		/// </summary>
		private void FillData(TreeNode? selectedNode, bool isCollectSelector = false)
		{
			try
			{
				ClearData();

				if (selectedNode == null)
				{
					return;
				}
				var element = selectedNode.ToElement();
				if (element == null)
				{
					return;
				}

				element.ValvaRioData ??= new();
				if (element.ValvaRioData.Additional == null)
				{
					CollectAdditional(element);
				}
				if (element.ValvaRioData.Additional != null)
				{
					FillAttributes(selectedNode);
				}

				if (isCollectSelector)
				{
					CollectSelector(element);
				}

				if (element.ValvaRioData.Selector != null)
				{
					FillSelectors(selectedNode);
				}
			}
			catch
			{
			}
		}
		/// <summary>
		/// Produces one Process row first, then one row per UIElement or CSSElement block in
		/// selector order. Blocks of any other type get no row.
		/// </summary>
		private void FillSelectors(TreeNode? selectedNode)
		{
			try
			{
				Selectors.Clear();
				if (selectedNode == null)
				{
					return;
				}
				var element = selectedNode.ToElement();
				if (element == null)
				{
					return;
				}

				if (element.ValvaRioData == null)
				{
					return;
				}
				if (element.ValvaRioData.Selector == null)
				{
					return;
				}

				AddSelector(element.ValvaRioData.Selector.Process);

				foreach (var item in element.ValvaRioData.Selector.GetElements())
				{
					var block = item as BlockUIElement;
					if (block != null)
					{
						AddSelector(block);

						continue;
					}

					var block2 = item as BlockCSSElement;
					if (block2 != null)
					{
						AddSelector(block2);

						continue;
					}
				}
			}
			catch
			{
			}
		}
		private void AddSelector(BlockProcess block)
		{
			try
			{
				var name = "Process";
				Selectors.Add(new SelectorItem
				{
					IsEnabled = true,
					Name = name,
					Value = Serializer.Xml.Serialize<BlockProcess>(block),
					Tag = block
				});
			}
			catch
			{ }
		}
		private void AddSelector(BlockUIElement block)
		{
			try
			{
				var name = "UIElement";
				// A null Enabled is stored back as true on the block itself, so the row and the
				// block agree.
				block.Enabled ??= true;
				Selectors.Add(new SelectorItem
				{
					IsEnabled = (bool)block.Enabled,
					Name = name,
					Value = Serializer.Xml.Serialize<BlockUIElement>(block),
					Tag = block
				});
			}
			catch
			{ }
		}
		private void AddSelector(BlockCSSElement block)
		{
			try
			{
				var name = "CSSElement";
				block.Enabled ??= true;
				Selectors.Add(new SelectorItem
				{
					IsEnabled = (bool)block.Enabled,
					Name = name,
					Value = Serializer.Xml.Serialize<BlockCSSElement>(block),
					Tag = block
				});
			}
			catch
			{ }
		}
		/// <summary>
		/// One grid row per RawSnapshot key and value pair. Nothing is shown when the snapshot is
		/// null.
		/// </summary>
		private void FillAttributes(TreeNode? selectedNode)
		{
			try
			{
				Attributes.Clear();
				if (selectedNode == null)
				{
					return;
				}
				var element = selectedNode.ToElement();
				if (element == null)
				{
					return;
				}

				if (element.ValvaRioData.Additional.RawSnapshot == null)
				{
					return;
				}
				foreach (var item in element.ValvaRioData.Additional.RawSnapshot)
				{
					Attributes.Add(new AttributeItem
					{
						Name = item.Key,
						Value = item.Value
					});
				}

			}
			catch
			{
			}
		}
		private void CollectAdditional(AutomationElement element)
		{
			try
			{
				element.ValvaRioData ??= new();
				element.ValvaRioData.Additional = element.GetAdditional();
			}
			catch
			{
			}
		}
		/// <summary>
		/// Rebuilds the selector and then refreshes Additional, so both reflect the element's
		/// current state.
		/// </summary>
		private void CollectSelector(AutomationElement element)
		{
			try
			{
				element.ValvaRioData ??= new();

				ShowHideWaitCursor(true);
				element.ValvaRioData.Selector = element.ReBuildSelector();
				element.ValvaRioData.Additional = element.GetAdditional();
				ShowHideWaitCursor(false);
			}
			catch
			{
			}
		}
		/// <summary>
		/// Also resets the verify status shown to the user.
		/// </summary>
		private void ClearData()
		{
			Attributes.Clear();
			Selectors.Clear();
			SelectorValues.Clear();
			SetStatusVerify(null);
			App.DoEvents(10);
		}
		private void StartPipeServer()
		{
			try
			{
				// The pipe name ends with the user SID, so each user gets a separate pipe.
				var pipename = $"ValvaRio{Program.UserSID}";
				InstancePipeServer = new(pipename);
				InstancePipeServer.ClientMessage += InstancePipeServer_ClientMessage;
				InstancePipeServer.Start();
			}
			catch
			{ }
		}
		private async void StopPipeServer()
		{
			await Task.Run(() =>
				{
					try
					{
						InstancePipeServer.Stop();
					}
					catch
					{ }
				});
		}
		/// <summary>
		/// Messages have the form "GoSelector|||&lt;base64 selector XML&gt;". Because empty entries
		/// are removed, a message such as "GoSelector|||" splits into one part and is ignored.
		/// </summary>
		private void InstancePipeServer_ClientMessage(NamedPipeConnection<string, string> connection, string message)
		{
			try
			{
				var parts = message.Split(new[] { "|||" }, StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length < 2)
				{
					return;
				}
				if (parts[0] == "GoSelector")
				{
					GoSelectorAsync(parts[1]);
				}
			}
			catch
			{
			}
		}
		/// <summary>
		/// Runs WaitAvrhtmlTimeOut on a thread-pool thread, so the pipe handler returns without
		/// waiting for it.
		/// </summary>
		private async void GoSelectorAsync(string value64)
		{
			await Task.Run(() =>
			{
				return WaitAvrhtmlTimeOut(value64);
			});
		}
		/// <summary>
		/// Decodes the base64 payload, deserializes a BlockSelector from it and asks Program.cWork
		/// to find the matching element.
		/// </summary>
		private void GoSelector(string value64)
		{
			try
			{
				ShowMainForm();
				ShowHideWaitCursor(true);
				ClassNativeElement.FindElementFlag = FindElementEnum.None;

				var selectorxml = Serializer.Xml.Deserialize<BlockSelector>(ClassSystem.FromBase64(value64));
				Program.cWork.FindElement(selectorxml);
			}
			catch
			{
			}
			finally
			{
				ShowHideWaitCursor(false);
			}
		}
		/// <summary>
		/// Loads children lazily, and only for a node that has none yet. Already-expanded branches
		/// are left alone.
		/// </summary>
		private void tree_structures_DoubleTapped(object? sender, TappedEventArgs e)
		{
			if (tree_structures.SelectedNode() != null)
			{
				if (tree_structures.SelectedNode().Nodes.Count == 0)
				{
					ShowHideWaitCursor(true);
					CollectChildren(tree_structures.SelectedNode()!);
					tree_structures.SelectedNode().Expand();
					ShowHideWaitCursor(false);
				}
			}
		}
		/// <summary>
		/// Optionally passes 2000 to DrawHighlight for the element under the selected node, then
		/// reloads the attribute and selector grids for that node.
		/// </summary>
		private void tree_structures_PointerReleased(object? sender, PointerReleasedEventArgs e)
		{
			try
			{
				var element = tree_structures.SelectedNode()?.ToElement();
				if (element == null)
				{
					return;
				}
				if (this.tool_structures_Highlight.IsChecked == true)
				{
					element.DrawHighlight(2000);
				}

				App.DoEvents(10);
				ClearData();
				FillData(this.tree_structures.SelectedNode());
			}
			catch
			{
			}
		}
		private void tool_attributes_copy_Click(object? sender, RoutedEventArgs e)
		{
			try
			{
				if (property_attributes.SelectedItem is not AttributeItem item)
				{
					return;
				}
				var value = item.Value ?? "";
				this.Clipboard?.SetTextAsync(value);
			}
			catch
			{
			}
		}
		/// <summary>
		/// Copies the attribute as a CSS attribute selector. For example, Name "id" and Value "ok"
		/// give [id='ok'].
		/// </summary>
		private void tool_attributes_copyascss_Click(object? sender, RoutedEventArgs e)
		{
			try
			{
				if (property_attributes.SelectedItem is not AttributeItem item)
				{
					return;
				}
				var name = item.Name ?? "";
				var value = item.Value ?? "";
				this.Clipboard?.SetTextAsync($"[{name}='{value}']");
			}
			catch
			{
			}
		}
		private void tool_attributes_importtoselector_Click(object? sender, RoutedEventArgs e)
		{
			try
			{
				if (property_attributes.SelectedItem is not AttributeItem item)
				{
					return;
				}
				var name = item.Name;
				var value = item.Value;
				// The attribute is written to the property of the same name on the selected row.
				if (list_selector.SelectedItem is not SelectorItem row)
				{
					return;
				}
				SetPropValue(row.Tag, name, value);
				UpdateListSelectorItem(row.Tag);
			}
			catch
			{
			}
		}
		/// <summary>
		/// Routes the ReactiveUI command to the click handler with null arguments, since the
		/// handler does not read them.
		/// </summary>
		private void OnSelectorCollect()
		{
			tool_selector_collect_Click(null, null);
		}
		private void tool_selector_collect_Click(object? sender, RoutedEventArgs e)
		{
			try
			{
				if (tree_structures.SelectedNode() == null)
				{
					return;
				}
				var element = tree_structures.SelectedNode().ToElement();
				if (element == null)
				{
					return;
				}
				// This assumes ValvaRioData has already been set, which happens when a node is
				// selected and FillData runs.
				if (element.ValvaRioData.Selector == null)
				{
					CollectSelector(element);
				}
				FillData(tree_structures.SelectedNode());
			}
			catch
			{
			}
		}
		/// <summary>
		/// Serializes a copy of the cached selector with Additional set to null. Disabled blocks
		/// are kept, unlike in the send action.
		/// </summary>
		private async void tool_control_exportselector_Click(object? sender, RoutedEventArgs e)
		{
			try
			{
				if (tree_structures.SelectedNode() == null)
				{
					return;
				}
				var element = tree_structures.SelectedNode().ToElement();
				if (element == null)
				{
					return;
				}
				if (element.ValvaRioData == null)
				{
					return;
				}
				if (element.ValvaRioData.Selector == null)
				{
					return;
				}

				var selectorexport = element.ValvaRioData.Selector.Copy();
				selectorexport.Additional = null;
				var selectorxml = Serializer.Xml.Serialize<BlockSelector>(selectorexport);

				await this.Clipboard.SetTextAsync(selectorxml);

				// A counter stored in the settings starts at 3 and drops by one on each export
				// while it is above zero. The values 3, 2 and 1 each show the message, and the
				// last one appends the extra text. The new count is saved only after the message
				// box closes, and once it reaches 0 the message no longer appears.
				var CountExportSelectorText = Program.cSetting.GetInt32("CountExportSelectorText", 3);
				if (CountExportSelectorText > 0)
				{
					CountExportSelectorText--;
					var txt = Properties.Resources.ExportSelectorText;
					if (CountExportSelectorText == 0)
					{
						txt = $"{txt}{Environment.NewLine}{Environment.NewLine}{Properties.Resources.CountExportSelectorText}";
					}
					await MessageBox.MessageInformation(this, txt, "ValvaRio");

					Program.cSetting.SetInt32("CountExportSelectorText", CountExportSelectorText);
				}
			}
			catch
			{
			}
		}
		/// <summary>
		/// Sends the selector copy without Additional data and without disabled blocks as
		/// "SetSelector|||&lt;base64 XML&gt;" to pipe clients.
		/// </summary>
		private void tool_control_sendselector_Click(object? sender, RoutedEventArgs e)
		{
			try
			{
				if (tree_structures.SelectedNode() == null)
				{
					return;
				}
				var element = tree_structures.SelectedNode().ToElement();
				if (element == null)
				{
					return;
				}
				if (element.ValvaRioData == null)
				{
					return;
				}
				if (element.ValvaRioData.Selector == null)
				{
					return;
				}

				var selectorexport = element.ValvaRioData.Selector.Copy();
				selectorexport.Additional = null;
				selectorexport.RemoveDisabled();
				var selectorxml = Serializer.Xml.Serialize<BlockSelector>(selectorexport);
				var messagebase = $"SetSelector|||{ClassSystem.ToBase64(selectorxml)}";

				InstancePipeServer?.PushMessage(messagebase);
			}
			catch
			{
			}
		}
		/// <summary>
		/// The Process row cannot be disabled, so its checkbox is forced back to true. Element rows
		/// copy the checkbox into the block's Enabled and refresh only when the value actually
		/// changed.
		/// </summary>
		private void list_selector_CellEditEnded(object? sender, DataGridCellEditEndedEventArgs e)
		{
			try
			{
				if (e.Row.DataContext is not SelectorItem item)
				{
					return;
				}
				if (item.Tag is BlockProcess blockprocess)
				{
					item.IsEnabled = true;
					return;
				}
				if (item.Tag is BlockBaseElement blockbaseelement)
				{
					if (item.IsEnabled != blockbaseelement.Enabled)
					{
						blockbaseelement.Enabled = item.IsEnabled;

						UpdateListSelectorItem(blockbaseelement, true);
					}
				}
			}
			catch
			{
			}
		}
		private void list_selector_SelectionChanged(object? sender, SelectionChangedEventArgs e)
		{
			try
			{
				if (list_selector.SelectedItem is not SelectorItem item)
				{
					return;
				}
				if (item.Tag is BlockProcess blockprocess)
				{
					FillSelectorValues(blockprocess);
					return;
				}
				if (item.Tag is BlockBaseElement blockbaseelement)
				{
					FillSelectorValues(blockbaseelement);
					return;
				}
			}
			catch
			{
			}
		}
		/// <summary>
		/// Builds a name and value grid from the block's public instance properties through
		/// reflection. Properties with no attribute name, or listed in HidesProperty, are skipped.
		/// A null property value formats as an empty string.
		/// </summary>
		private void FillSelectorValues(object obj)
		{
			try
			{
				SelectorValues.Clear();

				Type type = obj.GetType();

				// Получаем PropertyInfo для всех доступных свойств объекта
				PropertyInfo[] propertyInfoS = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);
				foreach (var property in propertyInfoS)
				{
					var name = ClassSystem.GetAttributeName(property);
					if (string.IsNullOrEmpty(name))
					{
						continue;
					}
					if (HidesProperty.Contains(name))
					{
						continue;
					}
					var value = $"{property.GetValue(obj)}";

					SelectorValues.Add(new SelectorValueItem
					{
						Tag = obj,
						IsEnabled = CheckEnabled(value),
						Name = name,
						Value = value,
					});
				}
			}
			catch
			{
			}
		}
		/// <summary>
		/// Empty values and values starting with "disabled:" show as unchecked. For example,
		/// "disabled:Button" gives false.
		/// </summary>
		private bool CheckEnabled(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return false;
			}
			return !value.StartsWith("disabled:");
		}

		private void tool_structures_refresh_Click(object? sender, RoutedEventArgs e)
		{
			if (this.timer_initialize != null)
			{
				timer_initialize?.Start();
			}
		}
		/// <summary>
		/// After confirmation, all cached data on the element is dropped, so FillData collects
		/// Additional again and rebuilds the selector from scratch.
		/// </summary>
		private async void tool_selector_reset_Click(object? sender, RoutedEventArgs e)
		{
			try
			{
				if (tree_structures.SelectedNode() == null)
				{
					return;
				}
				var element = tree_structures.SelectedNode().ToElement();
				if (element == null)
				{
					return;
				}
				if (await MessageBox.MessageQuestion(this,
					   Properties.Resources.ResetSelectorText, "ValvaRio") != MsBox.Avalonia.Enums.ButtonResult.Yes) return;
				element.ValvaRioData = null;
				FillData(tree_structures.SelectedNode(), true);
			}
			catch
			{
			}
		}
		private void tool_selector_addrow_Click(object? sender, RoutedEventArgs e)
		{
			try
			{
				if (this.list_selector.SelectedItem == null)
				{
					return;
				}
				
				var element = tree_structures.SelectedNode().ToElement();
				if (element == null)
				{
					return;
				}
				if (element.ValvaRioData == null)
				{
					return;
				}
				if (element.ValvaRioData.Selector == null)
				{
					return;
				}
				// Index stays -1 when nothing or the first row (the Process row) is selected.
				// Otherwise the grid's row index is passed to InsertElement.
				var index = -1;
				if (this.list_selector.SelectedIndex > 0)
				{
					index = this.list_selector.SelectedIndex;
				}

                // Web elements get a CSS block, and desktop elements get a UI element block.
                BlockBaseElement? newelement = null;
				if (element.IsInternet)
				{
					newelement = new BlockCSSElement();
				}
				else
				{
					newelement = new BlockUIElement();
				}
				element.ValvaRioData.Selector.InsertElement(index, newelement);

				FillSelectors(tree_structures.SelectedNode());
			}
			catch
			{
			}
		}
		private async void tool_selector_deleterow_Click(object? sender, RoutedEventArgs e)
		{
			try
			{
				if (this.list_selector.SelectedItem == null)
				{
					return;
				}
				var element = tree_structures.SelectedNode().ToElement();
				if (element == null)
				{
					return;
				}
				if (element.ValvaRioData == null)
				{
					return;
				}
				if (element.ValvaRioData.Selector == null)
				{
					return;
				}
				// Only element blocks can be deleted. The Process row fails the type test and
				// returns before the question is asked. Errors here are logged rather than
				// silently dropped.
				var index = this.list_selector.SelectedIndex;
				var tag = Selectors[index].Tag;
				if (tag is not BlockBaseElement block)
				{
					return;
				}
				if (await MessageBox.MessageQuestion(this,
					   Properties.Resources.DeleteRowText, "ValvaRio") != MsBox.Avalonia.Enums.ButtonResult.Yes) return;

				element.ValvaRioData.Selector.RemoveElement(block);

				FillSelectors(tree_structures.SelectedNode());
			}
			catch (Exception ex)
			{
				ProcessAgent.App.cLog.WriteProcessLog(ex);
			}
		}
	}
}
