/*
 * Runs an interactive element picker: Start subscribes global mouse-move and key-up hooks, and one
 * background thread polls the volatile ThisWork state that those hooks set. In basic mode a mouse
 * move asks the worker to highlight the element under the cursor, Ctrl picks it, Shift toggles the
 * locator and Escape cancels. In CV mode Ctrl or Shift queues a capture that the worker runs:
 * element lookup, screenshot, optional recognition, then a dialog that reports back through
 * CaptureCVSuccess or CaptureCVCancel. cvLock guards the joint transitions of ThisWork and
 * CaptureCVMode shared by the hooks, the worker and the dialog callbacks.
 */
using MyShapes;
using ProcessAgent.Automation;
using ProcessAgent.ClassTools;
using SherpaAXUI.Input;
using SkiaSharp;
using System;
using System.Drawing;
using System.Threading;
using ToolDialogs;

namespace ProcessAgent.Helpers;

public class ControlHighlightElement : IClassEmpty
{
	public enum HighlightType
	{
		Basic = 0,
		BasicWindow = 1,
		Screen = 2,
		Extended = 3
	}

	public enum WorkType
	{
		Stop = 0,
		Cancel = 1,
		Success = 2,
		Capture = 3,
		InWork = 4,
		BlockWork = 5,
		CaptureBasicElement = 6,
		CaptureCV1 = 7,
		CaptureCV2 = 8,
		SuccessCV = 9,
		SuccessScreen = 10
	}

	public enum HookKeyCode
	{
		Escape = 9,
		LControlKey = 37,
		RControlKey = 105,
		ShiftKey = 50
	}

	/// <summary>
	/// Serializes the CV checks and transitions, so a hook callback and the worker cannot both
	/// claim the same ThisWork value.
	/// </summary>
	private readonly object cvLock = new object();

	/// <summary>
	/// CV sub-phase: CaptureCV1 while hovering, CaptureCV2 once a capture is queued, Stop when
	/// finished; the worker checks it alongside ThisWork to drop stale work.
	/// </summary>
	public volatile WorkType CaptureCVMode = WorkType.CaptureCV1;

	public string CaptureCVData = "";

	public Point OffsetCaptureCV = Point.Empty;

	private ClassBase Base;

	private bool IsHideLocator = false;

	private HighlightType ThisType { get; set; }

	private Action<AutomationElement> ActionSuccess { get; set; }

	private AutomationElement ActionBasicElement { get; set; }

	private Action ActionCancel { get; set; }

	private AutomationHelpers.FindElementEnum FinalFindElement { get; set; }

	private Thread HighlightThread { get; set; }

	/// <summary>
	/// State machine for the worker loop: hooks and dialog callbacks write it,
	/// HighlightThreadProcessed reads and resets it; InWork and BlockWork keep the worker polling.
	/// </summary>
	private volatile WorkType ThisWork = WorkType.Stop;

	/// <summary>
	/// True when Shift queued the capture, which selects CaptureCVLoadCache over
	/// CaptureCVRecognize.
	/// </summary>
	private bool cvLoadCache;

	/// <summary>
	/// Cursor position taken at the key press, so the element is looked up where the user pressed,
	/// not where the cursor is when the worker gets to it.
	/// </summary>
	private Point cvCapturePoint;

	public SKBitmap ImageCaptureCV;

	/// <summary>
	/// True while the capture dialog is open; key presses then go to the dialog and the worker
	/// waits.
	/// </summary>
	public volatile bool IsShowFormCaptureCV = false;

	internal void Initialize(ClassBase _base)
	{
		Base = _base;
	}

	/// <summary>
	/// The worker calls this when it sees Stop; setting Stop here also ends the loop if it is
	/// called from outside.
	/// </summary>
	internal void Dispose()
	{
		ThisWork = WorkType.Stop;
		Stop();
	}

