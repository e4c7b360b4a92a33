/*
 * Drives a progress window from worker code. StartProgress resets the counters, posts the window's
 * creation to the UI thread, then pumps events until WindowLoaded turns true or the wait runs out.
 * The step methods raise WindowProgress with a percentage, and StopProgress raises WindowClose.
 * These events reach the window only after it has subscribed to them.
 */
using Avalonia.Controls;
using Avalonia.Threading;
using static DiagramDesigner.Models.Globals;
using System;
using System.IO;
using System.Threading;


namespace DiagramDesigner
{

    public class ClassShowProgress
    {
        public string? WindowText { get; set; } = "";
        public bool WindowLoaded { get; set; } = false;

        public event EventHandler? WindowClose;

        public event EventHandler<int>? WindowProgress;

        public int Value { get; set; } = 0;
        public int Maximum { get; set; } = 0;
        public bool IsIndeterminate { get; set; } = false;

        //Shows the progress bar window
        public void StartProgress(string? windowText, int maximum, bool isIndeterminate)
        {
            try
            {
                WindowText = windowText;
                Value = 0;
                Maximum = maximum;
                IsIndeterminate = isIndeterminate;

                WindowLoaded = false;

                // Maximum is kept at least 1 so the step methods never divide by zero. With
                // maximum 0, one step gives 1/1*100 = 100.
                if (Maximum <= 0)
                {
                    Maximum = 1;
                }

                // The window is made on the UI thread, the only one Avalonia has. It subscribes to
                // the progress and close events when it has loaded, so the loop lets it load first.
                Dispatcher.UIThread.Post(() => progressWindowThreadProcessed(App.GetMainWindowRect()));
                // The wait is capped at 500 passes of DoEvents(10), after which StartProgress
                // returns even if WindowLoaded is still false.
                for (int i = 0; i < 500 && !WindowLoaded; i++) App.DoEvents(10);
            }
            catch { }
        }

        private void progressWindowThreadProcessed(object? obj)
        {
            try
            {
                SynchronizationContext.SetSynchronizationContext(new AvaloniaSynchronizationContext(DispatcherPriority.Background));

                MyRect TempRect = (MyRect)obj!;

                LoadProgressWindow wLoadProgressWindow = new()
                {
                    Main = this,
                    MainWindowRect = TempRect
                };

                wLoadProgressWindow.Show();
            }
            catch { }
        }


        public void StepProgressDiagram(string fileName)
        {
            // Only files with the diagram extension count; any other file leaves Value and the bar
            // unchanged.
            if (Path.GetExtension(fileName) == "." + Variables.DiagramExtension)
            {
                Value++;
                // For example, Value 3 and Maximum 12 give 3/12*100 = 25. More steps than Maximum
                // push the result past 100.
                WindowProgress?.Invoke(this, (int)((double)Value / Maximum * 100.0));
            }
        }

        public void StepProgress()
        {
            Value++;
            WindowProgress?.Invoke(this, (int)((double)Value / Maximum * 100.0));

            App.DoEvents(10);
        }

        public void StepProgressIndeterminate()
        {
            // No count is kept here, so 0 is sent, and events are pumped so queued UI work can
            // run.
            WindowProgress?.Invoke(this, 0);
            App.DoEvents(10);
        }

        public void StopProgress()
        {
            WindowClose?.Invoke(this, EventArgs.Empty);
        }
    }
}
