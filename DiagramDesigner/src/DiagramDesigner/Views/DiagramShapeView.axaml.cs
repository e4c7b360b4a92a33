/*
 * Lets the user edit a diagram shape's text in place and tells the enclosing canvas when an edit
 * changed it. The edit box's visibility drives the flow: showing it saves the current text and
 * focuses the box, and hiding it compares against that saved text.
 */
using Avalonia;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Controls.Converters;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Media;
using DiagramDesigner.Functionality;
using DiagramDesigner.Views;
using System;
using ToolboxDesigner.Core;

namespace DiagramDesigner.Views
{
    public partial class DiagramShapeView : UserControl
    {
        /// <summary>
        /// Text captured when the edit box was last shown; it is null once a change has been
        /// reported.
        /// </summary>
        private string text;

        public DiagramShapeView()
        {
            InitializeComponent();

            // The design-time previewer builds the view without the visibility subscription.
            if (Avalonia.Controls.Design.IsDesignMode)
                return;

            // The subscription is on this view's own edit box, so it fires for that box alone and
            // goes away with the view.
            Box.GetPropertyChangedObservable(Visual.IsVisibleProperty).Subscribe(x => HandleIsVisiblePropertyChanged(x.Sender, x.GetNewValue<Boolean>()));
        }

        private void HandleIsVisiblePropertyChanged(AvaloniaObject element, bool commandValue)
        {
            try
            {
                if (element is TextBox obj)
                {
                    if (obj.IsVisible)
                    {
                        obj.CaretIndex = obj.Text.Length;

                        // Snapshot taken when editing starts, for comparison when the box hides.
                        text = obj.Text;
                        obj.Focus(NavigationMethod.Directional);
                    }
                    else if (text != obj.Text && text != null)
                    {
                        text = null;
                        // Runs only when the text differs from the snapshot and a snapshot exists;
                        // clearing it first means a second hide does not report again.
                        this.FindParent<DesignerCanvas>()?.OnChildrenChanged(this, null);
                    }
                }
            }
            catch { }
        }
    }
}
