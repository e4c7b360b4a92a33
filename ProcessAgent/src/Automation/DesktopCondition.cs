/*
 * Turns a UI Automation condition into flat match data and then tests native desktop elements
 * against it. Parse keeps only the PropertyCondition entries directly inside an And, Or or Not
 * condition, or a lone PropertyCondition, and drops any nested compound conditions. Success reads
 * that data later, so Parse (or direct field setup) must come first. The And group is checked
 * before the Or group, and the Or group before the Not pair.
 */
using ProcessAgent.AutomationHelpers;
using System.Collections.Generic;

namespace ProcessAgent.Automation
{
    public class DesktopCondition
    {
        // Properties
        public bool boolCondition = true;
        /// <summary>
        /// Keyed by property id, so Parse throws ArgumentException from Dictionary.Add if an And
        /// condition repeats a property.
        /// </summary>
        public Dictionary<int, object> propAndCondition = new Dictionary<int, object>();
        public List<System.Tuple<int, object>> propOrCondition = new List<System.Tuple<int, object>>();
        public System.Tuple<int, object> propNotCondition = null;

        /// <summary>
        /// Key 50002 counts as an index only when its value converts to a number of zero or more,
        /// because Index reports -1 when the key is absent.
        /// </summary>
        public bool IsIndex { get { if (!propAndCondition.ContainsKey(50002)) return false; return Index >= 0; } }
        public bool IsBindIndex => propAndCondition.ContainsKey(50020);
        internal int Index { get { if (propAndCondition.ContainsKey(50002)) return ClassSystem.ToInt32(propAndCondition[50002].ToString()); return -1; } }
        internal int BindIndex { get { if (propAndCondition.ContainsKey(50020)) return ClassSystem.ToInt32(propAndCondition[50020].ToString()); return -1; } }

        /// <summary>
        /// The try/catch means removing a missing key never surfaces an error; callers can strip
        /// the index entry before matching.
        /// </summary>
        internal void RemoveIndex()
        {
            try
            {
                if (propAndCondition.ContainsKey(50002))
                    propAndCondition.Remove(50002);
            }
            catch { }
        }

        internal void RemoveBindIndex()
        {
            try
            {
                if (propAndCondition.ContainsKey(50020))
                    propAndCondition.Remove(50020);
            }
            catch { }
        }

        // Methods
        public static DesktopCondition Parse(ConditionBase condition)
        {
            DesktopCondition cc = new DesktopCondition();
            if (condition is BoolCondition bc)
                cc.boolCondition = bc.BooleanValue;
            if (condition is AndCondition ac)
            {
                // Only direct PropertyCondition children are captured; other child conditions are
                // skipped without error.
                foreach (ConditionBase c in ac.Conditions)
                {
                    if (c is PropertyCondition pc)
                    {
                        cc.propAndCondition.Add(pc.Property, pc.Value);
                    }
                }
            }
            if (condition is OrCondition oc)
            {
                foreach (ConditionBase c in oc.Conditions)
                {
                    if (c is PropertyCondition pc)
                    {
                        cc.propOrCondition.Add(new System.Tuple<int, object>(pc.Property, pc.Value));
                    }
                }
            }
            if (condition is NotCondition nc)
            {
                if (nc.Condition is PropertyCondition pc)
                {
                    cc.propNotCondition = new System.Tuple<int, object>(pc.Property, pc.Value);
                }
            }
            // A single property condition is stored as a one-entry And group, so Success treats it
            // like an And condition of one.
            if (condition is PropertyCondition pc2)
            {
                cc.propAndCondition.Add(pc2.Property, pc2.Value);
            }
            return cc;
        }

        // Internal
        internal bool Success(DesktopNativeElement element)
        {
            // A false bool condition rejects every element before any property is read.
            if (!boolCondition)
                return false;
            // Only one group is evaluated: And when it has entries, otherwise Or, otherwise Not.
            if (propAndCondition.Count > 0)
            {
                // Wildcard
                int check = propAndCondition.Count;
                // The check starts at the entry count and drops by one for each match or skipped
                // key, and only zero passes. For example, three entries in UiPathMode, with key
                // 50002 skipped and two matches, give 3-1-2 = 0, which returns true.
                foreach (var item in propAndCondition)
                {
                    if (ClassNativeElement.UiPathMode && item.Key == 50002)
                    {
                        check--;
                        continue;
                    }
                    // Both sides are formatted as strings, so a null property value compares as
                    // empty text.
                    var prop = $"{element.GetCurrentPropertyValue(item.Key)}";
                    var item2 = $"{item.Value}";

                    if (MainHelpers.Paths.IsSelectorTest)
                        App.cLog.WriteProcessLog($"Success: {{{item.Key}}} => {{{prop}}} <=> {{{item2}}}");

                    if (MainHelpers.ClassWildcard.IsMatch(prop, item2, true))
                        check--;
                }
                if (check == 0)
                    return true;
                return false;
            }
            else if (propOrCondition.Count > 0)
            {
                bool hit = false;
                // The loop reads every Or entry even after a hit; any single match is enough.
                foreach (var item in propOrCondition)
                {
                    var prop = $"{element.GetCurrentPropertyValue(item.Item1)}";
                    var item2 = $"{item.Item2}";

                    if (MainHelpers.ClassWildcard.IsMatch(prop, item2, true))
                        hit = true;
                }
                if (hit) return true;
                return false;
            }
            else if (propNotCondition is not null)
            {
                var prop = $"{element.GetCurrentPropertyValue(propNotCondition.Item1)}";
                var item = $"{propNotCondition.Item2}";

                // The Not pair succeeds only when the property does not match the pattern.
                if (MainHelpers.ClassWildcard.IsMatch(prop, item, true))
                    return false;
                return true;
            }
            // With no property conditions, every element passes.
            return true;
        }
    }

}
