/*
 * Edits an Expression value through an ExpressionViewModel in a window centred on the main window.
 * The constructor works out the position, OnOpened applies it, and OnClosed stores the view
 * model's OldValue under ThisPropertyName in ThisProperties. When IsDialogResult is true, OnClosed
 * also records an undo step on the selected designer tab. ThisProperties and ThisPropertyName must
 * be assigned before the window closes.
 */
using System;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia;
using Avalonia.Media.Imaging;
using DiagramDesigner;
using DiagramDesigner.ViewModels;
using Avalonia.Threading;
using System.Security.AccessControl;
using LightInject;
using System.Net.NetworkInformation;
using System.Runtime.Intrinsics.Arm;
using NetState = System.Byte;
using PgState = System.Byte;
using ToolboxDesigner.Core;
using DiagramDesigner.Models;

namespace ToolboxDesigner.Windows
{
    public  class ExpressionWindow:Window
    {  
        /// <summary>
        /// Read in OnClosed: only when true is an undo step pushed and the selected designer item
        /// refreshed.
        /// </summary>
        public bool IsDialogResult = false;
        public bool IsClosed { get; private set; } = false;
        private global::Avalonia.PixelPoint newPosition;
        public DynamicProperties<string, object> ThisProperties { get; internal set; }
        public string ThisPropertyName { get; internal set; }

        public ExpressionWindow()
        {
            InitializeComponent();
            var isDesignMode = Design.IsDesignMode;
        }
        public ExpressionWindow(Expression value)
        {
            InitializeComponent();

            if (Design.IsDesignMode)
            {
                return;
            }

              

            DataContext = new  ExpressionViewModel(value);
            Loaded += ExpressionWindow_Loaded;

            Width = 800; Height = 600;
            var r = App.GetMainWindowRect();
            var p = MyPoint.Empty;
            // Centres the 800x600 window on the main window: with Left 100 and Width 1920, X = 100
            // + (960 - 400) = 660; with Top 50 and Height 1080, Y = 50 + (540 - 300) = 290.
            p.X = (int)(r.Left + (r.Width / 2 - Width / 2));
            p.Y = (int)(r.Top + (r.Height / 2 - Height / 2));
            this.newPosition = new Avalonia.PixelPoint((int)p.X, (int)p.Y);
        }

        protected override  void OnClosed(EventArgs e)
        {
            try
            {
                // Any exception here, such as unset ThisProperties or no selected tab, is
                // swallowed, so the undo step is skipped but the main window is still reactivated.
                ThisProperties[ThisPropertyName] = (DataContext as ExpressionViewModel).OldValue;
                if (IsDialogResult)
                {
                    var tab = App.DesignersTabControl.SelectedContent as DiagramDesigner.Models.TabItem;
                    tab.Content.PushToUndoList();
                    tab.Content.UpdateSelectedDesignerItem();
                }

            }
            catch
            { 
            }
            App.ThisMainWindow?.Activate();
            
            base.OnClosed(e);
            IsClosed = true;

        }
        private void ExpressionWindow_Loaded(object? sender, RoutedEventArgs e)
        {
        }
        protected override void OnOpened(EventArgs e)
        {
            if (Design.IsDesignMode)
            {
                return;
            }
            // Uses the point from the constructor and is set before base.OnOpened; in design mode
            // the window keeps its default position.
            Position = this.newPosition;
            base.OnOpened(e);
        }
        public void InitializeComponent(bool loadXaml = true, bool attachDevTools = true)
        {
            if (loadXaml)
                AvaloniaXamlLoader.Load(this);
        }
    }

 



}
