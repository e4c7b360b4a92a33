/*
 * Contract that computes a dialog popup's rectangle from the anchor size and the popup size.
 */
using Avalonia;

namespace DialogHostAvalonia.Positioners;

public interface IDialogPopupPositioner
{
    Rect Update(Size anchorRectangle, Size size);
}