	/// <summary>
	/// Removes both handler sets whatever the mode. It leaves ThisWork alone, so the worker thread
	/// keeps running; only the Stop state ends it.
	/// </summary>
	internal void Stop()
	{
		lock (cvLock)
		{
			CaptureCVMode = WorkType.Stop;
		}
		App.IsSimulate(false);
		App.SpyAgentLocator.Close();
		App.HookMouseMove -= Basic_HookMouseMove;
		App.HookKeyUp -= Basic_HookKeyUp;
		App.HookMouseMove -= CV_HookMouseMove;
		App.HookKeyUp -= CV_HookKeyUp;
	}

	/// <summary>
	/// findElement is used for the final pick; hover highlighting always looks up with
	/// OnlyRectangle.
	/// </summary>
	public void Start(Action<AutomationElement> actionSuccess, Action actionCancel, HighlightType type = HighlightType.Basic, AutomationHelpers.FindElementEnum findElement = AutomationHelpers.FindElementEnum.None)
	{
		App.cCache.Clear();
		ThisType = type;
		ActionSuccess = actionSuccess;
		ActionCancel = actionCancel;
		FinalFindElement = findElement;
		Start();
	}

	/// <summary>
	/// Base.CurrentMode equal to "CV" selects the CV hooks, any other value the basic ones. A
	/// thread is created only when none exists; HighlightThread is cleared only after the loop
	/// exits, so a restart reuses the running worker.
	/// </summary>
	private void Start()
	{
		App.IsSimulate(false);
		ThisWork = WorkType.InWork;
		if (MainHelpers.Paths.IsCVTest)
		{
			App.cLog.WriteLog("Start CurrentMode: " + Base.CurrentMode);
		}
		if (Base.CurrentMode == "CV")
		{
			lock (cvLock)
			{
				CaptureCVMode = WorkType.CaptureCV1;
				IsShowFormCaptureCV = false;
			}
			App.ShowTextOverlay.Show(Properties.Resources.CVCtrlShift);
			App.HookMouseMove += CV_HookMouseMove;
			App.HookKeyUp += CV_HookKeyUp;
		}
		else
		{
			App.HookMouseMove += Basic_HookMouseMove;
			App.HookKeyUp += Basic_HookKeyUp;
		}
		if (HighlightThread == null)
		{
			HighlightThread = new Thread(HighlightThreadProcessed);
			App.lang(HighlightThread);
			HighlightThread.Start();
		}
	}

	/// <summary>
	/// Moves InWork to CaptureCV1 only during the hover phase; while the worker holds BlockWork
	/// further moves are dropped, so at most one hover lookup is pending.
	/// </summary>
	private void CV_HookMouseMove(object sender, MouseMoveEventArgs e)
	{
		lock (cvLock)
		{
			if (ThisWork != WorkType.InWork || CaptureCVMode != WorkType.CaptureCV1)
			{
				return;
			}
			ThisWork = WorkType.CaptureCV1;
		}
	}

	/// <summary>
	/// While the dialog is open, keys are forwarded to it and its exceptions are swallowed so the
	/// hook callback never throws.
	/// </summary>
	private void CV_HookKeyUp(object sender, KeyUpEventArgs e)
	{
		if (IsShowFormCaptureCV)
		{
			if (e.Key == KeyboardKey.Escape)
			{
				try
				{
					ToolDialogs.Program.fCaptureCVClickEscape();
				}
				catch
				{
				}
			}
			else if (e.Key == KeyboardKey.LeftControl || e.Key == KeyboardKey.RightControl)
			{
				try
				{
					ToolDialogs.Program.fCaptureCVClickCtrl();
				}
				catch
				{
				}
			}
			else if (e.Key == KeyboardKey.LeftShift || e.Key == KeyboardKey.RightShift)
			{
				try
				{
					ToolDialogs.Program.fCaptureCVClickShift();
				}
				catch
				{
				}
			}
			else if (e.Key == KeyboardKey.LeftOption || e.Key == KeyboardKey.RightOption)
			{
				try
				{
					ToolDialogs.Program.fCaptureCVClickAlt();
				}
				catch
				{
				}
			}
			return;
		}
		lock (cvLock)
		{
			// Key presses count while idle or while a hover lookup is pending or running.
			if (ThisWork != WorkType.InWork && ThisWork != WorkType.CaptureCV1 && ThisWork != WorkType.BlockWork)
			{
				return;
			}
			if (e.Key == KeyboardKey.Escape)
			{
				ThisWork = WorkType.Cancel;
				return;
			}
			bool isControl = e.Key == KeyboardKey.LeftControl || e.Key == KeyboardKey.RightControl;
			bool isShift = e.Key == KeyboardKey.LeftShift || e.Key == KeyboardKey.RightShift;
			// Only Ctrl or Shift in the hover phase queue a capture; a second press while
			// CaptureCV2 is pending is ignored.
			if ((!isControl && !isShift) || CaptureCVMode != WorkType.CaptureCV1)
			{
				return;
			}
			cvLoadCache = isShift;
			cvCapturePoint = (Point)App.helpers.GetCursor(0, 0);
			// Both are set together because the capture methods require both; a cancel or Stop
			// that changes either one aborts the capture.
			CaptureCVMode = WorkType.CaptureCV2;
			ThisWork = WorkType.CaptureCV2;
			if (MainHelpers.Paths.IsCVTest)
			{
				App.cLog.WriteProcessLog($"[CV capture] Capture queued: loadCache={isShift}; waiting for highlight worker.");
			}
		}
	}

