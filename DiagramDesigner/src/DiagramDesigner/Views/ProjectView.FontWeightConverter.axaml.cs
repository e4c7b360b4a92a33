/*
 * Gives ProjectView a static factory that returns a new BoolToFontWeightConverter, typed as
 * object.
 */
namespace DiagramDesigner.Views
{
    public partial class ProjectView : global::Avalonia.Controls.UserControl
    {
        private static object BuildFontWeightConverter()
        {
            // Each call creates a fresh instance, because nothing is cached.
            return new global::DiagramDesigner.Converters.BoolToFontWeightConverter();
        }
    }
}
