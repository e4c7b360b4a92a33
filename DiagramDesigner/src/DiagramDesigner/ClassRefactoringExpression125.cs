/*
 * Rewrites script text in two passes. First the whole text goes through the same quote-aware pass
 * as ClassRefactoringExpression100. Then it is split into lines, and each line outside a
 * #stoprefactoring/#startrefactoring block has its $-variables qualified using the variable list
 * from App.MainModel. ExpressionParser carries the state for each line: Reset loads a line, each
 * NextVariable call finds the next token after the previous one, and Replace swaps that token in
 * place so scanning continues after the new text.
 */
using MainHelpers;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

namespace DiagramDesigner
{
    public class ClassRefactoringExpression125
    {
        ExpressionParser Parser = new();
        ClassExpressionConsts? ExpressionConsts;

        internal async Task<string> Processed(string value)
        {
            try
            {
                ExpressionConsts ??= new ClassExpressionConsts();
                // Loaded once per call, before any line is processed; a failure here or later
                // returns the input unchanged from the catch.
                var variables = await App.MainModel.GetAllVariables(true);
                bool refactoring = true;
                value = RefactoringExpression(value);
                // Splits on each character of Environment.NewLine and drops empty entries, so
                // blank lines are removed: with a \r\n newline, "a\r\n\r\nb" comes back as "a" and
                // "b" joined by a single newline.
                var lines = value.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                for (var j = 0; j < lines.Length; j++)
                {
                    // Refactored lines are stored back without leading whitespace; lines inside a
                    // stopped block keep it because lines[j] is not written.
                    var line = lines[j].TrimStart();
                    // The markers are tested before the refactoring flag, so the #stoprefactoring
                    // line itself is left alone, while a #startrefactoring line is processed like
                    // any other line.
                    if (line.ToLower().Trim().Equals("#stoprefactoring"))
                    {
                        refactoring = false;
                    }

                    if (line.ToLower().Trim().Equals("#startrefactoring"))
                    {
                        refactoring = true;
                    }

                    if (refactoring)
                    {
                        line = RefactoringVariables(line, variables);
                        lines[j] = line;
                    }
                }

                value = string.Join(Environment.NewLine, lines);
                return value;
            }
            catch
            {
                return value;
            }
        }

        /// <summary>
        /// Qualifies each non-global variable with the current class name. Example: with
        /// CurrentClassName "Main", a local "$count" becomes "$clsMain.count". Global and ignored
        /// variables, unknown names and reserved names are left as found, and any exception returns
        /// the line unchanged.
        /// </summary>
        private string RefactoringVariables(string value, VariableItemCollection variables)
        {
            try
            {
                Parser.Reset(value);
                while (Parser.NextVariable(out var expr))
                {
                    if (string.IsNullOrEmpty(expr))
                    {
                        continue;
                    }

                    // A token that starts with a quote is a whole quoted string, because
                    // NextVariable does not split inside quotes, so variables inside strings are
                    // not rewritten here.
                    if (expr[0] is not '$')
                    {
                        continue;
                    }

                    // TrimStart removes every leading '$', so "$$x" is looked up as "x".
                    var name = expr.TrimStart('$');
                    // The "cls" prefix test stops a name from being qualified twice:
                    // "$clsMain.count" scans as "$clsMain" and "count", because '.' ends a token.
                    // Names scoped with "script:" or "global:" are skipped whole, because ':'
                    // stays inside a token.
                    if (name.Length == 0
                        || name.ToLower() == "false"
                        || name.ToLower() == "true"
                        || name.ToLower() == "null"
                        || name.ToLower() == "_"
                        || name.ToLower() == "matches"
                        || name.ToLower().StartsWith("script:")
                        || name.ToLower().StartsWith("global:")
                        || name.ToLower().StartsWith("cls")
                        || name.ToLower().StartsWith("__"))
                    {
                        continue;
                    }

                    var item = variables.GetVariable(name);
                    if (item is null || item.IsIgnore)
                    {
                        continue;
                    }

                    if (!item.IsGlobal)
                    {
                        expr = expr.Insert(1, "cls" + variables.CurrentClassName + ".");
                    }

                    // This also runs for globals, with expr unchanged; the window then covers the
                    // replacement, so the next scan starts after it.
                    Parser.Replace(expr);
                }

                // Applied to the whole builder after the loop, so every "$$" in the line becomes
                // "$", including any inside quotes.
                Parser.Replace("$$", "$");
                return Parser.ToString();
            }
            catch
            {
            }

            return value;
        }

