/*
 * Code-behind for the main window that ties the shared pattern object `Program.cPattern`, the page
 * view `cScreen`, the thumbnail strip and the editor panels together. The Loaded handler
 * subscribes to their events, then a one-shot background timer finishes start-up: screen setup,
 * saved settings, zoom, an empty pattern, the recent-file menus and reopening the files from the
 * last session. Pattern events refresh the title, the status colours, the thumbnails and the
 * per-item work data. Screen events fill the status-bar labels, rescaled by the zoom. A user close
 * is cancelled first so the save prompt and the release of the source can run asynchronously;
 * after that the window closes itself again and saves settings once it is closed.
 */
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Platform.Storage;
using Avalonia.Threading;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace PatternGenerator
{
	public partial class MainWindow: Window, INotifyPropertyChanged
	{
		/// <summary>
		/// One-shot timer that defers the heavier start-up steps until after the Loaded handler has
		/// returned; its tick handler stops it at once.
		/// </summary>
		private DispatcherTimer timer_initialize;

		#region Fields: INotifyPropertyChanged

		public event PropertyChangedEventHandler PropertyChanged;
		protected virtual void OnPropertyChanged( [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null )
		{
			PropertyChanged?.Invoke( this, new PropertyChangedEventArgs( propertyName ) );
		}
		/// <summary>
		/// Returns false and raises nothing when the default comparer finds the values equal.
		/// Otherwise it stores the value and raises PropertyChanged with the caller's member name.
		/// </summary>
		protected virtual bool SetProperty<T>( ref T item, T value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null )
		{
			if( EqualityComparer<T>.Default.Equals( item, value ) )
			{
				return false;
			}

			item = value;
			this.OnPropertyChanged( propertyName );
			return true;
		}

		#endregion

		/// <summary>
		/// Recent-file lists for source documents and for patterns, keyed "source" and "pattern".
		/// They are loaded in the start-up tick and merged into one menu by FillRecentFiles.
		/// </summary>
		private ClassRecentFiles RecentSource = new ClassRecentFiles("source");
		private ClassRecentFiles RecentPattern = new ClassRecentFiles("pattern");

		public MainWindow()
		{
			InitializeComponent();
			// In the designer only the XAML is built, with no event wiring, so the designer never
			// touches Program.cPattern or the settings.
			if( Design.IsDesignMode )
			{
				return;
			}
			this.Loaded += MainWindow_Loaded;
			this.Closing += MainWindow_Closing;
		}

		private void MainWindow_Loaded( object sender, RoutedEventArgs e )
		{
			// Setting the window as its own DataContext makes bindings in the markup resolve
			// against this class's properties.
			this.DataContext = this;
			cThumbnails.Initialize();
			cThumbnails.PageDoubleClick += CThumbnails_PageDoubleClick;

			// Fills the zoom list with 20 entries: "10%", "20%" and so on up to "200%".
			toolimage_combo_scale.Items.Clear();
			for( int i = 10; i <= 200; i += 10 )
			{
				toolimage_combo_scale.Items.Add( $"{i}%" );
			}

			// All subscriptions are made before the timer starts, so events raised by NewPattern
			// and LoadPrevious in the tick already reach these handlers.
			Program.cPattern.Changed += Pattern_Changed;
			Program.cPattern.FilesChanged += Pattern_FilesChanged;
			Program.cPattern.StatusChanged += Pattern_StatusChanged;
			Program.cPattern.Notification += Pattern_Notification;
			Program.cPattern.UpdateThumbnails += CPattern_UpdateThumbnails;
			Program.cPattern.PropertiesChanged += CPattern_PropertiesChanged;

			cScreen.ZoomMouseChanged += CScreen_ZoomMouseChanged;
			cScreen.StatusCursorChanged += CScreen_StatusCursorChanged;
			cScreen.StatusRectChanged += CScreen_StatusRectChanged;
			cScreen.StatusPageChanged += CScreen_StatusPageChanged;
			cScreen.SelectedItemChanged += CScreen_SelectedItemChanged;

			// Default layers: anchors, attributes, tables and drawing tables are shown and the OCR
			// layers are hidden. Each flag is paired with ToggleViewItem so the button icon and
			// background match it.
			cScreen.ViewAnchors = true;
			ToggleViewItem( toolimage_viewanchors_image, true );

			cScreen.ViewAttributes = true;
			ToggleViewItem( toolimage_viewattributes_image, true );

			cScreen.ViewTables = true;
			ToggleViewItem( toolimage_viewtables_image, true );

			cScreen.ViewDrawingTables = true;
			ToggleViewItem( toolimage_viewdrawingtables_image, true );

			cScreen.ViewOcrBlocks = false;
			ToggleViewItem( toolimage_viewocrblocks_image, false );

			cScreen.ViewOcrTables = false;
			ToggleViewItem( toolimage_viewocrtables_image, false );

			cScreen.ViewOcrLines = false;
			ToggleViewItem( toolimage_viewocrlines_image, false );

			// Every editor panel reports edits through the same handler, which only marks the
			// pattern as changed.
			cEditSettings.ContextChanged += CEdit_ContextChanged;

			cEditAnchors.ContextChanged += CEdit_ContextChanged;
			cEditAnchors.AnchorPlaceAddForAnchor += CEditAnchors_AnchorPlaceAddForAnchor;

			cEditAttributes.ContextChanged += CEdit_ContextChanged;
			cEditAttributes.AnchorPlaceAddForAttribute += CEditAttributes_AnchorPlaceAddForAttribute;

			cEditTables.ContextChanged += CEdit_ContextChanged;
			cEditTables.AnchorPlaceAddForTable += CEditTables_AnchorPlaceAddForTable;
			cEditTables.ColumnAddForTable += CEditTables_ColumnAddForTable;

			cEditDrawingTables.ContextChanged += CEdit_ContextChanged;
			cEditDrawingTables.ColumnAddForDrawingTable += CEditDrawingTables_ColumnAddForDrawingTable;

			// The 10 ms interval at Background priority lets pending higher-priority dispatcher
			// work, such as the first layout, run before the tick.
			timer_initialize = new DispatcherTimer( TimeSpan.FromMilliseconds( 10 ), DispatcherPriority.Background, timer_initialize_Tick );
			timer_initialize.Start();
		}
		private void CEdit_ContextChanged( object sender, PropertyChangedEventArgs e )
		{
			Program.cPattern.IsChanged = true;
		}
		/// <summary>
		/// The timer is stopped first so this runs once. The order matters: the screen is
		/// initialised before SetScale redraws it, LoadSetting puts the saved zoom text in the
		/// combo before SetScale reads it, NewPattern sets up an empty pattern before LoadPrevious
		/// opens files, and the recent lists are loaded before the menu is filled.
		/// </summary>
		private void timer_initialize_Tick( object sender, EventArgs e )
		{
			timer_initialize.Stop();
			cScreen.Initialize();
			LoadSetting();
			SetScale();
			OnNotification( "" );
			NewPattern();
			RecentSource.Load();
			RecentPattern.Load();
			FillRecentFiles();
			LoadPrevious();
		}
		/// <summary>
		/// Rebuilds the recent menu with source files first, then pattern files. A separator is
		/// added only when both lists are non-empty. The header shows the file name, while the
		/// tooltip and Tag hold the full path that the click handlers read back.
		/// </summary>
		private void FillRecentFiles()
		{
			mainmenu_file_recentfiles.Items.Clear();
			foreach( string item in RecentSource.Items )
			{
				var menu = new MenuItem { Header = Path.GetFileName( item ), Tag = item };
				ToolTip.SetTip( menu, item );
				menu.Click += RecentSource_Click;
				mainmenu_file_recentfiles.Items.Add( menu );
			}
			if(RecentSource.Items.Count > 0 && RecentPattern.Items.Count > 0 )
			{
				mainmenu_file_recentfiles.Items.Add( new Separator() );
			}
			foreach( string item in RecentPattern.Items.ToArray() )
			{
				var menu = new MenuItem { Header = Path.GetFileName( item ), Tag = item };
				ToolTip.SetTip( menu, item );
				menu.Click += RecentPattern_Click;
				mainmenu_file_recentfiles.Items.Add( menu );
			}
		}
		private void RecentSource_Click( object sender, EventArgs e )
		{
			// Clicks whose sender is not a MenuItem, or whose Tag is not a string, are ignored.
			if( sender is not MenuItem menu )
			{
				return;
			}
			if( menu.Tag is not string item )
			{
				return;
			}
			OpenSource( item, 1 );
		}
		private void RecentPattern_Click( object sender, EventArgs e )
		{
			if( sender is not MenuItem menu )
			{
				return;
			}
			if( menu.Tag is not string item )
			{
				return;
			}
			OpenPattern( item );
		}
		private void Pattern_Notification( object sender, EventStatusArgs e )
		{
			OnNotification( e.Value, e.ForeColor );
		}
		private void SetScale()
		{
			string value = $"{toolimage_combo_scale.SelectedValue}";

			if( value == "Fit width" || value == "По ширине" )
			{
				SetScale( 0, fitwidth: true, fitpage: false );
				return;
			}
			if( value == "Fit page" || value == "По размеру страницы" )
			{
				SetScale( 0, fitwidth: false, fitpage: true );
				return;
			}

			double percent = ClassSystem.ToDouble( value.Replace( "%", "" ) );
			toolimage_combo_scale.SelectedValue = percent.ToString().Replace( ",", "." ) + "%";
			SetScale( percent, fitwidth: false, fitpage: false );
		}
		/// <summary>
		/// All three zoom fields are set before UpdateOutImage, so the redraw sees them together.
		/// </summary>
		private void SetScale( double percent, bool fitwidth, bool fitpage )
		{
			cScreen.ZoomPercent = percent;
			cScreen.ZoomFitWidth = fitwidth;
			cScreen.ZoomFitPage = fitpage;
			cScreen.UpdateOutImage();
		}
		/// <summary>
		/// The pattern is reopened before the source. File.Exists returns false for a null or
		/// missing path, so an absent setting skips that step. The pattern path is added to the
		/// recent menu before opening, and a failed open is swallowed, so start-up continues to the
		/// source. The saved page index defaults to 1.
		/// </summary>
		private async void LoadPrevious()
		{
			try
			{
				string fileName = Program.cSetting.GetString( "PreviousFilePattern" );
				if( File.Exists( fileName ) )
				{
					RecentPattern.Add( fileName );
					FillRecentFiles();
					try
					{
						await Program.cPattern.OpenFiles( null, fileName );
					}
					catch
					{
					}
				}
				fileName = Program.cSetting.GetString( "PreviousFileSource" );
				if( File.Exists( fileName ) )
				{
					int pageIndex = Program.cSetting.GetInt32("PreviousPageIndex",1 );
					OpenSource( fileName, pageIndex );
				}
			}
			catch
			{
			}
		}
		private void OnNotification( string value )
		{
			OnNotification( value, Colors.Black );
		}
		/// <summary>
		/// Black text is shown in normal weight; any other colour is shown bold. The toggle
		/// backgrounds are then resynced, the screen is redrawn and App.DoEvents( 10 ) is called.
		/// </summary>
		private void OnNotification( string value, Color foreColor )
		{
			status_label.Text = value;
			status_label.Foreground = new SolidColorBrush( foreColor );
			if( foreColor == Colors.Black )
			{
				status_label.FontWeight = FontWeight.Normal;
			}
			else
			{
				status_label.FontWeight = FontWeight.Bold;
			}
			ToggleViewItem();

			cScreen.UpdateOutImage();
			cScreen.Refresh();
			App.DoEvents( 10 );
		}
		/// <summary>
		/// Finds the enclosing Button through ClassSystem.GetParent and gives it a grey background
		/// when checked, white otherwise. The icon switches between the Eye and EyeOff resources.
		/// Any exception, such as a missing resource, is swallowed.
		/// </summary>
		private void ToggleViewItem( Image toolimage, bool check )
		{
			try
			{
				var button = ClassSystem.GetParent<Button>( toolimage ) as Button;
				if( button != null )
				{
					button.Background = check ? Brushes.LightGray : Brushes.White;
				}
				if( check )
				{
					toolimage.Source = ClassSystem.LoadBitmapFromResource( "Eye.png" );
				}
				else
				{
					toolimage.Source = ClassSystem.LoadBitmapFromResource( "EyeOff.png" );
				}
			}
			catch
			{
			}
		}
		/// <summary>
		/// Resyncs only the button backgrounds from the screen's view flags; the icons are left as
		/// they are.
		/// </summary>
		private void ToggleViewItem()
		{
			toolimage_viewanchors.Background = cScreen.ViewAnchors ? Brushes.LightGray : Brushes.White;
			toolimage_viewattributes.Background = cScreen.ViewAttributes ? Brushes.LightGray : Brushes.White;
			toolimage_viewtables.Background = cScreen.ViewTables ? Brushes.LightGray : Brushes.White;
			toolimage_viewdrawingtables.Background = cScreen.ViewDrawingTables ? Brushes.LightGray : Brushes.White;
			toolimage_viewocrblocks.Background = cScreen.ViewOcrBlocks ? Brushes.LightGray : Brushes.White;
			toolimage_viewocrtables.Background = cScreen.ViewOcrTables ? Brushes.LightGray : Brushes.White;
			toolimage_viewocrlines.Background = cScreen.ViewOcrLines ? Brushes.LightGray : Brushes.White;
		}
		private void CScreen_ZoomMouseChanged( object sender, Avalonia.Vector e )
		{
			// A positive wheel Y zooms in and zero or negative zooms out. Both reuse the toolbar
			// button handlers with null arguments.
			if( e.Y > 0 )
			{
				toolimage_but_scale_in_Click( null, null );
				return;
			}
			toolimage_but_scale_out_Click( null, null );
		}
		private void CScreen_StatusCursorChanged( object sender, MyPoint? e )
		{
			Avalonia.Point? point = null;
			if( e.HasValue )
			{
				// The explicit cast converts the screen's point type to an Avalonia point. A null
				// value passes through and clears the label.
				point = (Avalonia.Point)e.Value;
			}
			SetStatusCursor( point );
		}
		private void CScreen_StatusRectChanged( object sender, StatusRectangle e )
		{
			SetStatusRect( e );
		}
		private void CScreen_StatusPageChanged( object sender, MySize? e )
		{
			Avalonia.Size? size = null;
			if( e.HasValue )
			{
				size = (Avalonia.Size)e.Value;
			}
			SetStatusPage( size );
		}
		public void SetStatusRect( StatusRectangle statusrect )
		{
			if( statusrect == null )
			{
				status_label_rect.Text = "";
				return;
			}

			// The rectangle is rescaled with the raw zoom percent before display and printed as
			// "X;Y;Width;Height". Any ExtraValue text goes on a second line.
			var rect = ClassSystem.Rescale( statusrect.Rect, cScreen.ZoomPercentRaw, true );

			string text = $"{rect.X};{rect.Y};{rect.Width};{rect.Height}";
			if( statusrect.ExtraValue.Length > 0 )
			{
				text += Environment.NewLine + statusrect.ExtraValue;
			}
			status_label_rect.Text = text;
		}
		/// <summary>
		/// Clicking an item on the screen opens its editor tab (1 for anchors, 2 for attributes),
		/// collapses that grid and selects the item's Main object. Other item types are ignored.
		/// </summary>
		private void CScreen_SelectedItemChanged( object sender, object e )
		{
			if( e is AnchorWork )
			{
				var work = e as AnchorWork;
				tabElements.SelectedIndex = 1;
				cEditAnchors.CollapseAllItems();
				cEditAnchors.SelectGridItem( work.Main, true );
				return;
			}
			if( e is AttributeWork )
			{
				var work = e as AttributeWork;
				tabElements.SelectedIndex = 2;
				cEditAttributes.CollapseAllItems();
				cEditAttributes.SelectGridItem( work.Main, true );
				return;
			}
		}
		private void Pattern_Changed( object sender, EventArgs e )
		{
			SetTitle();
			SetStatusPattern();
			// The page-step buttons are enabled only for PDF sources. When no data exists they
			// keep whatever state they had.
			if( Program.cPattern.IsDataExists )
			{
				tool_setting_processing_nextpage.IsEnabled = Program.cPattern.FileSource.IsPdf;
				tool_setting_processing_previouspage.IsEnabled = Program.cPattern.FileSource.IsPdf;
			}
		}
		private void Pattern_FilesChanged( object sender, EventArgs e )
		{
			Pattern_Changed( sender, e );
			// A change of files also clears the properties panel by passing null.
			FillProperties( null );
		}
		private void Pattern_StatusChanged( object sender, EventArgs e )
		{
			// After a status change the title and colours are refreshed, then the work data of
			// every pattern element is rebuilt.
			Pattern_Changed( null, null );
			AllRefresh();
		}
		/// <summary>
		/// Replaces WorkData on the setting and on each anchor, attribute, table and drawing table
		/// using the matching Get helper. A null collection is skipped.
		/// </summary>
		private void AllRefresh()
		{
			if( Program.cPattern.Setting != null )
			{
				Program.cPattern.Setting.WorkData = _SettingWork.Get( Program.cPattern.Setting );
			}
			if( Program.cPattern.Anchors != null )
			{
				AllRefreshAnchors( Program.cPattern.Anchors );
			}
			if( Program.cPattern.Attributes != null )
			{
				foreach( var item in Program.cPattern.Attributes )
				{
					item.WorkData = _AttributeWork.Get( item );
				}
			}
			if( Program.cPattern.Tables != null )
			{
				foreach( var item in Program.cPattern.Tables )
				{
					item.WorkData = _TableWork.Get( item );
				}
			}
			if( Program.cPattern.DrawingTables != null )
			{
				foreach( var item in Program.cPattern.DrawingTables )
				{
					item.WorkData = _DrawingTableWork.Get( item );
				}
			}
		}
		private void AllRefreshAnchors( AnchorWorkCollection anchors )
		{
			if( anchors == null )
			{
				return;
			}
			foreach( var item in anchors )
			{
				item.WorkData = _AnchorWork.Get( item );
			}
		}
		private void CPattern_UpdateThumbnails( object sender, EventArgs e )
		{
			UpdateThumbnails();
		}
		private void CPattern_PropertiesChanged( object sender, EventArgs e )
		{
			FillProperties( null );
		}
		private void SetStatusPattern()
		{
			// None is shown black and normal weight, Error bold red, and Success bold dark green;
			// any other status keeps the previous style. The page-step buttons are always reset to
			// normal weight.
			if( Program.cPattern.Status == ProcessedStatus.None )
			{
				tool_setting_processing.Foreground = Brushes.Black;
				tool_setting_processing.FontWeight = FontWeight.Normal;
			}
			else if( Program.cPattern.Status == ProcessedStatus.Error )
			{
				tool_setting_processing.Foreground = Brushes.Red;
				tool_setting_processing.FontWeight = FontWeight.Bold;
			}
			else if( Program.cPattern.Status == ProcessedStatus.Success )
			{
				tool_setting_processing.Foreground = Brushes.DarkGreen;
				tool_setting_processing.FontWeight = FontWeight.Bold;
			}
			tool_setting_processing_nextpage.FontWeight = FontWeight.Normal;
			tool_setting_processing_previouspage.FontWeight = FontWeight.Normal;
		}
		/// <summary>
		/// With pattern "inv", source "scan.pdf" and unsaved changes, the title becomes "inv -
		/// scan.pdf* - " followed by the form title. The source name and the asterisk appear only
		/// when a pattern name exists.
		/// </summary>
		private void SetTitle()
		{
			string title = "";
			if( Program.cPattern.NamePattern.Length > 0 )
			{
				title = Program.cPattern.NamePattern;
				if( Program.cPattern.NameSource.Length > 0 )
				{
					title += " - " + Program.cPattern.NameSource;
				}

				if( Program.cPattern.IsChanged )
				{
					title += "*";
				}
			}

			if( title.Length > 0 )
			{
				title += " - ";
			}
			title += Properties.Resources.FormTitle;

			this.Title = title;
		}
		private void CThumbnails_PageDoubleClick( object sender, int e )
		{
			// Thumbnails report zero-based indexes, while page numbers here are one-based, so
			// thumbnail 0 opens page 1.
			GotoPageIndex( e + 1 );
		}
		private async void GotoPageIndex( int indexPage )
		{
			// The screen stops drawing while the save prompt runs and the current files are
			// reopened at the new page. The finally block turns it back on even if opening throws.
			Program.cPattern.Status = ProcessedStatus.None;
			cScreen.SetOffScreen();
			try
			{
				await IsSavePattern();
				await Program.cPattern.OpenFiles( null, null, indexPage );
			}
			catch
			{
			}
			finally
			{
				cScreen.SetOnScreen();
			}
		}
		public void SetStatusPage( Avalonia.Size? size )
		{
			if( size == null )
			{
				status_label_page.Text = "";
				return;
			}

			// The page size is rescaled by the raw zoom percent and shown as "Width;Height".
			var ssize = ClassSystem.Rescale( size.Value, cScreen.ZoomPercentRaw, true );
			status_label_page.Text = $"{ssize.Width};{ssize.Height}";
		}
		public void SetStatusCursor( Avalonia.Point? point )
		{
			if( point == null )
			{
				status_label_cursor.Text = "";
				return;
			}

			// The cursor position is rescaled the same way and shown as "X,Y".
			var pt = ClassSystem.Rescale( point.Value, cScreen.ZoomPercentRaw, true );
			status_label_cursor.Text = $"{pt.X},{pt.Y}";
		}
		private void LoadSetting()
		{
			// Defaults are a 100% zoom and a visible thumbnail strip.
			toolimage_combo_scale.SelectedValue = Program.cSetting.GetString( "TextZoom", (object)"100%" );
			SetShowHideThumbnails( Program.cSetting.GetBoolean( "ShowHideThumbnails", false ) );
		}
		private void SaveSetting()
		{
			// The zoom text is always stored. The source path and page are stored only when a
			// source is named, and the pattern path only when a pattern is named. SaveSetting then
			// writes everything.
			Program.cSetting.SetString( "TextZoom", $"{toolimage_combo_scale.SelectedValue}" );
			if( Program.cPattern.NameSource.Length > 0 )
			{
				Program.cSetting.SetString( "PreviousFileSource", Program.cPattern.FileSource.CurrentFileName );
				Program.cSetting.SetInt32( "PreviousPageIndex", Program.cPattern.FileSource.CurrentPageIndex );
			}
			if( Program.cPattern.NamePattern.Length > 0 )
			{
				Program.cSetting.SetString( "PreviousFilePattern", Program.cPattern.FilePattern );
			}
			Program.cSetting.SaveSetting();
		}
		private async void MainWindow_Closing( object sender, WindowClosingEventArgs e )
		{
			if( Design.IsDesignMode )
			{
				return;
			}
			// Programmatic closes go straight through.
			if( e.IsProgrammatic )
			{
				return;
			}
			// A user close is cancelled before the first await, because an async void handler
			// cannot cancel afterwards. If IsSavePattern returns false, the window stays open.
			e.Cancel = true;
			if( !await IsSavePattern() )
			{
				return;
			}
			await IsCloseSourceFile();

			// The handler is detached so the Close call below is not intercepted again, and
			// settings are saved from Closed once the window is really gone.
			this.Closing -= MainWindow_Closing;
			this.Closed += MainWindow_Closed;
			this.Close();
		}
		/// <summary>
		/// The screen stops drawing the page and the source is let go: the loaded page image, and
		/// with it a page rendered into a temporary file, is released before the window goes.
		/// </summary>
		private async Task IsCloseSourceFile()
		{
			cScreen.SetOffScreen();
			// The dispose runs on a worker thread so the UI thread is not blocked while the source
			// is released.
			await Task.Run( () => Program.cPattern.RP?.Dispose() );
		}
		private void MainWindow_Closed( object sender, EventArgs e )
		{
			SaveSetting();
		}
		private async void UpdateThumbnails()
		{
			// Runs on the UI thread. A Tag of "0" means the strip is hidden, so it is cleared. If
			// LastHash matches the source's hash, the existing thumbnails are kept and only
			// scrolled to the current page, converted to zero-based. Otherwise the strip is
			// rebuilt. LastHash is set before the list is fetched, so an empty result is not
			// retried for the same source.
			await Dispatcher.UIThread.InvokeAsync( () =>
			{
				try
				{
					if( $"{toolimage_togglethumb.Tag}" == "0" )
					{
						cThumbnails.Clear();
						return;
					}
					if( cThumbnails.LastHash == Program.cPattern.FileSource.GetStringHash() )
					{
						cThumbnails.ScrollPage( Program.cPattern.FileSource.CurrentPageIndex - 1 );
						App.DoEvents( 10 );
						return;
					}
					cThumbnails.Clear();
					cThumbnails.LastHash = Program.cPattern.FileSource.GetStringHash();
					var items = Program.cPattern.FileSource.GetThumbnails();
					if( items == null || items.Count == 0 )
					{
						return;
					}

					foreach( var item in items )
					{
						var page = new ControlThumbnails.Page();
						page.SetImage( item );
						cThumbnails.Pages.Add( page );
					}
					cThumbnails.ScrollPage( Program.cPattern.FileSource.CurrentPageIndex - 1 );
					App.DoEvents( 10 );
				}
				catch
				{
				}
			} );
		}
		/// <summary>
		/// Hiding sets the first grid column to 0 px and showing sets it to 120 px, with the page
		/// view taking the star column. The Tag records "0" or "1" for UpdateThumbnails and the
		/// toggle button. Only showing triggers a thumbnail refresh.
		/// </summary>
		private void SetShowHideThumbnails( bool isHide )
		{
			if( isHide )
			{
				tableWorkArea.ColumnDefinitions.Clear();
				tableWorkArea.ColumnDefinitions.Add( new ColumnDefinition( 0, GridUnitType.Pixel ) );
				tableWorkArea.ColumnDefinitions.Add( new ColumnDefinition( 100, GridUnitType.Star ) );
				toolimage_togglethumb.Tag = "0";
				toolimage_togglethumb_image.Source = ClassSystem.LoadBitmapFromResource( "toggle_right.png" );
			}
			else
			{
				tableWorkArea.ColumnDefinitions.Clear();
				tableWorkArea.ColumnDefinitions.Add( new ColumnDefinition( 120, GridUnitType.Pixel ) );
				tableWorkArea.ColumnDefinitions.Add( new ColumnDefinition( 100, GridUnitType.Star ) );
				toolimage_togglethumb.Tag = "1";
				toolimage_togglethumb_image.Source = ClassSystem.LoadBitmapFromResource( "toggle_left.png" );
				UpdateThumbnails();
			}
			Program.cSetting.SetBoolean( "ShowHideThumbnails", isHide );
		}
		private void toolimage_togglethumb_Click( object sender, RoutedEventArgs e )
		{
			// A missing Tag counts as "1" (shown), so the first click hides the strip. After that,
			// "1" hides it and "0" shows it.
			if( toolimage_togglethumb.Tag == null )
			{
				toolimage_togglethumb.Tag = "1";
			}
			SetShowHideThumbnails( $"{toolimage_togglethumb.Tag}" == "1" );
		}

		/// <summary>
		/// The wait cursor is turned on first and restored in finally. The path is added to the
		/// recent menu before opening, so a file that fails to open still appears there. Errors are
		/// swallowed.
		/// </summary>
		private async void OpenPattern( string fileName )
		{
			try
			{
				ClassSystem.UseWaitCursor( this, true );

				RecentPattern.Add( fileName );
				FillRecentFiles();

				await Program.cPattern.OpenFiles( null, fileName );
			}
			catch
			{
			}
			finally
			{
				ClassSystem.UseWaitCursor( this, false );
			}
		}
		/// <summary>
		/// Unlike the open methods, this has no try block, so an exception from SavePattern reaches
		/// the caller. The path is added to the recent list before the save.
		/// </summary>
		private void SavePattern( string fileName )
		{
			RecentPattern.Add( fileName );
			FillRecentFiles();

			Program.cPattern.SavePattern( fileName );
		}
		private async void OpenSource( string fileName, int pageIndex = 1 )
		{
			try
			{
				ClassSystem.UseWaitCursor( this, true );

				RecentSource.Add( fileName );
				FillRecentFiles();

				// The processed status is reset before the source is opened at the requested
				// one-based page. Errors are swallowed and the cursor is restored in finally.
				Program.cPattern.Status = ProcessedStatus.None;

				await Program.cPattern.OpenFiles( fileName, null, pageIndex );
			}
			catch
			{
			}
			finally
			{
				ClassSystem.UseWaitCursor( this, false );
			}
		}
	}
}
