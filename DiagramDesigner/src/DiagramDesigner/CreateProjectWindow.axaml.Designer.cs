#pragma warning disable CA1061
#pragma warning disable CS0108 // Member hides inherited member; missing new keyword
#pragma warning disable CS1522 // Empty switch block

namespace DiagramDesigner {
    using System.ComponentModel.Design;
    using System.Diagnostics.CodeAnalysis;
    using System.Diagnostics.Tracing;
    using Avalonia;
    using Avalonia.Markup.Xaml;
    using Avalonia.Controls;
    using Avalonia.Controls.Primitives;
    using Avalonia.Data;
    using Avalonia.Layout;
    using Material.Icons.Avalonia;
    
    
    public partial class CreateProjectWindow : Window {
        
        internal ListBox list_lastprojects;
        
        internal TextBox text_projectname;
        
        internal ComboBox text_location;
        
        internal Button but_location;
        
        internal CheckBox check_createdirectory;
        
        internal TextBlock text_viewlocation;
        
        internal TextBlock text_viewlocation2;
        
        internal RadioButton radio_createblank;
        
        internal RadioButton radio_createframework;
        
        internal Button but_loadproject;
        
        internal Button but_ok;
        
        internal Button but_cancel;
        
        public void InitializeComponent(bool loadXaml = true, bool attachDevTools = true)
        {
            if (loadXaml) {
                global::Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
            }
            this.list_lastprojects = this.FindControl<global::Avalonia.Controls.ListBox>("list_lastprojects");
            this.text_projectname = this.FindControl<global::Avalonia.Controls.TextBox>("text_projectname");
            this.text_location = this.FindControl<global::Avalonia.Controls.ComboBox>("text_location");
            this.but_location = this.FindControl<global::Avalonia.Controls.Button>("but_location");
            this.check_createdirectory = this.FindControl<global::Avalonia.Controls.CheckBox>("check_createdirectory");
            this.text_viewlocation = this.FindControl<global::Avalonia.Controls.TextBlock>("text_viewlocation");
            this.text_viewlocation2 = this.FindControl<global::Avalonia.Controls.TextBlock>("text_viewlocation2");
            this.radio_createblank = this.FindControl<global::Avalonia.Controls.RadioButton>("radio_createblank");
            this.radio_createframework = this.FindControl<global::Avalonia.Controls.RadioButton>("radio_createframework");
            this.but_loadproject = this.FindControl<global::Avalonia.Controls.Button>("but_loadproject");
            this.but_ok = this.FindControl<global::Avalonia.Controls.Button>("but_ok");
            this.but_cancel = this.FindControl<global::Avalonia.Controls.Button>("but_cancel");
        }
    }
}
