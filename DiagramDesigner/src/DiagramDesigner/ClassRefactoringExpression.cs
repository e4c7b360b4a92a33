/*
 * Rewrites expression text into dash-operator and [Math]:: form: word operators such as AND or NOT
 * LIKE, symbolic comparisons such as == or >=, and bare calls such as Sqrt( are replaced from a
 * fixed table that the constructor builds once. Refactoring applies the table entry by entry in
 * list order, and each entry scans the whole current string, so a longer source must come before
 * any shorter one it contains. Each entry remembers where it last substituted. ConvertStart uses
 * those positions to map an offset in the rewritten text back toward the input, and Reset clears
 * them between strings.
 */
using MainHelpers;
using System;
using System.Collections.Generic;

namespace DiagramDesigner;

public class ClassRefactoringExpression
{
    /// <summary>
    /// One table entry: the text to find, its replacement, and the boundary rules that decide
    /// whether an occurrence is a whole token.
    /// </summary>
    public class ExpressionConstItem
    {
        public string Source = "";
        public string Replace = "";
        /// <summary>
        /// A character that, when it directly precedes a match, marks the match as already
        /// rewritten, so "-and" or "[Math]::Abs(" is left alone; '#' turns this check off.
        /// </summary>
        public char ParentSym = ' ';
        /// <summary>
        /// When set, a match preceded by a letter, digit, '$', '_', ':' or '.' is skipped as part
        /// of a longer name; CheckLastSym applies the same test to the character after the match.
        /// </summary>
        public bool CheckFirstSym;
        public bool CheckLastSym;
        /// <summary>
        /// Index of the most recent substitution made by this entry, or -1 when none has been made
        /// since Reset; a later substitution by the same entry overwrites it.
        /// </summary>
        public int Start = -1;
    }

    private List<ExpressionConstItem> ExpressionConsts = [];

    public ClassRefactoringExpression()
    {
        Initialize();
    }

    /// <summary>
    /// Subtracts the growth of every entry that substituted before the given offset. Example:
    /// "a==b" becomes "a -eq b", with "==" recorded at 1 and a growth of 5 - 2 = 3, so
    /// ConvertStart(5) returns 2. Only the last recorded position of each entry counts, and
    /// positions stay set across Refactoring calls until Reset.
    /// </summary>
    public int ConvertStart(int start)
    {
        foreach (var item in ExpressionConsts)
        {
            if (item.Start is not -1 && item.Start < start)
            {
                start -= item.Replace.Length - item.Source.Length;
            }
        }

        return start;
    }

    public void Reset()
    {
        foreach (var item in ExpressionConsts)
        {
            item.Start = -1;
        }
    }

    /// <summary>
    /// Matching ignores case, so "and" and "And" are rewritten the same as "AND".
    /// </summary>
    public string Refactoring(string value)
    {
        if (ExpressionConsts == null || ExpressionConsts.Count == 0)
        {
            return value;
        }

        foreach (var item in ExpressionConsts)
        {
            int ind = 0;
            while (ind < value.Length)
            {
                var i = value.IndexOf(item.Source, ind, StringComparison.InvariantCultureIgnoreCase);
                if (i is -1)
                {
                    break;
                }

                // A skipped match moves ind past the found text, so the next IndexOf searches
                // further on and the loop always ends.
                if (item.ParentSym is not '#' && i > 0 && value[i - 1] == item.ParentSym)
                {
                    ind = i + item.Source.Length;
                    continue;
                }

                // Example: in "BAND" the "AND" follows 'B', and in "ORDER" the "OR" is followed by
                // 'D', so neither is rewritten.
                if (item.CheckFirstSym && i > 0)
                {
                    var ch = value[i - 1];
                    if (char.IsLetterOrDigit(ch) || ch is '$' or '_' or ':' or '.')
                    {
                        ind = i + item.Source.Length;
                        continue;
                    }
                }

                if (item.CheckLastSym && i + item.Source.Length < value.Length)
                {
                    var ch = value[i + item.Source.Length];
                    if (char.IsLetterOrDigit(ch) || ch is '$' or '_' or ':' or '.')
                    {
                        ind = i + item.Source.Length;
                        continue;
                    }
                }

                // Remove and Insert splice the replacement in place, and ind jumps past the
                // inserted text so this entry never rescans its own output.
                item.Start = i;
                value = value.Remove(i, item.Source.Length);
                value = value.Insert(i, item.Replace);
                ind = i + item.Replace.Length;
            }
        }

        return value;
    }

