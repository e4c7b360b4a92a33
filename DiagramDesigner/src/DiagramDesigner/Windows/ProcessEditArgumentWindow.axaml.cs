/*
 * Sizes and places an argument-editing window. On first use it gets a width derived from the main
 * window's and is centred over it; later it reuses the rectangle that the last closed instance
 * saved in a shared global. The constructor only computes the position, and OnOpened applies it.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.Templates;
using System;

namespace DiagramDesigner.Windows
{
    public partial class ProcessEditArgumentWindow : Window
    {
        private PixelPoint newPosition { get; }

        public ProcessEditArgumentWindow()
        {
            InitializeComponent();
            if (Avalonia.Controls.Design.IsDesignMode)
                return;

            Width = 450d;
            Height = 360d;

            var mainWindowSize = (System.Drawing.Rectangle)App.GetMainWindowRect();
            if (DiagramDesigner.Models.Globals.Variables.EditArgumentWindowRect.IsEmpty)
            {
                // Integer division runs first: for a main width of 1000 this gives 333 * 1.5 =
                // 499.5.
                Width = mainWindowSize.Width / 3 * 1.5;
                Height = MinHeight;
                // Centres horizontally: with Left 100, main width 900 and window width 450, this
                // gives 100 + (450 - 225) = 325.
                var center = mainWindowSize.Left + (mainWindowSize.Width / 2 - Width / 2);
                var middle = mainWindowSize.Top + (mainWindowSize.Height / 2 - Height / 2);
                newPosition = new PixelPoint((int)center, (int)middle);
            }
            else
            {
                Width = DiagramDesigner.Models.Globals.Variables.EditArgumentWindowRect.Width;
                Height = DiagramDesigner.Models.Globals.Variables.EditArgumentWindowRect.Height;
                var x = DiagramDesigner.Models.Globals.Variables.EditArgumentWindowRect.X;
                var y = DiagramDesigner.Models.Globals.Variables.EditArgumentWindowRect.Y;
                newPosition = new PixelPoint((int)x, (int)y);
            }
            Closing += Window_Closing;
        }
        private void Window_Closing(object? sender, WindowClosingEventArgs e)
        {
            // Saves the current position and size so the next instance opens at the same place.
            DiagramDesigner.Models.Globals.Variables.EditArgumentWindowRect = (MyRect)new System.Drawing.Rectangle(Position.X, Position.Y, (int)Width, (int)Height);
        }

        protected override void OnOpened(EventArgs e)
        {
            if (Avalonia.Controls.Design.IsDesignMode)
                return;
            // In design mode the constructor returns before setting newPosition, so this step is
            // skipped there too.
            Position = newPosition;
            base.OnOpened(e);
        }
    }
}