        /// <summary>
        /// Replace ExpressionConstList
        /// </summary>
        private string RefactoringExpression(string value)
        {
            string result = "";
            string expr = "";
            try
            {
                int doubleQuote = 0;
                int single1Quote = 0;
                for (int i = 0; i < value.Length; i++)
                {
                    if (value[i] is '"')
                    {
                        if (doubleQuote == 0)
                        {
                            doubleQuote++;
                            if (expr.Length > 0)
                            {
                                result += ExpressionConsts.Processed(expr);
                            }

                            result += value[i];
                            expr = "";
                        }
                        else
                        {
                            doubleQuote--;
                            result += value[i];
                        }
                    }
                    else if (value[i] is '\'' && doubleQuote == 0)
                    {
                        if (single1Quote == 0)
                        {
                            single1Quote++;
                            if (expr.Length > 0)
                            {
                                result += ExpressionConsts.Processed(expr);
                            }

                            result += value[i];
                            expr = "";
                        }
                        else
                        {
                            single1Quote--;
                            result += value[i];
                        }
                    }
                    else if (doubleQuote == 0 && single1Quote == 0)
                    {
                        expr += value[i];
                    }
                    else
                    {
                        result += value[i];
                    }
                }

                if (expr.Length > 0)
                {
                    result += ExpressionConsts.Processed(expr);
                }
            }
            catch
            {
                return value;
            }

            return result;
        }
    }

    /// <summary>
    /// Token scanner over a line that can be changed in place. SB holds the text and is unset until
    /// Reset, and SBInd and SBCount mark the token last returned or replaced. Calls go Reset first,
    /// then NextVariable or NextExpression in a loop, with Replace as needed.
    /// </summary>
    public class ExpressionParser
    {
        StringBuilder SB = null!;
        int SBInd;
        int SBCount = 0;

        public override string ToString()
        {
            return SB.ToString();
        }

        /// <summary>
        /// Replaces every occurrence in the whole builder and leaves the token window unchanged.
        /// </summary>
        internal void Replace(string v1, string v2)
        {
            SB.Replace(v1, v2);
        }

        /// <summary>
        /// Splices the new text over the current window and resizes the window to match. Example:
        /// replacing "$a" at 4 with "$clsMain.a" sets SBCount to 10, so the next scan resumes at
        /// 14.
        /// </summary>
        internal void Replace(string expressionPS)
        {
            SB.Remove(SBInd, SBCount);
            SBCount = 0;
            SB.Insert(SBInd, expressionPS);
            SBCount = expressionPS.Length;
        }

        public void Reset(string fromExpression)
        {
            fromExpression = fromExpression ?? ""; // obsługa null
            SB = new (fromExpression);
            SBInd = 0;
            SBCount = 0;
        }

