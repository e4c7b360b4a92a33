/*
 * Holds one barcode reading (its decoded text, type label and position), printed as "[type] value"
 * and duplicable through Copy.
 */
using System;
using System.Drawing;

namespace OCRModules
{
    [Serializable]
    public class BarcodeItem
    {
        public string Value { get; set; } = "";
        public string Type { get; set; } = "";
        public Point Location { get; set; } = Point.Empty;
        public override string ToString()
        {
            return "[" + Type + "] " + Value;
        }
        /// <summary>
        /// Location is a struct and strings are immutable, so the copy shares nothing mutable with
        /// the source.
        /// </summary>
        public BarcodeItem Copy()
        {
            return new BarcodeItem()
            {
                Location = Location,
                Value = Value,
                Type = Type
            };
        }
    }
}
