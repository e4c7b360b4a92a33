/*
 * Clicks, hovers, scrolls or expands a UI element found by selector, records such elements, and
 * tests selectors. Capture starts the element picker; OnClickUI and GenerateToolsSuccess turn the
 * pick into a block whose Selector or Selector2 is filled depending on PropertyName. Highlight and
 * Verify search for a block's element with cache and descendant settings changed and then
 * restored. Highlight also draws the element, while Verify only reports whether it exists.
 * Processed performs the action and, when Selector2 is set, waits for that second element to
 * appear or disappear, repeating the action up to AttemptsSelector2 times.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using ProcessAgent.Helpers;
using ProcessAgent.Properties;

using MainHelpers;

using ProcessAgent.AutomationHelpers;
using ProcessAgent.Automation;
using ProcessAgent.ClassTools;

namespace ProcessAgent.ClassTools
{
    /// <summary>
	/// Клик на UI элемент
	/// </summary>
	public class ClassClickUI : ClassBase
    {
		public override void Dispose()
        {
            base.Dispose();
		}

        // Произвести захват элемента
		public override void Capture()
		{
			base.Capture();
			CurrentSelectedElement = App.cWork.UIAutomation.GetDesktop();

			string helpermes = Resources.KeyAll;
			// A retry or a non-empty command string clears BlockID and switches the overlay hint
			// to the escape-to-cancel text.
			if (BlockID == "Retry" || (CommandString != null && CommandString.Length > 0))
			{
				BlockID = "";
				helpermes = Resources.KeyEscapeCancel;
			} 

			ControlHighlightElement.HighlightType hType = ControlHighlightElement.HighlightType.Basic;

			// Picking a Selector2 target shows the highlight hint instead; this check runs last,
			// so it overrides the retry hint.
			if (PropertyName == "Selector2")
			{
				hType = ControlHighlightElement.HighlightType.Basic;
				helpermes = Resources.HighlightCtrl;
			}
			App.ShowTextOverlay.Show(helpermes);

			cHighlightElement.Start(OnClickUI,
				OnToolsCancel, hType, FindElementEnum.None);
		}

		#region ==================================================== ИНТЕРФЕЙНЫЕ ФУНКЦИИ =========

		// Успешный вызов
		private void OnClickUI(AutomationElement element)
		{
			CurrentSelectedElement = element;
			GenerateToolsSuccess(Actions.Click.ToString());
		}

        // Успешный вызов
        private void GenerateToolsSuccess(string methodClick)
		{
			// A non-empty CommandString replaces the action passed in, such as the Click from
			// OnClickUI.
			if (CommandString != null && CommandString.Length > 0)
				methodClick = CommandString;

			BaseUIBlock block = new BaseUIBlock();

            block.ID = BlockID;
            block.InternalName = CurrentInternalName;
            block.InternalType = CurrentInternalType;

            // An empty PropertyName counts as "Selector": the selector and the cursor offset
            // within the element are stored. "Selector2" stores only the second selector and no
            // offsets, and any other name leaves both selectors unset.
            if (PropertyName == "Selector" || ClassSystem.IsEmpty(PropertyName))
            {
                block.Selector = CurrentSelectedElement.Selector;
                block.OffsetX = CurrentSelectedElement.OffsetCursorPosition.X;
                block.OffsetY = CurrentSelectedElement.OffsetCursorPosition.Y;
            }
            else if (PropertyName == "Selector2")
            {
                block.Selector2 = CurrentSelectedElement.Selector;
            }

            // This runs after the CommandString override, so an internal name containing
            // MouseWheel always records a Vertical action.
            if (CurrentInternalName.Contains("MouseWheel"))
                methodClick = Actions.Vertical.ToString();

            // Properties
			block.Action = methodClick;
			// Hover blocks get a default hold of 5 seconds, which Processed sleeps as OverTime;
			// panel blocks get a WaitTime of 10.
			if (block.Action == Actions.Over.ToString())
				block.OverTime = 5;

			if (IsPanel)
				block.WaitTime = 10;
            IsPanelGenerateNameType(ref block);

			OnToolsSuccess(block);
		}
		#endregion

		#region ==================================================== ФУНКЦИИ БИЗНЕС ЛОГИКИ =======
		public bool Highlight(BaseUIBlock block)
		{
			try
			{
				// An empty selector returns false before any static setting is touched.
				if (block.Selector.IsEmpty())
					return false;
				// A missing ProcessID is created here, so the caller's block is changed.
				if (block.ProcessID == null)
					block.ProcessID = ProcessID.New();

                // Cache and descendant settings are static. They are saved here and restored after
                // the search, also when the search throws.
                bool currentcachestate = App.cCache.EnableCache;
                bool currentenabledescendant = ClassNativeElement.EnableDescendant;
                int currentcountentrydescendant = ClassNativeElement.CountEntryDescendant;
                App.cCache.EnableCache = false;
                ClassNativeElement.EnableDescendant = true;
                // For the search the cache is off, descendant search is on and the entry count is
                // 99; the finally block puts the saved values back.
                ClassNativeElement.CountEntryDescendant = 99;
                AutomationElement element = null;
                try
                {

                App.ShowTextOverlay.Show(Resources.ShowTextOverlay1);
                var processRect = GetProcessWindowRect(ref block);

				App.ShowTextOverlay.Show(Resources.ShowTextOverlay2);
				FindElementEnum findEnum = FindElementEnum.IsHighlight;

				// Fast mode turns descendant search back off and adds IsHighlightFast; null or
				// false keeps the full search.
				if (block.CanUsedFast != null)
				{
					if (block.CanUsedFast == true)
					{
                        ClassNativeElement.EnableDescendant = false;
                        findEnum |= FindElementEnum.IsHighlightFast;
					}
				}

                ClassNativeElement.SetBlockParams(block);
                element = App.helpers.FindElement(block, findEnum);
                }
                finally
                {
                    App.cCache.EnableCache = currentcachestate;
                    ClassNativeElement.EnableDescendant = currentenabledescendant;
                    ClassNativeElement.CountEntryDescendant = currentcountentrydescendant;
                }
				// DrawHighlight is called with 2000, then the method blocks for 4 seconds before
				// returning true.
				if (element != null)
				{
                    element.DrawHighlight(2000, "");
                    Thread.Sleep(4000);
					return true;
				}
			}
			catch (Exception ex)
			{
                // Exceptions are logged only in selector test mode; otherwise they are swallowed
                // and false is returned.
                if (MainHelpers.Paths.IsSelectorTest)
                {
                    App.cLog.WriteProcessLog(ex);
                }
			}

			return false;
		}

		public bool Verify(BaseUIBlock block)
        {
			try
			{
				if (block.Selector.IsEmpty())
					return false;
				if (block.ProcessID == null)
					block.ProcessID = ProcessID.New();
                // Uses the same save and restore as Highlight, but descendant search is turned off
                // and the entry count is left unchanged.
                bool currentcachestate = App.cCache.EnableCache;
                bool currentenabledescendant = ClassNativeElement.EnableDescendant;
                App.cCache.EnableCache = false;
                ClassNativeElement.EnableDescendant = false;
                try
                {
                    ClassNativeElement.SetBlockParams(block);
                    // Searches with IgnoreScroll and IgnoreRectangle. Any exception, including one
                    // thrown while restoring, ends in the outer catch and returns false.
                    var element = App.helpers.FindElement(block, FindElementEnum.IgnoreScroll | FindElementEnum.IgnoreRectangle);

                    return element != null;
                }
                finally
                {
                    App.cCache.EnableCache = currentcachestate;
                    ClassNativeElement.EnableDescendant = currentenabledescendant;
                }
			}
			catch
			{
				return false;
			}
		}
		
		// Выполнение блока
		internal override void Processed(BaseUIBlock block)
        {
			try
			{
                // Все хорошо
                block.Result = PSResult.Success(block.ProcessID);

                // получает окно, и, если это селекторы интернета - берет оттуда корректный процесс id
                GetProcessWindowRect(ref block);

                // параметры поиска
                int _DelayBeforeSelector2 = block.DelayBeforeSelector2.GetValueOrDefault();
                // Selector2 defaults are no delay, a 10-second wait, 1 attempt and an empty appear
                // type. A negative delay becomes 0, and a non-positive wait or attempt count
                // becomes 1.
                int _WaitTimeSelector2 = block.WaitTimeSelector2.GetValueOrDefault(10);
                int _AttemptsSelector2 = block.AttemptsSelector2.GetValueOrDefault(1);
                // The appear type is lower-cased, so "Appear" and "APPEAR" both match below.
                string _AppearTypeSelector2 = (block.AppearTypeSelector2 ?? "").ToLower();
                int _PausePerScrollSelector2 = block.PausePerScrollSelector2.GetValueOrDefault();
                if (_DelayBeforeSelector2 < 0) _DelayBeforeSelector2 = 0;
                if (_WaitTimeSelector2 <= 0) _WaitTimeSelector2 = 1;
                if (_AttemptsSelector2 <= 0) _AttemptsSelector2 = 1;

                // Опции для поиска
				FindElementEnum findEnum = FindElementEnum.IsForeground;
				if (block.AutoScroll != null)
				{
					if (block.AutoScroll == false)
						findEnum |= FindElementEnum.IgnoreScroll;
				}

                // findEnum2 serves only the Selector2 search; for wheel and scroll actions it also
                // carries IgnoreScroll and CheckVisible.
                FindElementEnum findEnum2 = FindElementEnum.IsForeground;
                if (block.AutoScroll != null)
                {
                    if (block.AutoScroll == false)
                        findEnum2 |= FindElementEnum.IgnoreScroll;
                }
                if (block.Action == "Wheel" || block.Action == "Vertical" || block.Action == "Horizontal")
                {
                    findEnum2 |= FindElementEnum.IgnoreScroll;
                    findEnum2 |= FindElementEnum.CheckVisible;
                }

                AutomationElement element = null;
                bool selector2find = false;
                string selector2bad = "";
                // Each attempt repeats the whole action. The loop ends after the first attempt
                // when there is no Selector2, or as soon as the Selector2 condition is met.
                for (; _AttemptsSelector2 > 0; _AttemptsSelector2--)
                {
                    element = null;

                    // Without a selector or offsets, the action happens at the current cursor
                    // position.
                    var elementPoint = App.helpers.CursorPosition;

                    // Точка для ввода текста
                    Point elementPointText = App.helpers.CursorPosition;

                    if (block.AbsolutePoint != null)
                    {
                        // With AbsolutePoint, the offsets are screen coordinates. They are copied
                        // into both points and then nulled on the block, so the offset steps below
                        // take elementPointText and later attempts see no offsets. If a selector
                        // is present, both points are overwritten by the element afterwards.
                        if (block.AbsolutePoint == true)
                        {
                            if (block.OffsetX != null)
                            {
                                elementPoint.X = block.OffsetX.Value;
                                elementPointText.X = block.OffsetX.Value;
                                block.OffsetX = null;   // обнуляем, чтобы не прибавлялось потом
                            }
                            if (block.OffsetY != null)
                            {
                                elementPoint.Y = block.OffsetY.Value;
                                elementPointText.Y = block.OffsetY.Value;
                                block.OffsetY = null;
                            }
                        }
                    }


                    // elementPoint becomes the element's top-left corner and elementPointText the
                    // point from GetClickablePoint(Center).
                    if (block.Selector.IsNotEmpty())
                    {
                        // Есть селектор
                        // 1. Задержка больше 0 - инициализация окна, ожидание доступности
                        if (!App.helpers.WaitFindElement(block, findEnum, out element))
                            return;

                        var rect = element.BoundingRectangle;
						elementPoint = rect.Location;
						elementPointText = element.GetClickablePoint(ClickOffsetEnum.Center);
                    }


                    // Offset rules per axis: with no element or a positive offset, the offset is
                    // added to elementPoint. A negative offset with an element counts back from
                    // the right edge, and zero keeps the left edge. A null offset takes
                    // elementPointText. E.g. for a rect spanning X 100 to 150, OffsetX 15 gives
                    // 115 and OffsetX -10 gives 140.
                    if (block.OffsetX != null)
                    {
                        if (element == null || block.OffsetX > 0)
                            elementPoint.X += block.OffsetX.Value;
                        else
                        {
                            if (block.OffsetX < 0)
                            {
                                var rect = element.BoundingRectangle;
                                elementPoint.X = rect.Right + block.OffsetX.Value;
                            }
                        }
                    }
                    else
                    {
						elementPoint.X = elementPointText.X;
                    }

                    // The same rules apply on Y, with negative offsets counting from the bottom
                    // edge.
                    if (block.OffsetY != null)
                    {
                        if (element == null || block.OffsetY > 0)
                            elementPoint.Y += block.OffsetY.Value;
                        else
                        {
                            if (block.OffsetY < 0)
                            {
                                var rect = element.BoundingRectangle;
                                elementPoint.Y = rect.Bottom + block.OffsetY.Value;
                            }
                        }
                    }
                    else
                    {
						elementPoint.Y = elementPointText.Y;
                    }

                    // Перемещаем курсор мыши
                    App.helpers.SimulateMove(elementPoint, block);

                    // Операции над элементом
                    if (block.Action == Actions.Expand.ToString() ||
                        block.Action == Actions.Collapse.ToString())
                    {
                        // Операция разворачивания и сворачивания дерева
                        element.ExpandCollapse(block.Action);
                    }
                    else if (block.Action == Actions.Over.ToString())
                    {
                        // Перемещаем курсор мыши
                        App.helpers.CursorPosition = elementPoint;
                        // OverTime counts seconds; zero or negative means no hold.
                        if (block.OverTime != null)
                        {
                            int sec = (int)block.OverTime;
                            if (sec > 0)
                                Thread.Sleep(sec * 1000);
                        }
                    }
                    else if (block.Action == Actions.Wheel.ToString() ||
                        block.Action == Actions.Vertical.ToString())
                    {
                        App.helpers.CursorPosition = elementPoint;
                        // A null WheelDelta scrolls by 1. The boolean passed to SimulateWheel is
                        // true only for the Horizontal action.
                        int clicks = 1;
                        if (block.WheelDelta != null)
                            clicks = block.WheelDelta.Value;
                        App.helpers.SimulateWheel(clicks, false);
                        // PausePerScrollSelector2 adds a pause in seconds after each scroll,
                        // before Selector2 is checked.
                        if (_PausePerScrollSelector2 > 0)
                            Thread.Sleep(_PausePerScrollSelector2 * 1000);
                    }
                    else if (block.Action == Actions.Horizontal.ToString())
                    {
                        App.helpers.CursorPosition = elementPoint;
                        int clicks = 1;
                        if (block.WheelDelta != null)
                            clicks = block.WheelDelta.Value;
                        App.helpers.SimulateWheel(clicks, true);
                        if (_PausePerScrollSelector2 > 0)
                            Thread.Sleep(_PausePerScrollSelector2 * 1000);
                    }
                    else
                    {
                        // Клики
                        bool messagesSent = false;

                        // Perform simulated messages clicking
                        if (block.SimulateMessages != null)
                        {
                            // Message simulation needs a found element. App.IsSimulate is switched
                            // on around it and reset in finally even if SimulateMessages throws. A
                            // false return ends the block with the not-supported error.
                            if (block.SimulateMessages == true && element != null)
                            {
                                try
                                {
                                    App.IsSimulate(true);
                                    bool result = element.SimulateMessages(elementPoint, block.Action);
                                    if (!result)
                                    {
                                        block.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: This function is not supported");
                                        return;
                                    }
                                    messagesSent = true;
                                }
                                finally
                                {
                                    App.IsSimulate(false);
                                }
                            }
                        }

                        // The simulated click runs only when no messages were sent; UseInvoke true
                        // with an element ends with the not-supported error instead of clicking.
                        if (!messagesSent)
                        {
                            // Perform invoke clicking
                            if (block.UseInvoke != null)
                            {
                                if (block.UseInvoke == true && element != null)
                                {
                                    block.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: This function is not supported");
                                    return;
                                }
                            }

                            // Симулируем клик
                            App.helpers.SimulateClick(elementPoint, block);
                        }
                    }

                    // Without Selector2 the first attempt is final.
                    if (block.Selector2.IsEmpty())
                        break;

                    // Check secondary
                    // Wait secondary
                    // Check secondary again
                    if (_DelayBeforeSelector2 > 0)
                    {
                        Thread.Sleep(_DelayBeforeSelector2 * 1000);
                    }

                    // The Selector2 search runs as a separate block built from Selector2.Copy(),
                    // sharing ProcessID and using the Selector2 wait time.
                    BaseUIBlock s2block = new BaseUIBlock
                    {
                        ProcessID = block.ProcessID,
                        WaitTime = _WaitTimeSelector2,
                        Selector = block.Selector2.Copy()
                    };

                    // This value is compared with elapsed seconds, so it is a timeout in seconds:
                    // default 10, and negative becomes 0. E.g. 10 means polling about once a
                    // second until just over 10 seconds have passed.
                    int ElapsedMilliseconds = block.WaitTimeSelector2.GetValueOrDefault(10);
                    if (ElapsedMilliseconds < 0) ElapsedMilliseconds = 0;
                    var sw = Stopwatch.StartNew();
                    while (true)
					{
						var found = App.helpers.FindElement(s2block, findEnum2);
						// "appear" succeeds once the element is found and "disappear" once it is
						// not. Any other value, including the empty default, meets no condition
						// and always runs to the timeout.
						if (_AppearTypeSelector2 == "appear")
						{
							if (found != null) // Found
							{
                                sw.Stop();
								selector2find = true;
								selector2bad = "";
								break;
							}
						}
						else if (_AppearTypeSelector2 == "disappear")
						{
							if (found == null) // Not found
							{
                                sw.Stop();
								selector2find = true;
								selector2bad = "";
								break;
							}
						}

                        // On timeout the failing selector part is recorded and selector2find stays
                        // false, so the outer loop repeats the action while attempts remain.
                        if (sw.Elapsed.TotalSeconds > ElapsedMilliseconds)
						{
							selector2find = false;
							selector2bad = s2block.Selector.GetStringBadBlock();
							break;
						}
						Thread.Sleep(1000);
                        // The cache is cleared between polls, so the next search does not start
                        // from cached state.
                        App.cCache.Clear();
                    }
                    sw.Stop();

                    if (selector2find)
						break;
				}

				// Successfull search of the element

				if (block.Selector2.IsEmpty())
				{
					// A found element sets a result with the current process ID for its type; with
					// no selector, the Success set at the start stays.
					if (element != null)
						block.Result = PSResult.Success(App.cWork.UIAutomation.GetCurrentProcessID(block.ProcessID, element.InternalType, null));
				}
				else
				{
					// With Selector2, success needs an element or no selector at all, plus an
					// empty selector2bad after the last attempt. Otherwise the result is
					// ELEMENTNOTFOUND with the Wait prefix.
					if (element != null || block.Selector.IsEmpty())
					{
						if (ClassSystem.IsEmpty(selector2bad))
						{
							if (element != null)
							{
                                block.Result = PSResult.Success(App.cWork.UIAutomation.GetCurrentProcessID(block.ProcessID, element.InternalType, null));
							}
							else
							{
								block.Result = PSResult.Success(block.ProcessID);
							}
						}
						else
							block.Result = PSResult.Error("ERRORCONST_ELEMENTNOTFOUND: Wait: " + selector2bad);
					}
					else
					{
						block.Result = PSResult.Error("ERRORCONST_ELEMENTNOTFOUND: Wait: " + selector2bad);
					}
				}
			}
			catch (Exception ex)
			{
				// Any exception becomes an INTERNALBLOCKERROR result with the exception message.
				block.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + ex.Message);
			}
		}
		#endregion
    }
}
