using System;
using ProcessAgent.Automation;

namespace ProcessAgent.AutomationHelpers
{
    /// <summary>
    /// Provides functionality to convert native UI Automation elements to managed AutomationElement objects
    /// </summary>
    public static class AutomationElementConverter
    {
        /// <summary>
        /// Converts a native IUIAutomationElementArray to array of managed AutomationElements
        /// </summary>
        /// <param name="nativeElements">raw IUIAutomationElementArray</param>
        /// <returns>Array of AutomationElement</returns>
        public static AutomationElement[] NativeArrayToManaged(object nativeElements)
        {
            // A null input gives an empty array rather than null.
            if (nativeElements == null)
                return new AutomationElement[0];

            // Any non-null input that is not this list type makes the cast throw
            // InvalidCastException.
            var elementArray = (IUIAutomationElementArray)nativeElements;
            var result = new AutomationElement[elementArray.Count];

            for (int i = 0; i < elementArray.Count; i++)
            {
                // A null entry in the list stays null in the result at the same position.
                var element = WrapNativeElement(elementArray[i]);
                result[i] = element;
            }

            return result;
        }

        /// <summary>
        /// Converts a single native element to managed AutomationElement
        /// </summary>
        /// <param name="nativeElement">raw native element</param>
        /// <returns>AutomationElement or null</returns>
        public static AutomationElement NativeToManaged(object nativeElement)
        {
            // A null input returns null; a non-element object throws on the cast.
            return WrapNativeElement((IUIAutomationElement)nativeElement);
        }

        /// <summary>
        /// Wraps native element to managed AutomationElement
        /// </summary>
        /// <param name="nativeElement">Native UI element</param>
        /// <returns>Managed AutomationElement</returns>
        public static AutomationElement WrapNativeElement(IUIAutomationElement nativeElement)
        {
            return nativeElement != null ? new AutomationElement(nativeElement) : null;
        }
    }
}