	/// <summary>
	/// Waits for the locator to close so the highlight is not in the screenshot, then rechecks the
	/// state because a cancel may have arrived meanwhile. The element at the recorded point is
	/// expanded by GetHighlightType, the screen is captured and recognition runs; the dialog opens
	/// only if the result file exists. Errors are logged in test mode only, and the worker then
	/// returns to the hover phase.
	/// </summary>
	private void CaptureCVRecognize()
	{
		SKBitmap screenshot = null;
		try
		{
			if (!App.SpyAgentLocator.CloseAndWait())
			{
				throw new InvalidOperationException("Locator did not exit; CV screenshot was cancelled to avoid capturing the highlight.");
			}
			if (ThisWork != WorkType.CaptureCV2 || CaptureCVMode != WorkType.CaptureCV2)
			{
				return;
			}
			if (MainHelpers.Paths.IsCVTest)
			{
				App.cLog.WriteLog("CV: Start");
			}
			Point p = cvCapturePoint;
			if (MainHelpers.Paths.IsCVTest)
			{
				App.cLog.WriteProcessLog($"[CV capture] Ctrl capture: cursor={p}; finding element.");
			}
			// IsWrongElement returns false for null, so a null element passes it and is caught by
			// the next test.
			ActionBasicElement = App.cWork.UIAutomation.FromPoint(p, FinalFindElement, Base);
			if (IsWrongElement(ActionBasicElement))
			{
				if (MainHelpers.Paths.IsCVTest)
				{
					App.cLog.WriteProcessLog("[CV capture] Element rejected by IsWrongElement; recognition was not started.");
				}
				ActionBasicElement = null;
				return;
			}
			if (ActionBasicElement == null)
			{
				if (MainHelpers.Paths.IsCVTest)
				{
					App.cLog.WriteProcessLog("[CV capture] No element found at cursor; recognition was not started.");
				}
				return;
			}
			ActionBasicElement = GetHighlightType(ActionBasicElement, ThisType);
			App.ShowTextOverlay.Close();
			Thread.Sleep(1000);
			if (MainHelpers.Paths.IsCVTest)
			{
				App.cLog.WriteProcessLog($"[CV capture] Selected element rectangle={ActionBasicElement.BoundingRectangle}; capturing background.");
			}
			screenshot = global::Helpers.SystemInformation.CaptureScreen(delegate(string message)
			{
				if (MainHelpers.Paths.IsCVTest)
				{
					App.cLog.WriteProcessLog("[CV capture] " + message);
				}
			});
			if (screenshot == null)
			{
				throw new InvalidOperationException("CV background screenshot is empty.");
			}
			if (MainHelpers.Paths.IsCVTest)
			{
				App.cLog.WriteProcessLog($"[CV capture] Background captured: {screenshot.Width}x{screenshot.Height}; starting recognition.");
			}
			if (MainHelpers.Paths.IsCVTest)
			{
				App.cLog.WriteLog("CV: Start RecognizeCV");
			}
			App.helpers.RecognizeCV(ActionBasicElement, Base);
			if (MainHelpers.Paths.IsCVTest)
			{
				App.cLog.WriteLog("CV: End RecognizeCV");
			}
			if (System.IO.File.Exists(MainHelpers.Paths.FileCaptureCV))
			{
				System.Drawing.Rectangle rectWindow = ActionBasicElement.BoundingRectangle;
				ShowFormCaptureCV(screenshot, rectWindow, MainHelpers.Paths.FileCaptureCV);
				// The dialog now owns the bitmap; clearing the local keeps finally from disposing
				// it.
				screenshot = null;
			}
			else if (MainHelpers.Paths.IsCVTest)
			{
				App.cLog.WriteProcessLog("[CV capture] Recognition produced no result file; returning to element selection.");
			}
		}
		catch (Exception ex)
		{
			if (MainHelpers.Paths.IsCVTest)
			{
				App.cLog.WriteProcessLog($"[CV capture] Capture failed before opening selection dialog: {ex}");
			}
		}
		finally
		{
			screenshot?.Dispose();
		}
	}

