/*
 * Contract for a window whose closed flag can be read and set, and which can be activated.
 */
namespace DiagramDesigner.Functionality
{
    public interface IControlClosedWindow
    {
        bool IsClosed { get; set; }
        void ActivateWindow();
    }
}