        /// <summary>
        /// Same scan as NextVariable, except that '(', ')', '[' and ']' also count as token
        /// characters, so "Max($a)" is returned as one token.
        /// </summary>
        internal bool NextExpression(out string? expression)
        {
            expression = null;
            try
            {
                SBInd += SBCount;
                SBCount = 0;
                var start = SBInd;
                var end = 0;
                bool canBe1QStr = false;
                bool canBe2QStr = false;
                int j;
                for (j = start; j < SB.Length; j++)
                {
                    var ch = SB[j];
                    if (ch is '`') // Znak Escape
                    {
                        j++; // pomijamy następny
                    }
                    else if (ch is '\'')
                    {
                        // A doubled quote is skipped as an escaped quote. Otherwise a quote opens
                        // a string only when none is open and closes only its own kind, so the
                        // other quote character inside a string is plain text.
                        if (j + 1 < SB.Length && SB[j + 1] is '\'') // ''
                        {
                            j++; // pomijamy następny
                        }
                        else if (!canBe1QStr && !canBe2QStr)
                        {
                            canBe1QStr = true;
                        }
                        else if (canBe1QStr)
                        {
                            canBe1QStr = false;
                        }
                    }
                    else if (ch is '"')
                    {
                        if (j + 1 < SB.Length && SB[j + 1] is '"') // ""
                        {
                            j++; // pomijamy następny
                        }
                        else if (!canBe1QStr && !canBe2QStr)
                        {
                            canBe2QStr = true;
                        }
                        else if (canBe2QStr)
                        {
                            canBe2QStr = false;
                        }
                    }
                    else if (!char.IsLetterOrDigit(ch) && ch != '_' && ch != ':' && ch != '$' && ch != '(' && ch != ')' && ch != '[' && ch != ']' && !canBe1QStr && !canBe2QStr)
                    {
                        // Any other character outside quotes is a separator. Separators before a
                        // token only move start forward, and the first one after token text ends
                        // the token.
                        end = j;
                        if (end != start)
                        {
                            break;
                        }

                        start = j + 1;
                    }
                }

                // Reaching the end means the token runs to the end of the text, so a quote left
                // open extends the token to the end of the line.
                if (j == SB.Length)
                {
                    end = SB.Length;
                }

                if (end > start)
                {
                    SBInd = start;
                    SBCount = end - start;
                    expression = SB.ToString(SBInd, SBCount);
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
        /// Returns the next token made of letters, digits, '_', ':' and '$', counting a quoted
        /// string as part of the token and a backtick as escaping the next character. Example: in
        /// "if ($a -gt 5)" the first call returns "if", and the second skips ' ' and '(' and
        /// returns "$a". It returns false when no token remains or the scan throws.
        /// </summary>
        internal bool NextVariable(out string? expression)
        {
            expression = null;
            try
            {
                SBInd += SBCount;
                SBCount = 0;
                var start = SBInd;
                var end = 0;
                bool canBe1QStr = false;
                bool canBe2QStr = false;
                int j;
                for (j = start; j < SB.Length; j++)
                {
                    var ch = SB[j];
                    if (ch is '`') // Znak Escape
                    {
                        j++; // pomijamy następny
                    }
                    else if (ch is '\'')
                    {
                        if (j + 1 < SB.Length && SB[j + 1] is '\'') // ''
                        {
                            j++; // pomijamy następny
                        }
                        else if (!canBe1QStr && !canBe2QStr)
                        {
                            canBe1QStr = true;
                        }
                        else if (canBe1QStr)
                        {
                            canBe1QStr = false;
                        }
                    }
                    else if (ch is '"')
                    {
                        if (j + 1 < SB.Length && SB[j + 1] is '"') // ""
                        {
                            j++; // pomijamy następny
                        }
                        else if (!canBe1QStr && !canBe2QStr)
                        {
                            canBe2QStr = true;
                        }
                        else if (canBe2QStr)
                        {
                            canBe2QStr = false;
                        }
                    }
                    else if (!char.IsLetterOrDigit(ch) && ch != '_' && ch != ':' && ch != '$' && !canBe1QStr && !canBe2QStr)
                    {
                        end = j;
                        if (end != start)
                        {
                            break;
                        }

                        start = j + 1;
                    }
                }

                if (j == SB.Length)
                {
                    end = SB.Length;
                }

                if (end > start)
                {
                    SBInd = start;
                    SBCount = end - start;
                    expression = SB.ToString(SBInd, SBCount);
                    return true;
                }

                return false;
            }
            catch
            {
                return false;
            }
        }
    }
}