	/// <summary>
	/// Without a result file this falls back to full recognition; otherwise it repeats the lookup
	/// and screenshot but skips RecognizeCV and reuses the existing file.
	/// </summary>
	private void CaptureCVLoadCache()
	{
		SKBitmap screenshot = null;
		try
		{
			if (!System.IO.File.Exists(MainHelpers.Paths.FileCaptureCV))
			{
				CaptureCVRecognize();
				return;
			}
			if (!App.SpyAgentLocator.CloseAndWait())
			{
				throw new InvalidOperationException("Locator did not exit; CV screenshot was cancelled to avoid capturing the highlight.");
			}
			if (ThisWork != WorkType.CaptureCV2 || CaptureCVMode != WorkType.CaptureCV2)
			{
				return;
			}
			Point p = cvCapturePoint;
			if (MainHelpers.Paths.IsCVTest)
			{
				App.cLog.WriteLog("CV: Start");
			}
			ActionBasicElement = App.cWork.UIAutomation.FromPoint(p, FinalFindElement, Base);
			if (IsWrongElement(ActionBasicElement))
			{
				ActionBasicElement = null;
				return;
			}
			if (ActionBasicElement == null)
			{
				return;
			}
			App.ShowTextOverlay.Close();
			Thread.Sleep(1000);
			screenshot = global::Helpers.SystemInformation.CaptureScreen();
			if (screenshot == null)
			{
				throw new InvalidOperationException("CV background screenshot is empty.");
			}
			App.ShowTextOverlay.Show(Properties.Resources.CaptureCVWait);
			ActionBasicElement = GetHighlightType(ActionBasicElement, ThisType);
			System.Drawing.Rectangle rectWindow = ActionBasicElement.BoundingRectangle;
			ShowFormCaptureCV(screenshot, rectWindow, MainHelpers.Paths.FileCaptureCV);
			screenshot = null;
		}
		catch (Exception ex)
		{
			if (MainHelpers.Paths.IsCVTest)
			{
				App.cLog.WriteProcessLog(ex);
			}
		}
		finally
		{
			screenshot?.Dispose();
		}
	}

	/// <summary>
	/// Marks the dialog open and stops hover tracking before showing it; on failure the flag is
	/// cleared so the worker does not wait forever, and the error is rethrown.
	/// </summary>
	private void ShowFormCaptureCV(SKBitmap backImage, System.Drawing.Rectangle rectWindow, string fileCaptureCV)
	{
		IsShowFormCaptureCV = true;
		App.HookMouseMove -= CV_HookMouseMove;
		if (MainHelpers.Paths.IsCVTest)
		{
			App.cLog.WriteLog($"CV rectWindow = {rectWindow}");
		}
		try
		{
			ToolDialogs.Program.ShowWindowCaptureCV(this, backImage, rectWindow, fileCaptureCV);
		}
		catch
		{
			IsShowFormCaptureCV = false;
			throw;
		}
	}

