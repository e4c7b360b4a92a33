/*
 * Builds the text cells shown in this window's tables. Each cell is a TextBlock whose text is
 * bound to a property path, indented 3 pixels from the left and centred vertically. One variant
 * also binds a tooltip and centres the text horizontally.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using ReactiveUI.Avalonia;
using Avalonia.Threading;
using DiagramDesigner.Converters;
using DiagramDesigner.UserControls;
using DiagramDesigner.ViewModels;
using Material.Icons;
using Material.Icons.Avalonia;
using Microsoft.CSharp;
using Newtonsoft.Json.Linq;
using PropertyModels.ComponentModel;
using PropertyModels.Extensions;
using ReactiveUI;
using System.CodeDom.Compiler;
using System.Net.Http;
using System.Xml.XPath;

namespace DiagramDesigner.Windows
{
    public partial class ManagerPackageWindow : Window
    {
        private static TextBlock BuildCellText(string bindingPath)
        {
            var textBlock = new TextBlock
            {
                Margin = new Thickness(3, 0, 0, 0),
                VerticalAlignment = VerticalAlignment.Center
            };
            // A Binding with no source resolves the path against the TextBlock's DataContext, so
            // the cell shows the matching property of the row object it displays.
            textBlock.Bind(TextBlock.TextProperty, new Binding(bindingPath));
            return textBlock;
        }

        private static TextBlock BuildCellTextWithTip(string bindingPath, string tipBindingPath)
        {
            var textBlock = new TextBlock
            {
                Margin = new Thickness(3, 0, 0, 0),
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            };
            textBlock.Bind(TextBlock.TextProperty, new Binding(bindingPath));
            // The tooltip reads a second path on the same row object, so the cell can show one
            // value and explain it in another.
            textBlock.Bind(ToolTip.TipProperty, new Binding(tipBindingPath));
            return textBlock;
        }
    }
}
