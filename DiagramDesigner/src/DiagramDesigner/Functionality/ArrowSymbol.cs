/*
 * Lists the symbols a line end may carry: none, arrow or diamond.
 */
namespace DiagramDesigner.Functionality
{
    public enum ArrowSymbol
    {
        None,   // none

        Arrow,  // ->

        Diamond,  // -#
    }
}
