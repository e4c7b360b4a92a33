/*
 * Lets a user pick a UI element and store it as a block, then at run time moves a shared
 * automation cursor from that element through the element tree and reads named values from where
 * it ends up. Capture starts highlighting, and a picked element reaches GenerateToolsSuccess,
 * which stores only its selector and passes the block to OnToolsSuccess. Processed later resolves
 * that selector into App.cWork.Cursor and applies the movement commands one step at a time. If
 * text names are given, it then joins the matching snapshot values into the result. Because the
 * cursor lives in App.cWork, a block without a selector continues from the cursor that is already
 * there.
 */
using Helpers;
using ProcessAgent.AutomationHelpers;
using ProcessAgent.Helpers;
using SherpaAXUI;
using System;
using System.Linq;
using MainHelpers;

namespace ProcessAgent.ClassTools
{
    public class ClassSetUICursor : ClassBase
    {
        public override void Dispose()
        {
            base.Dispose();
        }


        #region "Capture"



        public override void Capture()
        {
            base.Capture();

            // The desktop root is the selection until the highlighter reports an element through
            // OnHighlightElement.
            CurrentSelectedElement = App.cWork.UIAutomation.GetDesktop();

            App.ShowTextOverlay.Show(ProcessAgent.Properties.Resources.HighlightCtrl);

            // The capture ends through either OnHighlightElement or OnToolsCancel, and only the
            // first of these produces a block.
            cHighlightElement.Start(OnHighlightElement, OnToolsCancel);
        }



        private void OnHighlightElement(Automation.AutomationElement element)
        {
            CurrentSelectedElement = element;

            GenerateToolsSuccess();
        }



        private void GenerateToolsSuccess()
        {


            // If no element was recorded, the element under the mouse pointer is tried before the
            // capture fails.
            if (CurrentSelectedElement == null)
            {
                CurrentSelectedElement = App.cWork.UIAutomation.FromPoint(App.helpers.GetCursor(), ProcessAgent.AutomationHelpers.FindElementEnum.None);
            }

            if (CurrentSelectedElement == null)
            {
                OnToolsError("CurrentSelectedElement = null");
                return;
            }

            var block = new BaseUIBlock();
            block.ID = BlockID;

            block.InternalName = CurrentInternalName;
            block.InternalType = CurrentInternalType;

            // Only the selector is kept, and Processed finds the element again from it at run
            // time.
            block.Selector = CurrentSelectedElement.Selector;

            
            IsPanelGenerateNameType(ref block);

            OnToolsSuccess(block);
        }


        #endregion "Capture"



        #region "Processed"




