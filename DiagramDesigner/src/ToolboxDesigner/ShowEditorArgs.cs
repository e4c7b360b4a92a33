/*
 * Carries a property's name and display metadata to editor handlers.
 */
namespace ToolboxDesigner;

public class ShowEditorArgs
{
    public string PropertyName;
    public string Category;
    public string Description;
    public string DisplayName;
}
