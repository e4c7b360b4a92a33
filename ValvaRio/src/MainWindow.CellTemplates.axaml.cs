/*
 * Part of the main window: builds cell content controls whose bindings resolve against each row's
 * data context, and defers a selector call until the window stops being busy.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Timers;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Styling;
using Avalonia.Threading;
using MsBox.Avalonia.Enums;
using MsBox.Avalonia;
using ReactiveUI;
using System.ComponentModel;
using Avalonia.Markup.Xaml;
using ProcessAgent.AutomationHelpers;
using System.Net.Http;


namespace ValvaRio
{
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Polls IsBusy every 100 ms without blocking the UI thread, then runs GoSelector on the UI
        /// thread; Invoke waits until GoSelector finishes, and the loop never ends while IsBusy
        /// stays true.
        /// </summary>
        private async Task WaitAvrhtmlTimeOut(string value64)
        {
            while (IsBusy)
            {
                await Task.Delay(100);
            }
            Dispatcher.UIThread.Invoke(new Action(() =>
            {
                GoSelector(value64);
            }));

            return;
        }

        /// <summary>
        /// Icon and name side by side; the binding paths need the row object to expose Icon and
        /// Name properties.
        /// </summary>
        private static Control BuildIconNameTemplate()
        {
            var panel = new StackPanel { Orientation = Orientation.Horizontal };

            var image = new Avalonia.Controls.Image();
            image.Bind(Avalonia.Controls.Image.SourceProperty, new Binding("Icon"));
            panel.Children.Add(image);

            var text = new TextBlock();
            text.Bind(TextBlock.TextProperty, new Binding("Name"));
            text.Margin = new Thickness(5, 0, 0, 0);
            panel.Children.Add(text);

            return panel;
        }

        private static Control BuildValueTemplate()
        {
            var text = new TextBlock { Margin = new Thickness(5, 0, 0, 0) };
            text.Bind(TextBlock.TextProperty, new Binding("Value"));
            // Adds the "IsBad" style class while the bound IsBad value is true and removes it when
            // false; the style below, kept in this control's own Styles, paints that state pink.
            text.BindClass("IsBad", new Binding("IsBad"), null);
            text.VerticalAlignment = VerticalAlignment.Center;
            text.HorizontalAlignment = HorizontalAlignment.Left;

            var badStyle = new Style(x => x.OfType<TextBlock>().Class("IsBad"));
            badStyle.Setters.Add(new Setter(TextBlock.BackgroundProperty, Avalonia.Media.Brushes.Pink));
            text.Styles.Add(badStyle);

            return text;
        }
    }
}
