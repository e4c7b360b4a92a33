/*
 * A small popup window for editing a diagram item's description. The caller sets ThisItem and
 * passes screen coordinates. When the window opens, it moves to those coordinates at 300 by 150.
 * On load, it fills and selects the text box. When it loses activation, it writes the trimmed text
 * back, notifies the main model and closes. Escape closes it directly.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia;
using Avalonia.Markup.Xaml;
using DiagramDesigner.Functionality;
using Avalonia.Input;
using System;
using Avalonia.Controls.Mixins;

namespace DiagramDesigner
{
    public partial class EditDescriptionWindow : Window
    {
        /// <summary>
        /// Must be set before the window loads; while it is null, the text box stays empty and
        /// nothing is written back.
        /// </summary>
        public DesignerItem ThisItem;
        /// <summary>
        /// Holds the constructor coordinates until OnOpened applies them.
        /// </summary>
        PixelPoint newPosition;

        public EditDescriptionWindow() { } //For Designer preview

        public EditDescriptionWindow(int ShowLeft, int ShowTop)
        {
            InitializeComponent();

            // In design mode, no handlers are attached and no position is stored.
            if (Avalonia.Controls.Design.IsDesignMode) return;

            Loaded += EditDescriptionWindow_Loaded;
            Deactivated += EditDescriptionWindow_Deactivated;

            newPosition = new PixelPoint(ShowLeft, ShowTop);
        }

        private void EditDescriptionWindow_Deactivated(object sender, EventArgs e) //Lost Focus
        {
            try
            {
                if (ThisItem != null)
                {
                    // Trimming turns "  Start  " into "Start".
                    ThisItem.Description = textBox.Text.Trim();
                    App.MainModel.DiagramOnChangedHeader();
                }
                // Runs on every deactivation, with or without an item; any exception here is
                // swallowed.
                Close();
            }
            catch
            { }
        }

        private void textBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                try
                {
                    Close();
                }
                catch
                { }
            }
        }

        private void EditDescriptionWindow_Loaded(object sender, RoutedEventArgs e) //Start
        {
            if (ThisItem != null)
            {
                textBox.Text = ThisItem.Description;
                textBox.SelectAll();
                textBox.Focus(NavigationMethod.Directional, KeyModifiers.None);
            }
        }

        protected override void OnOpened(EventArgs e)
        {
            if (Avalonia.Controls.Design.IsDesignMode) return;

            Position = newPosition;
            Width = 300;
            Height = 150;
            base.OnOpened(e);
        }

    }
}