        internal override void Processed(BaseUIBlock block)
        {
            // Result starts as a success with no value and stays that way when there are no text
            // names. Each failure below overwrites it and returns.
            block.Result = PSResult.Success();

            try
            {
                GetProcessWindowRect(ref block);

                var atext = block.UITextType ?? "";

                string commands = block.MovementCommands ?? "";

                bool highlightmovements = false;
                if (block.HighlightMovements != null)
                {
                    highlightmovements = block.HighlightMovements.Value;
                }


                // A null AutoScroll keeps the default search, and only an explicit false adds
                // IgnoreScroll.
                FindElementEnum findenum = FindElementEnum.None;
                if (block.AutoScroll != null)
                {
                    if (!block.AutoScroll.Value)
                    {
                        findenum |= FindElementEnum.IgnoreScroll;
                    }
                }


                // The pause happens after every single step when HighlightMovements is true, so
                // 'enter 3' waits about three seconds in total.
                int delayms = 1000;

                // With an empty selector the cursor is not replaced, so the moves below start from
                // whatever App.cWork.Cursor already holds.
                if (block.Selector.IsNotEmpty())
                {
                    Automation.AutomationElement element = null;
                    // On a failed search the method returns with the cursor unchanged and without
                    // setting Result here, so what the block reports depends on WaitFindElement.
                    if (!App.helpers.WaitFindElement(block, findenum, out element))
                    {
                        return;
                    }

                    

                    App.cWork.Cursor = element;
                }


                // Контроль. Если курсора нет, то уже дальше делать нечего
                if (App.cWork.Cursor == null)
                {
                    block.Result = PSResult.Error("The cursor is not set");
                    return;
                }



                // Commands are separated by commas or semicolons, so 'enter 2; next' gives two
                // commands. Empty pieces, such as the one after a trailing ';', are skipped below.
                string[] commandsarr = commands.Split(new char[] { ',', ';' });

                foreach (var command in commandsarr)
                {
                    var command2 = command.Trim().ToLower();

                    if (ClassSystem.IsEmpty(command2))
                    {
                        continue;
                    }

                    // Keywords are matched as substrings and branches are tried in order, so the
                    // first branch whose word appears anywhere in the command wins. The other
                    // keywords are accepted aliases.
                    if (command2.Contains("return") || command2.Contains("parent") || command2.Contains("exit") ||
                        command2.Contains("вернуться") || command2.Contains("выйти"))
                    {

                        // The count comes from the digits in the command, and a value of zero or
                        // below becomes one step, so 'parent 0' moves up once.
                        var skip = GetStep(command2);
                        if (skip <= 0)
                        {
                            skip = 1;
                        }

                        for (int i = 0; i < skip; i++)
                        {
                            var item = App.cWork.Cursor.MoveCursor("return");
                            // A null move ends processing with an error, but App.cWork.Cursor
                            // keeps every position reached by earlier steps and commands.
                            if (item == null)
                            {
                                block.Result = PSResult.Error("The command '" + command.Trim() + "' moved the cursor outside the element tree");
                                return;
                            }
                            App.cWork.Cursor = item;

                            if (highlightmovements)
                            {
                                System.Threading.Thread.Sleep(delayms);
                            }

                        }
                    }
                    else
                    if (command2.Contains("enter") || command2.Contains("войти") || command2.Contains("вглубь"))
                    {
                        var skip = GetStep(command2);
                        if (skip <= 0)
                        {
                            skip = 1;
                        }

                        for (int i = 0; i < skip; i++)
                        {
                            var item = App.cWork.Cursor.MoveCursor("enter");
                            if (item == null)
                            {
                                block.Result = PSResult.Error("The command '" + command.Trim() + "' moved the cursor outside the element tree");
                                return;
                            }
                            App.cWork.Cursor = item;

                            if (highlightmovements)
                            {
                                System.Threading.Thread.Sleep(delayms);
                            }
                        }

                    }
                    else
                    if (command2.Contains("back") || command2.Contains("назад"))
                    {

                        var skip = GetStep(command2);
                        if (skip <= 0)
                        {
                            skip = 1;
                        }

                        for (int i = 0; i < skip; i++)
                        {
                            var item = App.cWork.Cursor.MoveCursor("back");
                            if (item == null)
                            {
                                block.Result = PSResult.Error("The command '" + command.Trim() + "' moved the cursor outside the element tree");
                                return;
                            }
                            App.cWork.Cursor = item;

                            if (highlightmovements)
                            {
                                System.Threading.Thread.Sleep(delayms);
                            }
                        }
                    }
                    else
                    if (command2.Contains("forward") || command2.Contains("next") || command2.Contains("вперед") || command2.Contains("дальше"))
                    {
                        var skip = GetStep(command2);
                        if (skip <= 0)
                        {
                            skip = 1;
                        }

                        for (int i = 0; i < skip; i++)
                        {
                            var item = App.cWork.Cursor.MoveCursor("forward");
                            if (item == null)
                            {
                                block.Result = PSResult.Error("The command '" + command.Trim() + "' moved the cursor outside the element tree");
                                return;
                            }
                            App.cWork.Cursor = item;

                            if (highlightmovements)
                            {
                                System.Threading.Thread.Sleep(delayms);
                            }
                        }
                    }
                    else
                    {
                        // A command that matches no keyword stops the run here, and moves already
                        // made by earlier commands are kept.
                        block.Result = PSResult.Error($"Unknown command: '{command.Trim()}'");
                        return;
                    }
                }
                


                // UITextType lists property names to read from the final cursor element, for
                // example 'Name|Value'.
                if (ClassSystem.IsNotEmpty(atext.Trim()))
                {
                    var cornames = atext.ToLower();

                    // Names may be separated by any of , ; | /, but one separator joins the whole
                    // output. It is a comma if the text has any comma, else '|', else '/', else
                    // ';'. For 'name,value|x', every value found is joined with ','.
                    var names = cornames.Trim().Split(new char[] { ',', ';', '|', '/' });

                    bool hasComma = cornames.Contains(",");
                    bool hasLine = cornames.Contains("|");
                    bool hasSlash = cornames.Contains("/");

                    var snap = App.cWork.Cursor.GetSnapshot();

                    string znens = "";
                    // The output follows the order of the names, not of the snapshot. A name with
                    // no matching key adds neither a value nor a separator, and each snapshot
                    // entry whose key matches adds its value.
                    foreach (var item in names)
                    {
                        foreach (var pair in snap)
                        {
                            // Keys are lowercased here and names were lowercased above, so
                            // matching ignores case. Only the name is trimmed, not the key.
                            if (pair.Key.ToLower() == item.Trim())
                            {
                                if (znens.Length > 0)
                                {
                                    if (hasComma)
                                    {
                                        znens += ",";
                                    }
                                    else
                                    if (hasLine)
                                    {
                                        znens += "|";
                                    }
                                    else
                                    if (hasSlash)
                                    {
                                        znens += "/";
                                    }
                                    else
                                    {
                                        znens += ";";
                                    }
                                }
                                znens += pair.Value;
                            }
                        }
                    }

                    block.Result = PSResult.Success(znens);
                }

            }
            catch (Exception e)
            {
                // Any exception, including one from the moves or the snapshot, replaces Result
                // with an internal block error that carries the exception message.
                block.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + e.Message);
            }
        }



        /// <summary>
        /// Concatenates every digit in the command wherever it appears and parses the result, so
        /// 'next 2' gives 2 and 'back 1 of 3' gives 13.
        /// </summary>
        private int GetStep(string command)
        {
            var step = "";
            foreach (char c in command)
            {
                if (char.IsDigit(c))
                {
                    step += c;
                }
            }

            return ClassSystem.ToInt32(step);
        }





        #endregion "Processed"
    }
}