    /// <summary>
    /// The order carries meaning: "NOT LIKE" comes before "LIKE" and "NOT", and "&gt;=" before
    /// "&gt;", so the compound form is used up first. The leftover pieces inside a replacement are
    /// then skipped: "like" in " -notlike " follows 't', and "not" follows '-'.
    /// </summary>
    private void Initialize()
    {
        ExpressionConsts.Add(new ExpressionConstItem { Source = "AND", Replace = " -and ", ParentSym = '-', CheckFirstSym = true, CheckLastSym = true });
        ExpressionConsts.Add(new ExpressionConstItem { Source = "OR", Replace = " -or ", ParentSym = '-', CheckFirstSym = true, CheckLastSym = true });
        // The "OR" inside "XOR" is not rewritten first because it follows the letter 'X'.
        ExpressionConsts.Add(new ExpressionConstItem { Source = "XOR", Replace = " -xor ", ParentSym = '-', CheckFirstSym = true, CheckLastSym = true });

        // Symbolic operators have no boundary checks, so "a>b" becomes "a -gt b" wherever the
        // symbol occurs in the text passed in.
        ExpressionConsts.Add(new ExpressionConstItem { Source = "==", Replace = " -eq ", ParentSym = '#' });
        ExpressionConsts.Add(new ExpressionConstItem { Source = "!=", Replace = " -ne ", ParentSym = '#' });
        ExpressionConsts.Add(new ExpressionConstItem { Source = "<>", Replace = " -ne ", ParentSym = '#' });
        ExpressionConsts.Add(new ExpressionConstItem { Source = ">=", Replace = " -ge ", ParentSym = '#' });
        ExpressionConsts.Add(new ExpressionConstItem { Source = "<=", Replace = " -le ", ParentSym = '#' });
        ExpressionConsts.Add(new ExpressionConstItem { Source = ">", Replace = " -gt ", ParentSym = '#' });
        ExpressionConsts.Add(new ExpressionConstItem { Source = "<", Replace = " -lt ", ParentSym = '#' });

        ExpressionConsts.Add(new ExpressionConstItem { Source = "NOT LIKE", Replace = " -notlike ", ParentSym = '-', CheckFirstSym = true, CheckLastSym = true });
        ExpressionConsts.Add(new ExpressionConstItem { Source = "LIKE", Replace = " -like ", ParentSym = '-', CheckFirstSym = true, CheckLastSym = true });

        ExpressionConsts.Add(new ExpressionConstItem { Source = "NOT MATCH", Replace = " -notmatch ", ParentSym = '-', CheckFirstSym = true, CheckLastSym = true });
        ExpressionConsts.Add(new ExpressionConstItem { Source = "MATCH", Replace = " -match ", ParentSym = '-', CheckFirstSym = true, CheckLastSym = true });

        ExpressionConsts.Add(new ExpressionConstItem { Source = "NOT CONTAINS", Replace = " -notcontains ", ParentSym = '-', CheckFirstSym = true, CheckLastSym = true });
        ExpressionConsts.Add(new ExpressionConstItem { Source = "CONTAINS", Replace = " -contains ", ParentSym = '-', CheckFirstSym = true, CheckLastSym = true });

        ExpressionConsts.Add(new ExpressionConstItem { Source = "NOT IN", Replace = " -notin ", ParentSym = '-', CheckFirstSym = true, CheckLastSym = true });

        ExpressionConsts.Add(new ExpressionConstItem { Source = "NOT", Replace = " -not ", ParentSym = '-', CheckFirstSym = true, CheckLastSym = true });

        // Function names include the opening parenthesis, so "Sin(" never matches "Sinh(". After
        // "Acos(" becomes "[Math]::Acos(", the "cos(" inside it follows the letter 'A' and is
        // skipped by the first-character check.
        ExpressionConsts.Add(new ExpressionConstItem { Source = "Abs(", Replace = "[Math]::Abs(", ParentSym = ':', CheckFirstSym = true });
        ExpressionConsts.Add(new ExpressionConstItem { Source = "Acos(", Replace = "[Math]::Acos(", ParentSym = ':', CheckFirstSym = true });
        ExpressionConsts.Add(new ExpressionConstItem { Source = "Asin(", Replace = "[Math]::Asin(", ParentSym = ':', CheckFirstSym = true });
        ExpressionConsts.Add(new ExpressionConstItem { Source = "Atan(", Replace = "[Math]::Atan(", ParentSym = ':', CheckFirstSym = true });
        ExpressionConsts.Add(new ExpressionConstItem { Source = "Atan2(", Replace = "[Math]::Atan2(", ParentSym = ':', CheckFirstSym = true });
        ExpressionConsts.Add(new ExpressionConstItem { Source = "BigMul(", Replace = "[Math]::BigMul(", ParentSym = ':', CheckFirstSym = true });
        ExpressionConsts.Add(new ExpressionConstItem { Source = "Ceiling(", Replace = "[Math]::Ceiling(", ParentSym = ':', CheckFirstSym = true });
        ExpressionConsts.Add(new ExpressionConstItem { Source = "Cos(", Replace = "[Math]::Cos(", ParentSym = ':', CheckFirstSym = true });
        ExpressionConsts.Add(new ExpressionConstItem { Source = "Cosh(", Replace = "[Math]::Cosh(", ParentSym = ':', CheckFirstSym = true });
        ExpressionConsts.Add(new ExpressionConstItem { Source = "DivRem(", Replace = "[Math]::DivRem(", ParentSym = ':', CheckFirstSym = true });
        ExpressionConsts.Add(new ExpressionConstItem { Source = "Exp(", Replace = "[Math]::Exp(", ParentSym = ':', CheckFirstSym = true });
        ExpressionConsts.Add(new ExpressionConstItem { Source = "Floor(", Replace = "[Math]::Floor(", ParentSym = ':', CheckFirstSym = true });
        ExpressionConsts.Add(new ExpressionConstItem { Source = "IEEERemainder(", Replace = "[Math]::IEEERemainder(", ParentSym = ':', CheckFirstSym = true });
        ExpressionConsts.Add(new ExpressionConstItem { Source = "Log(", Replace = "[Math]::Log(", ParentSym = ':', CheckFirstSym = true });
        ExpressionConsts.Add(new ExpressionConstItem { Source = "Log10(", Replace = "[Math]::Log10(", ParentSym = ':', CheckFirstSym = true });
        ExpressionConsts.Add(new ExpressionConstItem { Source = "Max(", Replace = "[Math]::Max(", ParentSym = ':', CheckFirstSym = true });
        ExpressionConsts.Add(new ExpressionConstItem { Source = "Min(", Replace = "[Math]::Min(", ParentSym = ':', CheckFirstSym = true });
        ExpressionConsts.Add(new ExpressionConstItem { Source = "Pow(", Replace = "[Math]::Pow(", ParentSym = ':', CheckFirstSym = true });
        ExpressionConsts.Add(new ExpressionConstItem { Source = "Round(", Replace = "[Math]::Round(", ParentSym = ':', CheckFirstSym = true });
        ExpressionConsts.Add(new ExpressionConstItem { Source = "Sign(", Replace = "[Math]::Sign(", ParentSym = ':', CheckFirstSym = true });
        ExpressionConsts.Add(new ExpressionConstItem { Source = "Sin(", Replace = "[Math]::Sin(", ParentSym = ':', CheckFirstSym = true });
        ExpressionConsts.Add(new ExpressionConstItem { Source = "Sinh(", Replace = "[Math]::Sinh(", ParentSym = ':', CheckFirstSym = true });
        ExpressionConsts.Add(new ExpressionConstItem { Source = "Sqrt(", Replace = "[Math]::Sqrt(", ParentSym = ':', CheckFirstSym = true });
        ExpressionConsts.Add(new ExpressionConstItem { Source = "Tan(", Replace = "[Math]::Tan(", ParentSym = ':', CheckFirstSym = true });
        ExpressionConsts.Add(new ExpressionConstItem { Source = "Tanh(", Replace = "[Math]::Tanh(", ParentSym = ':', CheckFirstSym = true });
        ExpressionConsts.Add(new ExpressionConstItem { Source = "Truncate(", Replace = "[Math]::Truncate(", ParentSym = ':', CheckFirstSym = true });
    }
}
