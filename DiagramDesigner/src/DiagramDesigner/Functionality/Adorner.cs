using Avalonia.Controls;

namespace DiagramDesigner.Functionality
{
    /// <summary>
    /// Base class for all Adorners
    /// </summary>
    public class Adorner :ContentControl 
    {
        private DesignerCanvas designerCanvas;
        /// <summary>
        /// Ties the adorner to the designer canvas it decorates.
        /// </summary>
        public Adorner(DesignerCanvas designer)
        {
            this.designerCanvas = designer;
        }
    }
}
