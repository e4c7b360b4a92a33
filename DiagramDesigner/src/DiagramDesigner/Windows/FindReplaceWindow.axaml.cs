/*
 * Sizes and places a find/replace window: centered over the main window the first time, otherwise
 * at the spot saved on its last close. The constructor only computes the position, and OnOpened
 * applies it. Closing stores the bounds in shared Variables, and OnClosed saves settings, clears
 * the app's window reference and find block, and reactivates the main window.
 */
using Avalonia;
using Avalonia.Controls;
using static DiagramDesigner.Models.Globals;
using System;
using System.Drawing;

namespace DiagramDesigner.Windows
{
    public partial class FindReplaceWindow : Window
    {
        /// <summary>
        /// Held from construction until OnOpened.
        /// </summary>
        PixelPoint newPosition;
        public FindReplaceWindow()
        {
            InitializeComponent();
            if (Design.IsDesignMode)
            {
                return;
            }
            Width = 500;
            Height = 520;
            Rectangle mainWindowRect = App.GetMainWindowRect();
            if (Variables.FindReplaceWindowRect.IsEmpty)
            {
                // Example: a main window at left 100 with width 1200 gives 100 + (600 - 250) =
                // 450.
                double CenterX = mainWindowRect.Left + (mainWindowRect.Width / 2 - Width / 2);
                double CenterY = mainWindowRect.Top + (mainWindowRect.Height / 2 - Height / 2);
                newPosition = new((int)CenterX, (int)CenterY);
            }
            else
            {
                double x = Variables.FindReplaceWindowRect.X;
                double y = Variables.FindReplaceWindowRect.Y;
                newPosition = new((int)x, (int)y);
            }
            Closing += Window_Closing;
        }

        private void Window_Closing(object? sender, WindowClosingEventArgs e)
        {
            // Width and Height are truncated to int, and the constructor reads back only X and Y.
            Variables.FindReplaceWindowRect = new System.Drawing.Rectangle(Position.X, Position.Y, (int)Width, (int)Height);
        }

        protected override void OnOpened(EventArgs e)
        {
            if (Design.IsDesignMode)
            {
                return;
            }
            Position = newPosition;
            base.OnOpened(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            // Any exception from these steps is swallowed, so base.OnClosed still runs.
            try
            {
                App.modelFindReplace.SaveSetting();
                App.windowFindReplace = null;
                App.MainModel.ClearCurrentFindBlock();
                App.ThisMainWindow.Activate();
            }
            catch
            {

            }
            base.OnClosed(e);
        }
    }
}
