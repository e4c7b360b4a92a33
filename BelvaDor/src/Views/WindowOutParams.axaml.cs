/*
 * Avalonia window code-behind whose constructor only builds its markup-defined layout.
 */
using Avalonia.Controls;

namespace BelvaDor.Views
{
    public partial class WindowOutParams : Window
    {
        public WindowOutParams()
        {
            // Must run before any named controls from the markup are used.
            InitializeComponent();
        }
    }
}
