/*
 * Sizes and places a window for editing an argument, centring it over the main window on first use
 * and otherwise restoring the size and position saved when it last closed. The constructor works
 * out the position, OnOpened applies it, and the closing handler stores the final bounds in
 * Variables for the next instance.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using System;
using System.Drawing;
using static DiagramDesigner.Models.Globals;
using Languages.Properties;

namespace DiagramDesigner.Windows
{
    public partial class RobotEditArgumentWindow : Window
    {
        private PixelPoint newPosition;

        public RobotEditArgumentWindow()
        {
            InitializeComponent();

            if (Avalonia.Controls.Design.IsDesignMode) return;
            Width = 450;
            Height = 360;
            Rectangle mainRect = (Rectangle)App.GetMainWindowRect();
            // An empty saved rectangle means no earlier instance has closed yet; for example, a
            // main window 1200 wide at Left 100 gives Width 1200/3*1.5 = 600 and x = 100 + (600 -
            // 300) = 400.
            if (Variables.EditArgumentWindowRect.IsEmpty)
            {
                Width = mainRect.Width / 3 * 1.5;
                Height = MinHeight;
                var locationx = mainRect.Left + ((mainRect.Width / 2) - (Width / 2));
                var locationy = mainRect.Top + ((mainRect.Height / 2) - (Height / 2));
                newPosition = new PixelPoint((int)locationx, (int)locationy);
            }
            else
            {
                Width = Variables.EditArgumentWindowRect.Width;
                Height = Variables.EditArgumentWindowRect.Height;
                var locationx = Variables.EditArgumentWindowRect.X;
                var locationy = Variables.EditArgumentWindowRect.Y;
                newPosition = new PixelPoint((int)locationx, (int)locationy);
            }
            Closing += Window_Closing;
        }
        private void Window_Closing(object? sender, WindowClosingEventArgs e)
        {
            // Saving here lets the next instance skip centring and reopen with these bounds.
            Variables.EditArgumentWindowRect = (MyRect)new Rectangle(Position.X, Position.Y, (int)Width, (int)Height);
        }
        protected override void OnOpened(EventArgs e)
        {
            if (Avalonia.Controls.Design.IsDesignMode) return;
            // Applies the position prepared in the constructor once the window opens.
            Position = newPosition;
            base.OnOpened(e);
        }

        public void InitializeComponent(bool loadXaml = true, bool attachDevTools = true)
        {
            if (loadXaml) AvaloniaXamlLoader.Load(this);
        }
    }
}
