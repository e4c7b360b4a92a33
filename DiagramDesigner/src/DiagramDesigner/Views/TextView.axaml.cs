/*
 * Code-behind for a view whose constructor only loads its markup.
 */
using Avalonia.Controls;

namespace DiagramDesigner.Views
{
    public partial class TextView : UserControl
    {
        public TextView() => InitializeComponent();
    }
}
