namespace ToolboxDesigner.Core
{
    public class ToolboxItemSettings
    {
    }

    public class ConnectorSettings
    {
    }
}
