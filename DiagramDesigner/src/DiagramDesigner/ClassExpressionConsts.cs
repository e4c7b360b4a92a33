/*
 * Rewrites a condition expression written with word and symbol operators into dash-prefixed
 * operators such as -and and -eq, and qualifies math function calls with [Math]::. The constructor
 * fills an ordered rule list once. Processed then applies the rules one after another to the whole
 * string, so each rule works on the output of the ones before it. A rule is a case-insensitive
 * literal search. Its hits are skipped when the neighbouring characters show they belong to a
 * longer name or were already rewritten. The rule order keeps longer operators such as "NOT LIKE"
 * and ">=" from being split by shorter ones.
 */
using System;
using System.Collections.Generic;

namespace DiagramDesigner
{
    public class ClassExpressionConsts
    {
        /// <summary>
        /// One rewrite rule: each accepted hit of Source becomes Replace. A ParentSym found just
        /// before a hit marks it as already rewritten, and '#' turns that test off. CheckFirstSym
        /// and CheckLastSym reject hits touching a letter, digit, '$', '_', ':' or '.' on the left
        /// or the right.
        /// </summary>
        public class ExpressionConstItem
        {
            public string Source = "";
            public string Replace = "";
            public char ParentSym = ' ';
            public bool CheckFirstSym = false;
            public bool CheckLastSym = false;
        }
        /// <summary>
        /// Rules in application order, filled only by the constructor.
        /// </summary>
        private List<ExpressionConstItem> ExpressionConsts = new List<ExpressionConstItem>();
        public ClassExpressionConsts()
        {
            InitializeExpressionConsts();
        }
        /// <summary>
        /// Applies each rule in list order and returns the result. Empty input comes back
        /// unchanged, and a null input throws when its Length is read. Example "x&gt;=5 AND
        /// y&lt;3": the AND rule gives "x&gt;=5  -and  y&lt;3", the &gt;= rule gives "x -ge 5  -and
        /// y&lt;3", and the &lt; rule gives "x -ge 5  -and  y -lt 3". The doubled spaces come from
        /// the padding in each Replace.
        /// </summary>
        public string Processed(string value)
        {
            if (ExpressionConsts == null || ExpressionConsts.Count == 0)
            {
                return value;
            }
            foreach (var item in ExpressionConsts)
            {
                // Each rule scans from the start again, so it also sees text inserted by earlier
                // rules.
                int index = 0;
                while (index < value.Length)
                {
                    // Case is ignored, so "and" and "sin(" match too. The inserted text keeps the
                    // casing written in Replace.
                    int pos = value.IndexOf(item.Source, index, StringComparison.InvariantCultureIgnoreCase);
                    if (pos == -1)
                    {
                        break;
                    }
                    // A hit right after ParentSym counts as already rewritten. So "-and" is not
                    // turned into "- -and ", and the "Abs(" in "[Math]::Abs(" is not prefixed
                    // again because it follows ':'.
                    if (item.ParentSym != '#' && pos > 0 && value[pos - 1] == item.ParentSym)
                    {
                        index = pos + item.Source.Length;
                        continue;
                    }
                    // Rejects hits that are the tail of a longer name, such as "OR" inside "XOR"
                    // or "Cos(" inside "Acos(", as well as names after '$', '.' or ':'. A hit at
                    // index 0 has no left neighbour to test.
                    if (item.CheckFirstSym && pos > 0)
                    {
                        char lasts = value[pos - 1];
                        if (char.IsLetterOrDigit(lasts) || lasts == '$' || lasts == '_' || lasts == ':' || lasts == '.')
                        {
                            index = pos + item.Source.Length;
                            continue;
                        }
                    }
                    // Rejects hits running into more word characters, such as "AND" at the start
                    // of "ANDROID". A hit that ends the string is accepted.
                    if (item.CheckLastSym && pos + item.Source.Length < value.Length)
                    {
                        char nexts = value[pos + item.Source.Length];
                        if (char.IsLetterOrDigit(nexts) || nexts == '$' || nexts == '_' || nexts == ':' || nexts == '.')
                        {
                            index = pos + item.Source.Length;
                            continue;
                        }
                    }
                    // Splices in the replacement and resumes after it, so a rule never rescans its
                    // own output, such as the "or" letters inside " -xor ".
                    value = value.Remove(pos, item.Source.Length);
                    value = value.Insert(pos, item.Replace);
                    index = pos + item.Replace.Length;
                }
            }
            return value;
        }
        private void InitializeExpressionConsts()
        {
            // Longer forms must come before their prefixes or parts: "NOT LIKE" before "LIKE" and
            // "NOT", ">=" and "<=" before ">" and "<", and "<>" before both. Reversed, ">=" would
            // become " -gt =". Once " -notlike " is written, the LIKE rule skips it because 'like'
            // follows 't', and the NOT rule skips it because 'not' follows '-'.
            ExpressionConsts.Add(new ExpressionConstItem() { Source = "AND", Replace = " -and ", ParentSym = '-', CheckFirstSym = true, CheckLastSym = true });
            ExpressionConsts.Add(new ExpressionConstItem() { Source = "OR", Replace = " -or ", ParentSym = '-', CheckFirstSym = true, CheckLastSym = true });
            ExpressionConsts.Add(new ExpressionConstItem() { Source = "XOR", Replace = " -xor ", ParentSym = '-', CheckFirstSym = true, CheckLastSym = true });
            // Symbol rules have no neighbour checks, so "a==b" matches without spaces and becomes
            // "a -eq b".
            ExpressionConsts.Add(new ExpressionConstItem() { Source = "==", Replace = " -eq ", ParentSym = '#' });
            ExpressionConsts.Add(new ExpressionConstItem() { Source = "!=", Replace = " -ne ", ParentSym = '#' });
            ExpressionConsts.Add(new ExpressionConstItem() { Source = "<>", Replace = " -ne ", ParentSym = '#' });
            ExpressionConsts.Add(new ExpressionConstItem() { Source = ">=", Replace = " -ge ", ParentSym = '#' });
            ExpressionConsts.Add(new ExpressionConstItem() { Source = "<=", Replace = " -le ", ParentSym = '#' });
            ExpressionConsts.Add(new ExpressionConstItem() { Source = ">", Replace = " -gt ", ParentSym = '#' });
            ExpressionConsts.Add(new ExpressionConstItem() { Source = "<", Replace = " -lt ", ParentSym = '#' });
            ExpressionConsts.Add(new ExpressionConstItem() { Source = "NOT LIKE", Replace = " -notlike ", ParentSym = '-', CheckFirstSym = true, CheckLastSym = true });
            ExpressionConsts.Add(new ExpressionConstItem() { Source = "LIKE", Replace = " -like ", ParentSym = '-', CheckFirstSym = true, CheckLastSym = true });
            ExpressionConsts.Add(new ExpressionConstItem() { Source = "NOT MATCH", Replace = " -notmatch ", ParentSym = '-', CheckFirstSym = true, CheckLastSym = true });
            ExpressionConsts.Add(new ExpressionConstItem() { Source = "MATCH", Replace = " -match ", ParentSym = '-', CheckFirstSym = true, CheckLastSym = true });
            ExpressionConsts.Add(new ExpressionConstItem() { Source = "NOT CONTAINS", Replace = " -notcontains ", ParentSym = '-', CheckFirstSym = true, CheckLastSym = true });
            ExpressionConsts.Add(new ExpressionConstItem() { Source = "CONTAINS", Replace = " -contains ", ParentSym = '-', CheckFirstSym = true, CheckLastSym = true });
            ExpressionConsts.Add(new ExpressionConstItem() { Source = "NOT IN", Replace = " -notin ", ParentSym = '-', CheckFirstSym = true, CheckLastSym = true });
            ExpressionConsts.Add(new ExpressionConstItem() { Source = "NOT", Replace = " -not ", ParentSym = '-', CheckFirstSym = true, CheckLastSym = true });
            // Including '(' in Source limits matches to call sites, so no right-side check is
            // needed. "Sin(" does not match inside "Sinh(" because the 'h' breaks the literal.
            ExpressionConsts.Add(new ExpressionConstItem() { Source = "Abs(", Replace = "[Math]::Abs(", ParentSym = ':', CheckFirstSym = true, CheckLastSym = false });
            ExpressionConsts.Add(new ExpressionConstItem() { Source = "Acos(", Replace = "[Math]::Acos(", ParentSym = ':', CheckFirstSym = true, CheckLastSym = false });
            ExpressionConsts.Add(new ExpressionConstItem() { Source = "Asin(", Replace = "[Math]::Asin(", ParentSym = ':', CheckFirstSym = true, CheckLastSym = false });
            ExpressionConsts.Add(new ExpressionConstItem() { Source = "Atan(", Replace = "[Math]::Atan(", ParentSym = ':', CheckFirstSym = true, CheckLastSym = false });
            ExpressionConsts.Add(new ExpressionConstItem() { Source = "Atan2(", Replace = "[Math]::Atan2(", ParentSym = ':', CheckFirstSym = true, CheckLastSym = false });
            ExpressionConsts.Add(new ExpressionConstItem() { Source = "BigMul(", Replace = "[Math]::BigMul(", ParentSym = ':', CheckFirstSym = true, CheckLastSym = false });
            ExpressionConsts.Add(new ExpressionConstItem() { Source = "Ceiling(", Replace = "[Math]::Ceiling(", ParentSym = ':', CheckFirstSym = true, CheckLastSym = false });
            ExpressionConsts.Add(new ExpressionConstItem() { Source = "Cos(", Replace = "[Math]::Cos(", ParentSym = ':', CheckFirstSym = true, CheckLastSym = false });
            ExpressionConsts.Add(new ExpressionConstItem() { Source = "Cosh(", Replace = "[Math]::Cosh(", ParentSym = ':', CheckFirstSym = true, CheckLastSym = false });
            ExpressionConsts.Add(new ExpressionConstItem() { Source = "DivRem(", Replace = "[Math]::DivRem(", ParentSym = ':', CheckFirstSym = true, CheckLastSym = false });
            ExpressionConsts.Add(new ExpressionConstItem() { Source = "Exp(", Replace = "[Math]::Exp(", ParentSym = ':', CheckFirstSym = true, CheckLastSym = false });
            ExpressionConsts.Add(new ExpressionConstItem() { Source = "Floor(", Replace = "[Math]::Floor(", ParentSym = ':', CheckFirstSym = true, CheckLastSym = false });
            ExpressionConsts.Add(new ExpressionConstItem() { Source = "IEEERemainder(", Replace = "[Math]::IEEERemainder(", ParentSym = ':', CheckFirstSym = true, CheckLastSym = false });
            ExpressionConsts.Add(new ExpressionConstItem() { Source = "Log(", Replace = "[Math]::Log(", ParentSym = ':', CheckFirstSym = true, CheckLastSym = false });
            ExpressionConsts.Add(new ExpressionConstItem() { Source = "Log10(", Replace = "[Math]::Log10(", ParentSym = ':', CheckFirstSym = true, CheckLastSym = false });
            ExpressionConsts.Add(new ExpressionConstItem() { Source = "Max(", Replace = "[Math]::Max(", ParentSym = ':', CheckFirstSym = true, CheckLastSym = false });
            ExpressionConsts.Add(new ExpressionConstItem() { Source = "Min(", Replace = "[Math]::Min(", ParentSym = ':', CheckFirstSym = true, CheckLastSym = false });
            ExpressionConsts.Add(new ExpressionConstItem() { Source = "Pow(", Replace = "[Math]::Pow(", ParentSym = ':', CheckFirstSym = true, CheckLastSym = false });
            ExpressionConsts.Add(new ExpressionConstItem() { Source = "Round(", Replace = "[Math]::Round(", ParentSym = ':', CheckFirstSym = true, CheckLastSym = false });
            ExpressionConsts.Add(new ExpressionConstItem() { Source = "Sign(", Replace = "[Math]::Sign(", ParentSym = ':', CheckFirstSym = true, CheckLastSym = false });
            ExpressionConsts.Add(new ExpressionConstItem() { Source = "Sin(", Replace = "[Math]::Sin(", ParentSym = ':', CheckFirstSym = true, CheckLastSym = false });
            ExpressionConsts.Add(new ExpressionConstItem() { Source = "Sinh(", Replace = "[Math]::Sinh(", ParentSym = ':', CheckFirstSym = true, CheckLastSym = false });
            ExpressionConsts.Add(new ExpressionConstItem() { Source = "Sqrt(", Replace = "[Math]::Sqrt(", ParentSym = ':', CheckFirstSym = true, CheckLastSym = false });
            ExpressionConsts.Add(new ExpressionConstItem() { Source = "Tan(", Replace = "[Math]::Tan(", ParentSym = ':', CheckFirstSym = true, CheckLastSym = false });
            ExpressionConsts.Add(new ExpressionConstItem() { Source = "Tanh(", Replace = "[Math]::Tanh(", ParentSym = ':', CheckFirstSym = true, CheckLastSym = false });
            ExpressionConsts.Add(new ExpressionConstItem() { Source = "Truncate(", Replace = "[Math]::Truncate(", ParentSym = ':', CheckFirstSym = true, CheckLastSym = false });
        }
    }
}