	/// <summary>
	/// Acts only in InWork, so moves while a lookup is pending are dropped.
	/// </summary>
	private void Basic_HookMouseMove(object sender, MouseMoveEventArgs e)
	{
		if (ThisWork == WorkType.InWork)
		{
			ThisWork = WorkType.Capture;
		}
	}

	/// <summary>
	/// In Screen type, Ctrl goes straight to SuccessScreen without an element lookup. Shift flips
	/// IsHideLocator, which the worker checks before drawing.
	/// </summary>
	private void Basic_HookKeyUp(object sender, KeyUpEventArgs e)
	{
		if (ThisWork == WorkType.InWork)
		{
			if (e.Key == KeyboardKey.Escape)
			{
				ThisWork = WorkType.Cancel;
			}
			else if (e.Key == KeyboardKey.LeftControl || e.Key == KeyboardKey.RightControl)
			{
				if (ThisType == HighlightType.Screen)
				{
					ThisWork = WorkType.SuccessScreen;
				}
				else
				{
					ThisWork = WorkType.CaptureBasicElement;
				}
			}
			else if (e.Key == KeyboardKey.LeftShift || e.Key == KeyboardKey.RightShift)
			{
				IsHideLocator = !IsHideLocator;
				App.SpyAgentLocator.Hide();
			}
		}
	}

