/*
 * Shows a captured image, runs an OCR engine over it in the background, and lets the user pick a
 * recognized text and a click offset relative to it. ShowDialog stores the image, shows the window
 * and pumps events until OnClosed sets IsClosed, then returns the result chosen by the finish or
 * cancel button. On load the lists and counters are filled and a 100 ms timer starts recognition;
 * the refresh button restarts that timer. SaveData copies the controls into the public fields that
 * the timer handler and engine read. PictureDraw redraws red boxes after load, after recognition
 * and on text edits, and pointer handlers turn hovers into tooltips and a click into find text and
 * offsets.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Markup.Xaml;
using Avalonia.Media.Imaging;
using Avalonia.Threading;
using OCRModules;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using static OCRModules.ClassOCRLanguages;

namespace ToolDialogs
{
	public partial class WindowOCRClickText : Window , INotifyPropertyChanged
	{
		/// <summary>
		/// Exit condition of the loop in ShowDialog; only OnClosed sets it.
		/// </summary>
		public bool IsClosed = false; //show or close
		/// <summary>
		/// Starts as Cancel so closing the window by its frame reports Cancel; only the finish
		/// button sets OK.
		/// </summary>
		private DialogResult DialogResult = DialogResult.Cancel;
		private SkiaSharp.SKBitmap ThisImage = null;
		private SkiaSharp.SKPaint BrushRed = new SkiaSharp.SKPaint() { Color = SkiaSharp.SKColors.Red, Style = SkiaSharp.SKPaintStyle.Stroke };
		private MyShapes.MyRect ThisRect = MyShapes.MyRect.Empty;
		/// <summary>
		/// Zero means no scale chosen yet: FillOCRModule replaces 0 with a per-engine default, and
		/// SaveData maps a zero reading to 1.
		/// </summary>
		public float OCRScale = 0;

		/// <summary>
		/// Comma-separated names of the checked languages, built by SaveLanguages and read back by
		/// LoadLanguages.
		/// </summary>
		public string Languages = "";
		public string Module = "Tesseract OCR";
		public string FindText = "";
		public int FindTextPercent = 80;
		public int Occurence = 1;
		/// <summary>
		/// OffsetX and OffsetY hold the click point relative to the top-left corner of the matched
		/// text rectangle.
		/// </summary>
		public int OffsetX = 0;
		public int OffsetY = 0;

		public ObservableCollection<string> Modules { get; set; } = new ObservableCollection<string>();
		public ObservableCollection<LanguageItem> LanguageItems { get; set; } = new ObservableCollection<LanguageItem>();

		#region INotifyPropertyChanged
		public event PropertyChangedEventHandler PropertyChanged;
		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
		protected virtual bool SetProperty<T>(ref T item, T value, [CallerMemberName] string propertyName = null)
		{
			if (EqualityComparer<T>.Default.Equals(item, value)) return false;
			item = value;
			OnPropertyChanged(propertyName);
			return true;
		}
		#endregion

		private Bitmap _MainImage;
		public Bitmap MainImage
		{
			get { return _MainImage; }
			set => this.SetProperty<Bitmap>(ref _MainImage, value);
		}

		private string _PictureTooltip;
		public string PictureTooltip
		{
			get { return _PictureTooltip; }
			set => this.SetProperty<string>(ref _PictureTooltip, value);
		}

		/// <summary>
		/// Replaced on every recognition tick; drawing, tooltips and click handling all read its
		/// Result.
		/// </summary>
		private OCRModules.ClassOCRBase cOCR = new OCRModules.ClassTesseract();
		private OCRModules.ClassOCRLanguages cLanguages = new OCRModules.ClassOCRLanguages();
		private DispatcherTimer timer_initialize;
		/// <summary>
		/// Keeps combo_module_SelectionChanged idle while the Loaded handler sets the initial
		/// selection.
		/// </summary>
		private bool IsMyLoaded = false;
		private bool IsRecognizing = false;

		public WindowOCRClickText()
		{
			InitializeComponent();
			if (Design.IsDesignMode)
			{
				return;
			}
			// Bindings to MainImage, PictureTooltip, Modules and LanguageItems resolve against the
			// window itself.
			this.DataContext = this;
			this.Title = "Click on Text Recognized from Screen (OCR)";
			Loaded += WindowOCRClickText_Loaded;
			timer_initialize = new DispatcherTimer();
			timer_initialize.Interval = TimeSpan.FromMilliseconds(100);
			timer_initialize.Tick += Timer_initialize_Tick;
		}

		public DialogResult ShowDialog(SkiaSharp.SKBitmap clipImage, MyShapes.MyRect clipRect)
		{
			ThisImage = clipImage;
			ThisRect = clipRect;
			Show();
			while (!IsClosed) DialogsExtensions.DoEvents();
			return this.DialogResult;
		}

		private void WindowOCRClickText_Loaded(object sender, Avalonia.Interactivity.RoutedEventArgs e)
		{
			Modules.Clear();
			foreach (string item in OCRModules.ClassOCRBase.Modules)
			{
				Modules.Add(item);
			}
			if (Module == null || Module.Length == 0)
			{
				Module = "Tesseract OCR"; //Default Tesseract ocr engine
			}
			combo_module.SelectedItem = Module; //Default Tesseract ocr engine
			numeric_occurence.Text = Occurence.ToString();
			numeric_findtextpercent.Text = FindTextPercent.ToString();

			LoadLanguages(Languages);
			PictureDraw();

			IsMyLoaded = true;
			// Started only after IsMyLoaded is set, so the first recognition sees fully loaded
			// controls.
			timer_initialize.Start();
		}
		/// <summary>
		/// Recognition is deferred to a one-shot timer so the window can appear before the slow OCR
		/// call; a tick during a running recognition restarts the timer, so two never overlap.
		/// </summary>
		private async void Timer_initialize_Tick(object sender, EventArgs e)
		{
			timer_initialize.Stop();
			if (IsRecognizing) { timer_initialize.Start(); return; }
			IsRecognizing = true;
			try
			{
				// Controls are copied into fields first, because Recognize runs off the UI thread
				// and reads only Module, Languages, OCRScale and ThisImage.
				SaveData();
				FillOCRModule();
				this.Cursor = new Avalonia.Input.Cursor(Avalonia.Input.StandardCursorType.Wait);
				// The previous engine is disposed before a new one is built from the currently
				// selected module name.
				if (cOCR != null) { cOCR.Dispose(); cOCR = null; }
				cOCR = OCRModules.ClassOCRBase.GetOCR(Module, null, null, null, null, null);
				// Recognition runs on a worker thread so the window stays responsive; after the
				// await, PictureDraw runs back on the UI thread.
				await Task.Run(() =>
				{
					Recognize();
				});
				PictureDraw();
			}
			catch
			{
			}
			finally
			{
				this.Cursor = Avalonia.Input.Cursor.Default;
				IsRecognizing = false;
			}
		}

		private void Recognize()
		{
			try
			{
				// Any exception is swallowed, and PictureDraw then draws whatever Result the
				// engine holds.
				cOCR.Initialize();
				cOCR.SetLanguages(Languages);
				cOCR.OCRScale = OCRScale;
				cOCR.ParseTsv(ThisImage);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Fills in the default only when OCRScale is 0. Example: choosing Microsoft OCR makes the
		/// combo handler zero the scale, so this sets 2 and shows "2" in text_scale. Unlisted
		/// module names leave the value unchanged.
		/// </summary>
		private void FillOCRModule()
		{
			// Engine
			if (Module == "Tesseract OCR")
			{
				if (OCRScale == 0) OCRScale = 3; //default for tesseract
			}
			else if (Module == "Yandex Vision")
			{
				if (OCRScale == 0) OCRScale = 1; //default for yandex
			}
			else if (Module == "Microsoft OCR")
			{
				if (OCRScale == 0) OCRScale = 2; //default for microsoft
			}
			else if (Module == "Abbyy OCR")
			{
				if (OCRScale == 0) OCRScale = 1; //default for abbyy
			}

			// Written back to the text box so the next SaveData reads the same scale.
			text_scale.Text = OCRScale.ToString();
		}
		private void But_refresh_Click(object sender, Avalonia.Interactivity.RoutedEventArgs e)
		{
			SaveData();
			timer_initialize.Start();
		}

		protected override void OnClosed(EventArgs e)
		{
			// Ends the event loop in ShowDialog.
			IsClosed = true;
			base.OnClosed(e);
		}

		private void but_cancel_Click(object sender, Avalonia.Interactivity.RoutedEventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void but_finish_Click(object sender, Avalonia.Interactivity.RoutedEventArgs e)
		{
			// Saves the controls first so the caller reads the final values from the public
			// fields.
			SaveData();
			DialogResult = DialogResult.OK;
			Close();
		}
		private void SaveData()
		{
			Languages = SaveLanguages();
			Module = combo_module.SelectedItemAsString();
			FindText = text_findtext.Text ?? "";
			FindTextPercent = ClassSystem.ToInt32(numeric_findtextpercent.Text);
			Occurence = ClassSystem.ToInt32(numeric_occurence.Text);
			OCRScale = ClassSystem.ToFloat(text_scale.Text);
			// After SaveData, OCRScale is never 0.
			if (OCRScale == 0) OCRScale = 1;
			OffsetX = ClassSystem.ToInt32(text_offsetX.Text);
			OffsetY = ClassSystem.ToInt32(text_offsetY.Text);
		}

		/// <summary>
		/// Returns a copy of ThisImage with red outlines: every recognized item when the find text
		/// is blank, otherwise only the matched rectangle; returns null on any exception.
		/// </summary>
		private SkiaSharp.SKBitmap GetResultImage()
		{
			try
			{
				SkiaSharp.SKBitmap result = new SkiaSharp.SKBitmap(ThisImage.Width, ThisImage.Height);
				using (SkiaSharp.SKCanvas canvas = new SkiaSharp.SKCanvas(result))
				{
					canvas.DrawImage(SkiaSharp.SKImage.FromBitmap(ThisImage), new SkiaSharp.SKPoint(0, 0));
					if (cOCR.Result.Status == OCRStatus.Success)
					{
						string sFind = (text_findtext.Text ?? "").Trim();
						if (sFind.Length == 0)
						{
							foreach (OCRModules.OCRResult.ResultItem it in cOCR.Result.Items)
							{
								MyShapes.MyRect rw = it.Rect;
								// Grows the box by 2 pixels on each side so the stroke does not
								// cover the glyphs, e.g. (10,20,50x12) becomes (8,18,54x16).
								rw.X -= 2;
								rw.Y -= 2;
								rw.Width += 4;
								rw.Height += 4;
								canvas.DrawRect(rw, BrushRed);
							}
						}
						else
						{
							// Occurrence and percent are read from the controls, not the saved
							// fields, so the box follows edits made before SaveData.
							MyShapes.MyRect rw1 = cOCR.Result.FindText(sFind, Extensions.ToInt32(numeric_occurence.Text??""), Extensions.ToInt32(numeric_findtextpercent.Text??""));
							if (!rw1.IsEmpty)
							{
								rw1.X -= 2;
								rw1.Y -= 2;
								rw1.Width += 4;
								rw1.Height += 4;
								canvas.DrawRect(rw1, BrushRed);
							}
						}
					}
				}
				return result;
			}
			catch
			{
				return null;
			}
		}

		private void PictureDraw()
		{
			if (ThisImage == null) return;
			try
			{
				SkiaSharp.SKBitmap bmp = GetResultImage();
				MainImage = bmp.ToBitmap();
			}
			catch
			{
			}
		}
		//Languages
		private void LoadLanguages(string value)
		{
			try
			{
				// Every known language is listed; a row is checked when it is among the items
				// parsed from value.
				var items = cLanguages.GetItems(value);
				LanguageItems.Clear();
				foreach (var item in cLanguages.Items)
				{
					LanguageItem li = new LanguageItem()
					{
						Name = item.Name,
						IsChecked = items.Contains(item)
					};
					LanguageItems.Add(li);
				}
			}
			catch
			{
			}
		}
		/// <summary>
		/// Joins the checked names with commas, e.g. checked "eng" and "rus" give "eng,rus";
		/// nothing checked gives "".
		/// </summary>
		private string SaveLanguages()
		{
			try
			{
				var sb = new StringBuilder();
				for (int i = 0; i < LanguageItems.Count; i++)
				{
					if (LanguageItems[i].IsChecked)
					{
						if (sb.Length > 0) sb.Append(",");
						sb.Append(LanguageItems[i].Name);
					}
				}
				return sb.ToString();
			}
			catch
			{
				return "";
			}
		}
		/// <summary>
		/// One row of the language checklist; it raises change notifications so checkbox bindings
		/// stay in sync.
		/// </summary>
		public class LanguageItem : INotifyPropertyChanged
		{
			private string _Name = "";
			public string Name
			{
				get { return _Name; }
				set => this.SetProperty<string>(ref _Name, value);
			}
			private bool _IsChecked = false;
			public bool IsChecked
			{
				get { return _IsChecked; }
				set => this.SetProperty<bool>(ref _IsChecked, value);
			}
			#region INotifyPropertyChanged
			public event PropertyChangedEventHandler PropertyChanged;
			protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
			{
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
			}
			protected virtual bool SetProperty<T>(ref T item, T value, [CallerMemberName] string propertyName = null)
			{
				if (EqualityComparer<T>.Default.Equals(item, value)) return false;
				item = value;
				OnPropertyChanged(propertyName);
				return true;
			}
			#endregion
		}

		private void text_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Redraws so the outlines follow the current find text.
			PictureDraw();
		}

		/// <summary>
		/// A tooltip appears only while the find text is empty; it shows the text of the first item
		/// whose rectangle contains the pointer, with pointer coordinates truncated to integers.
		/// </summary>
		private void picture_image_PointerMoved(object sender, PointerEventArgs e)
		{
			try
			{
				bool IsTooltip = false;
				var point = e.GetCurrentPoint(picture_image);
				Avalonia.Point loc = point.Position;
				if (cOCR.Result.Status == OCRStatus.Success)
				{
					string sFind = (text_findtext.Text ?? "");
					if (sFind.Length == 0)
					{
						try
						{
							for (int i = 0; i < cOCR.Result.Items.Count; i++)
							{
								if (cOCR.Result.Items[i].Rect.Contains(new System.Drawing.Point((int)loc.X, (int)loc.Y)))
								{
									PictureTooltip = cOCR.Result.Items[i].Text.Trim();
									ToolTip.SetTip(picture_image, PictureTooltip);
									ToolTip.SetShowDelay(picture_image, 100);
									ToolTip.SetIsOpen(picture_image, true);
									IsTooltip = true;
									break;
								}
							}
						}
						catch
						{
						}
					}
				}
				// The tooltip is closed whenever no item was hit.
				if (!IsTooltip)
				{
					PictureTooltip = null;
					ToolTip.SetIsOpen(picture_image, false);
				}
			}
			catch
			{
			}
		}

		private void picture_image_PointerReleased(object sender, PointerReleasedEventArgs e)
		{
			try
			{
				PictureTooltip = null;
				ToolTip.SetIsOpen(picture_image, false);
				var point = e.GetCurrentPoint(picture_image);
				Avalonia.Point loc = point.Position;
				SetPointToClick(loc);
			}
			catch
			{
			}
		}
		/// <summary>
		/// With find text set, the offset is the click minus the match's top-left corner, e.g. a
		/// click at (130,45) on a match at left 100, top 40 gives offsets 30 and 5. With blank find
		/// text, the item under the click becomes the find text and the recursive call recomputes
		/// offsets against it.
		/// </summary>
		private void SetPointToClick(Avalonia.Point location)
		{
			// Cleared first so a failed lookup leaves the offset boxes empty.
			text_offsetX.Text = "";
			text_offsetY.Text = "";
			if (cOCR.Result.Status == OCRStatus.Success)
			{
				string sFind = text_findtext.Text ?? "";
				if (sFind.Length > 0)
				{
					MyShapes.MyRect rFind = cOCR.Result.FindText(sFind, Extensions.ToInt32(numeric_occurence.Text ?? ""), Extensions.ToInt32(numeric_findtextpercent.Text??""));
					if (rFind.IsEmpty) return;
					text_offsetX.Text = ((int)location.X - (int)rFind.Left).ToString();
					text_offsetY.Text = ((int)location.Y - (int)rFind.Top).ToString();
				}
				else
				{
					foreach (OCRModules.OCRResult.ResultItem it in cOCR.Result.Items)
					{
						if (it.Rect.Contains(new System.Drawing.Point((int)location.X, (int)location.Y)))
						{
							text_findtext.Text = it.Text;
							SetPointToClick(location);
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Switching engine zeroes the scale so FillOCRModule loads that engine's default;
		/// recognition itself waits for the refresh button.
		/// </summary>
		private void combo_module_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (!IsMyLoaded) return;
			SaveData();
			OCRScale = 0;
			FillOCRModule();
		}
	}
}
