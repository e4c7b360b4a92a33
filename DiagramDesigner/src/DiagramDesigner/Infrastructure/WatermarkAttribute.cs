/*
 * Attribute for classes and structs that carries one text value, exposed through Text.
 */
using System;

namespace DiagramDesigner.Infrastructure
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    class WatermarkAttribute : Attribute
    {
        public WatermarkAttribute(string text) { Text = text; }
        public string Text { get; set; }
    }
}
