/*
 * Reflection and visual-tree helpers: reading a named property as text, and searching a control's
 * visual descendants for a typed, optionally named child.
 */
using Avalonia.VisualTree;
using System.Linq;

namespace Avalonia.PropertyGrid
{
    public static class Extensions
    {
        /// <summary>
        /// Scans public properties for an exact, case-sensitive name match and returns its value
        /// formatted as a string; a null object, a missing name or a null value all give an empty
        /// string.
        /// </summary>
        public static string GetPropety(object obj, string propertyName)
        {
            if (obj == null)
            {
                return string.Empty;
            }
            foreach (var property in obj.GetType().GetProperties())
            {
                if (property.Name == propertyName)
                {
                    return $"{property.GetValue(obj, null)}";
                }
            }

            return string.Empty;
        }
        /// <summary>
        /// Depth-first search that returns the first visual descendant of type T, or the first
        /// whose Name equals childName when one is given. A T with a different name is skipped
        /// without searching inside it; only non-T children are descended into. A null parent gives
        /// null.
        /// </summary>
        public static T FindChild<T>(this Visual parent, string childName)
            where T : Visual
        {
            if (parent == null)
            {
                return default(T);
            }
            T foundChild = default(T);

            var childrenCount = parent.GetChildrenCount();
            for (var i = 0; i < childrenCount; i++)
            {

                var child = parent.GetChild(i);

                if (!(child is T))
                {
                    foundChild = FindChild<T>(child, childName);

                    if (foundChild != null)
                    {
                        break;
                    }
                }
                else if (!string.IsNullOrEmpty(childName))
                {
                    if (child.Name != childName)
                    {
                        continue;
                    }

                    foundChild = (T)child;
                    break;
                }
                else
                {
                    foundChild = (T)child;
                    break;
                }
            }


            return foundChild;
        }
        public static int GetChildrenCount(this Visual reference)
        {
            return reference.GetVisualChildren().Count();
        }
        /// <summary>
        /// ElementAt enumerates the visual children again from the start on every call, and throws
        /// when the index is out of range.
        /// </summary>
        public static Visual GetChild(this Visual reference, int childIndex)
        {
            return reference.GetVisualChildren().ElementAt(childIndex);
        }


    }
}
