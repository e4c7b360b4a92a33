/*
 * Holds a search condition as flat property-id/value lists and tests elements against it. Parse
 * turns a ConditionBase into one of four forms: a boolean flag, an "all of" dictionary, an "any
 * of" list or a single "not" entry. Success then compares each stored value with the element's
 * current property value through ClassWildcard.IsMatch, both sides as strings. The index and
 * CSS-selector accessors read special entries from the same "all of" dictionary, so those entries
 * also take part in matching.
 */
using ProcessAgent.AutomationHelpers;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;

namespace ProcessAgent.Automation
{
    public class ChromeCondition
    {
        /// <summary>
        /// Set to false only when Parse receives a BoolCondition whose value is false; Success then
        /// rejects every element before looking at any property.
        /// </summary>
        private bool boolCondition = true;
        /// <summary>
        /// Keyed by property id, so each id can appear once: Dictionary.Add throws if an
        /// AndCondition holds two PropertyConditions with the same id. A lone PropertyCondition is
        /// also stored here.
        /// </summary>
        private Dictionary<int, object> propAndCondition = new Dictionary<int, object>();
        /// <summary>
        /// A list rather than a dictionary, so an "any of" condition may test the same property id
        /// against several values.
        /// </summary>
        private List<Tuple<int, object>> propOrCondition = new List<Tuple<int, object>>();
        /// <summary>
        /// Stays null unless Parse gets a NotCondition whose inner condition is a
        /// PropertyCondition.
        /// </summary>
        private Tuple<int, object> propNotCondition;
        /// <summary>
        /// True only when the entry exists and parses to zero or more; e.g. a stored "3" gives
        /// Index 3 and IsIndex true, while a missing entry gives Index -1 and false.
        /// </summary>
        public bool IsIndex
        {
            get
            {
                if (propAndCondition.ContainsKey(50002))
                {
                    return Index >= 0;
                }
                return false;
            }
        }

        /// <summary>
        /// Checks only that the key is present; the stored value can be anything, including an
        /// empty string.
        /// </summary>
        public bool IsCssSelector
        {
            get
            {
                foreach (var item in propAndCondition)
                {
                    if (item.Key == 50000)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        #region internal properties

        internal int Index
        {
            get
            {
                if (propAndCondition.ContainsKey(50002))
                {
                    return ClassSystem.ToInt32(propAndCondition[50002].ToString());
                }
                return -1;
            }
        }

        internal string CssSelector
        {
            get
            {
                foreach (var item in propAndCondition)
                {
                    if (item.Key == 50000)
                    {
                        return item.Value.ToString();
                    }
                }
                return "";
            }
        }
        #endregion

        /// <summary>
        /// Nested And/Or/Not members that are not PropertyConditions are dropped. A condition of
        /// any other type yields a result that accepts every element, because boolCondition stays
        /// true and all groups stay empty.
        /// </summary>
        public static ChromeCondition Parse(ConditionBase condition)
        {
            ChromeCondition cNative = new ChromeCondition();
            if (condition is BoolCondition cbool)
            {
                cNative.boolCondition = cbool.BooleanValue;
            }
            if (condition is AndCondition cand)
            {
                foreach (ConditionBase item in cand.Conditions)
                {
                    if (item is PropertyCondition cprop)
                    {
                        cNative.propAndCondition.Add(cprop.Property, cprop.Value);
                    }
                }
            }
            if (condition is OrCondition cor)
            {
                foreach (ConditionBase item in cor.Conditions)
                {
                    if (item is PropertyCondition cprop)
                    {
                        cNative.propOrCondition.Add(new Tuple<int, object>(cprop.Property, cprop.Value));
                    }
                }
            }
            if (condition is NotCondition cnot)
            {
                if (cnot.Condition is PropertyCondition cprop)
                {
                    cNative.propNotCondition = new Tuple<int, object>(cprop.Property, cprop.Value);
                }
            }
            if (condition is PropertyCondition ccond)
            {
                cNative.propAndCondition.Add(ccond.Property, ccond.Value);
            }
            return cNative;
        }

        /// <summary>
        /// Only one group is ever checked, in this order: the "all of" entries, then "any of", then
        /// "not"; the first non-empty group decides the result.
        /// </summary>
        internal bool Success(ChromeNativeElement element)
        {
            if (!boolCondition)
            {
                return false;
            }
            if (propAndCondition.Count > 0)
            {
                // Counts down one per matching entry; e.g. with two entries where only the name
                // matches, count ends at 1 and the element is rejected.
                int count = propAndCondition.Count;
                foreach (var item in propAndCondition)
                {
                    string c1 = element.GetCurrentPropertyValue(item.Key).ToString();
                    // Interpolation turns a null stored value into an empty string instead of
                    // throwing.
                    string c2 = $"{item.Value}";
                    if (MainHelpers.ClassWildcard.IsMatch(c1, c2, true))
                    {
                        count--;
                    }
                }
                if (count == 0)
                {
                    return true;
                }
                return false;
            }

            if (propOrCondition.Count > 0)
            {
                bool found = false;
                foreach (var item in propOrCondition)
                {
                    string check = element.GetCurrentPropertyValue(item.Item1).ToString();
                    string test = $"{item.Item2}";
                    if (MainHelpers.ClassWildcard.IsMatch(check, test, true))
                    {
                        found = true;
                    }
                }
                if (found)
                {
                    return true;
                }
                return false;
            }

            // Rejects the element exactly when the single stored value matches; any other value
            // accepts it.
            if (propNotCondition != null)
            {
                string check = element.GetCurrentPropertyValue(propNotCondition.Item1).ToString();
                string test = $"{propNotCondition.Item2}";
                if (MainHelpers.ClassWildcard.IsMatch(check, test, true))
                {
                    return false;
                }
                return true;
            }

            // Reached only when no group holds entries, so an empty condition accepts every
            // element.
            return true;
        }
    }

}
