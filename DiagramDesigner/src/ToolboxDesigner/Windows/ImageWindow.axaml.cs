/*
 * Edits an ImageType value through an ImageViewModel tied to the current project's file, and
 * registers the window as App.ImageWindow. On construction it records the selected designer
 * block's ID. On close it writes the view model's OldValue back into ThisProperties under
 * ThisPropertyName. When IsDialogResult is true, it also pushes an undo step and refreshes the
 * selected item on the active tab.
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
using DiagramDesigner.ViewModels;
using Avalonia.Threading;
using System.Security.AccessControl;
using DiagramDesigner;
using LightInject;
using System.Net.NetworkInformation;
using System.Runtime.Intrinsics.Arm;
using NetState = System.Byte;
using PgState = System.Byte;
using ToolboxDesigner.Core;
using DiagramDesigner.Models;
using DiagramDesigner.Functionality;

namespace ToolboxDesigner.Windows
{
    public class ImageWindow : Window, IControlClosedWindow
    {  
        public bool IsDialogResult = false;

        public bool IsClosed { get; set; } = false;
        public string ID { get; }

        private DesignerItem selectedBlock;
        public DynamicProperties<string, object> ThisProperties { get; internal set; }
        public string ThisPropertyName { get; internal set; }
        internal Window EditImageWindow;
        public ImageWindow()
        {
            InitializeComponent();

            var isDesignMode = Design.IsDesignMode;


        }
        public ImageWindow(ImageType  value)
        {
            InitializeComponent();
            if (Design.IsDesignMode)
            {
                return;
            }
            App.ImageWindow = this;
            // The project file comes from the current tab's owning project, falling back to
            // App.MainModel.Project when the tab, its content or its owner project is null.
            DataContext =new ImageViewModel(value,(App.MainModel.CurrentTabItem?.Content?.OwnerProject ?? App.MainModel.Project).ProjectFile);

            // If there is no current tab or no selected block, the exception is swallowed and ID
            // stays null.
            try
            {
                selectedBlock = App.MainModel.CurrentTabItem.Content.SelectedBlock;
                this.ID = selectedBlock.ID.ToString();
            }
            catch
            {
            }
        }
        public void ActivateWindow()
        {
            Activate();
        }
        public void SetImageScreenThumb(string filename)
        {
            var value = DataContext as ImageViewModel;
            // Does nothing when DataContext is not an ImageViewModel, as in design mode where none
            // is assigned.
            value?.SetImageScreenThumb(filename);
        }
         protected override void OnClosed(EventArgs e)
        {
            try
            {
                // Exceptions are swallowed as in the constructor, and the main window is
                // reactivated and IsClosed set regardless.
                this.ThisProperties[ThisPropertyName] = (DataContext as ImageViewModel).OldValue;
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
        /// <summary>
        /// After the XAML loads, looks up a child Window named EditImageWindow; the field stays
        /// null when there is no name scope or the lookup finds nothing.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true, bool attachDevTools = true)
        {
            if (loadXaml)
                AvaloniaXamlLoader.Load(this);
            this.EditImageWindow = this.FindNameScope()?.Find<Avalonia.Controls.Window>("EditImageWindow");
        }
    }

 



}