	/// <summary>
	/// Polls every 10 ms while InWork or BlockWork, then handles one state per pass and resets it
	/// before looping. Only the Stop state exits, after which HighlightThread is cleared so the
	/// next Start creates a new thread.
	/// </summary>
	private void HighlightThreadProcessed()
	{
		while (true)
		{
			while (ThisWork == WorkType.InWork || ThisWork == WorkType.BlockWork)
			{
				Thread.Sleep(10);
			}
			if (ThisWork == WorkType.Stop)
			{
				Dispose();
				break;
			}
			// Basic pick uses the current cursor, not a recorded point; a rejected element or an
			// exception returns to hovering. The finally block also runs on continue.
			if (ThisWork == WorkType.CaptureBasicElement)
			{
				try
				{
					App.SpyAgentLocator.Close();
					Point p = (Point)App.helpers.GetCursor(0, 0);
					ActionBasicElement = App.cWork.UIAutomation.FromPoint(p, FinalFindElement, null);
					if (IsWrongElement(ActionBasicElement))
					{
						ActionBasicElement = null;
						ThisWork = WorkType.InWork;
						continue;
					}
					ActionBasicElement = GetHighlightType(ActionBasicElement, ThisType);
					ActionBasicElement?.BuildSelector();
					ThisWork = WorkType.Success;
					continue;
				}
				catch
				{
					ThisWork = WorkType.InWork;
				}
				finally
				{
					App.IsSimulate(false);
				}
			}
			// Resets to InWork first so the next mouse move can queue another lookup; Screen type
			// shows the locator over the whole virtual screen instead.
			if (ThisWork == WorkType.Capture)
			{
				ThisWork = WorkType.InWork;
				if (ThisType == HighlightType.Screen)
				{
					App.SpyAgentLocator.Show(global::Helpers.SystemInformation.VirtualScreen, 0, "");
					continue;
				}
				try
				{
					Point cursor = (Point)App.helpers.GetCursor(0, 0);
					AutomationHelpers.FindElementEnum findElement = AutomationHelpers.FindElementEnum.OnlyRectangle;
					AutomationElement hoveredElement = App.cWork.UIAutomation.FromPoint(cursor, findElement, null);
					if (IsWrongElement(hoveredElement))
					{
						hoveredElement = null;
						continue;
					}
					hoveredElement = GetHighlightType(hoveredElement, ThisType);
					if (hoveredElement != null && !IsHideLocator)
					{
						hoveredElement.DrawHighlight(0, "");
					}
					continue;
				}
				catch
				{
					continue;
				}
			}
			// Rechecks under the lock and claims BlockWork so further moves are ignored during the
			// lookup. The highlight is drawn only if no capture was queued meanwhile, and finally
			// returns only BlockWork to InWork, keeping any Cancel or CaptureCV2 set by a key
			// press.
			if (ThisWork == WorkType.CaptureCV1)
			{
				lock (cvLock)
				{
					if (ThisWork != WorkType.CaptureCV1)
					{
						continue;
					}
					ThisWork = WorkType.BlockWork;
				}
				try
				{
					Point cursor = (Point)App.helpers.GetCursor(0, 0);
					AutomationElement hoveredElement = App.cWork.UIAutomation.FromPoint(cursor, AutomationHelpers.FindElementEnum.OnlyRectangle, Base);
					if (!IsWrongElement(hoveredElement))
					{
						hoveredElement = GetHighlightType(hoveredElement, ThisType);
						lock (cvLock)
						{
							if (ThisWork == WorkType.BlockWork && CaptureCVMode == WorkType.CaptureCV1)
							{
								hoveredElement?.DrawHighlight(0, "");
							}
						}
					}
					continue;
				}
				catch
				{
					continue;
				}
				finally
				{
					lock (cvLock)
					{
						if (ThisWork == WorkType.BlockWork)
						{
							ThisWork = WorkType.InWork;
						}
					}
				}
			}
			// After a capture that opened no dialog (rejected element, no result file, failure or
			// cancel-free return) the hover phase resumes; removing the mouse handler before
			// adding it keeps it subscribed once.
			if (ThisWork == WorkType.CaptureCV2)
			{
				if (IsShowFormCaptureCV)
				{
					Thread.Sleep(10);
					continue;
				}
				try
				{
					if (cvLoadCache)
					{
						CaptureCVLoadCache();
					}
					else
					{
						CaptureCVRecognize();
					}
					continue;
				}
				catch (Exception ex)
				{
					if (MainHelpers.Paths.IsCVTest)
					{
						App.cLog.WriteProcessLog($"[CV capture] Capture worker failed: {ex}");
					}
					continue;
				}
				finally
				{
					lock (cvLock)
					{
						if (ThisWork == WorkType.CaptureCV2 && !IsShowFormCaptureCV)
						{
							CaptureCVMode = WorkType.CaptureCV1;
							App.HookMouseMove -= CV_HookMouseMove;
							App.HookMouseMove += CV_HookMouseMove;
							ThisWork = WorkType.InWork;
						}
					}
				}
			}
			// Stop only unhooks, so the worker stays alive in InWork. If no element was stored,
			// one is looked up at the cursor; if that is still null the cancel callback runs
			// instead.
			if (ThisWork == WorkType.Success)
			{
				ThisWork = WorkType.InWork;
				Stop();
				if (ActionSuccess == null)
				{
					continue;
				}
				App.SpyAgentLocator.Hide();
				if (ActionBasicElement == null)
				{
					ActionBasicElement = App.cWork.UIAutomation.FromPoint((Point)App.helpers.GetCursor(0, 0), FinalFindElement, null);
					ActionBasicElement = GetHighlightType(ActionBasicElement, ThisType);
					if (ActionBasicElement != null)
					{
						ActionBasicElement.BuildSelector();
					}
				}
				if (ActionBasicElement != null)
				{
					if (FinalFindElement.HasFlag(AutomationHelpers.FindElementEnum.AlternateSelectors))
					{
						ActionBasicElement.GetAlternateSelectors();
					}
					ActionSuccess?.Invoke(ActionBasicElement);
				}
				else
				{
					ActionCancel?.Invoke();
				}
				continue;
			}
			// Needs both a stored element and non-empty CaptureCVData; otherwise it cancels. On
			// success the selector is switched to CV mode with the dialog's data and cursor
			// offset.
			if (ThisWork == WorkType.SuccessCV)
			{
				ThisWork = WorkType.InWork;
				Stop();
				if (ActionBasicElement == null)
				{
					ActionCancel?.Invoke();
				}
				else if (ClassSystem.IsEmpty(CaptureCVData))
				{
					ActionCancel?.Invoke();
				}
				else
				{
					if (MainHelpers.Paths.IsCVTest)
					{
						App.cLog.WriteLog("CV: Start BuildSelector");
					}
					App.ShowTextOverlay.Show(Properties.Resources.CaptureCVWait);
					ActionBasicElement.BuildSelector();
					if (MainHelpers.Paths.IsCVTest)
					{
						App.cLog.WriteLog("CV: End BuildSelector");
					}
					ActionBasicElement.Selector.Process.Mode = "CV";
					ActionBasicElement.Selector.Process.CVData = CaptureCVData;
					ActionBasicElement.OffsetCursorPosition = OffsetCaptureCV;
					ActionSuccess?.Invoke(ActionBasicElement);
				}
			}
			else
			{
				// No lookup is made; the callback receives whatever ActionBasicElement currently
				// holds.
				if (ThisWork == WorkType.SuccessScreen)
				{
					ThisWork = WorkType.InWork;
					Stop();
					if (ActionSuccess != null)
					{
						App.SpyAgentLocator.Close();
						ActionSuccess?.Invoke(ActionBasicElement);
					}
					continue;
				}
				if (ThisWork == WorkType.Cancel)
				{
					ThisWork = WorkType.InWork;
					Stop();
					ActionCancel?.Invoke();
				}
			}
		}
		HighlightThread = null;
	}

