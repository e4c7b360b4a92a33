using System.Collections.Generic;
using Avalonia;
using Avalonia.Input;

namespace DiagramDesigner.Functionality
{
    /// <summary>
    /// Claims every format and returns Data for any of them, while listing only "Files".
    /// </summary>
    public class DragObject : IDataTransfer
    {
        public object? Data { get; set; }

        public Size? DesiredSize { get; set; }

        public bool Contains(string dataFormat) => true;

        public object? Get(string dataFormat) => Data;
        public IEnumerable<string> GetDataFormats() => new List<string>() { "Files" };

        // A drag from the toolbox stays in this process: the canvas reads Data from this object.
        public IReadOnlyList<DataFormat> Formats => [];
        public IReadOnlyList<IDataTransferItem> Items => [];
        public void Dispose() { }
    }
}
