using System.Collections.Generic;
using Avalonia;
using Avalonia.Input;

namespace DiagramDesigner.Functionality
{
    /// <summary>
    /// Claims every format and returns Data for any of them, while listing only "Files".
    /// </summary>
    public class DragObject : IDataObject
    {
        public object? Data { get; set; }

        public Size? DesiredSize { get; set; }

        public bool Contains(string dataFormat) => true;

        public object? Get(string dataFormat) => Data;
        public IEnumerable<string> GetDataFormats() => new List<string>() { "Files" };
    }
}