	/// <summary>
	/// True rejects elements of the current process and, outside panel mode, elements outside the
	/// internet or desktop scope Base requires. Null and exceptions give false, so callers still
	/// need a null check.
	/// </summary>
	private bool IsWrongElement(AutomationElement element)
	{
		try
		{
			if (element == null)
			{
				return false;
			}
			if (element.ProcessId == Base.CurrentProcessId)
			{
				return true;
			}
			if (Base.IsPanel)
			{
				return false;
			}
			if (Base.IsInternet && !element.IsInternet)
			{
				return true;
			}
			if (Base.IsDesktop && !element.IsDesktop)
			{
				return true;
			}
			return false;
		}
		catch
		{
			return false;
		}
	}

	/// <summary>
	/// For BasicWindow, walks up parents to the first element with IsApplication and returns the
	/// element just below it: button, pane, window, app gives window. If no ancestor is an
	/// application, or the type is different, the input comes back unchanged.
	/// </summary>
	public AutomationElement GetHighlightType(AutomationElement hoveredElement, HighlightType thisType)
	{
		try
		{
			if (hoveredElement == null)
			{
				return hoveredElement;
			}
			if (thisType == HighlightType.BasicWindow)
			{
				try
				{
					AutomationElement current = hoveredElement;
					AutomationElement child = hoveredElement;
					try
					{
						while (current != null)
						{
							if (current.IsApplication)
							{
								hoveredElement = child;
								break;
							}
							child = current;
							current = current.Parent;
						}
					}
					catch
					{
						current = null;
					}
				}
				catch
				{
				}
			}
			return hoveredElement;
		}
		catch
		{
			return hoveredElement;
		}
	}

	/// <summary>
	/// Called from the dialog; moving to Cancel under the lock makes the worker run the cancel
	/// path.
	/// </summary>
	public void CaptureCVCancel()
	{
		lock (cvLock)
		{
			IsShowFormCaptureCV = false;
			CaptureCVMode = WorkType.Stop;
			ThisWork = WorkType.Cancel;
		}
	}

	/// <summary>
	/// Results are stored before the state change, so the worker finds them once it sees SuccessCV.
	/// </summary>
	public void CaptureCVSuccess(string captureCVData, MyPoint offsetCaptureCV, SKBitmap imageCaptureCV)
	{
		CaptureCVData = captureCVData;
		OffsetCaptureCV = (Point)offsetCaptureCV;
		ImageCaptureCV = imageCaptureCV;
		lock (cvLock)
		{
			IsShowFormCaptureCV = false;
			CaptureCVMode = WorkType.Stop;
			ThisWork = WorkType.SuccessCV;
		}
	}
}
