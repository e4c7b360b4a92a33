/*
 * Dialog for editing a semicolon-separated value as one entry per line. SetValue turns the stored
 * string into lines in Value, the window binds to itself, and GetValue rejoins the edited lines
 * with semicolons. For example, "a;;b" becomes "a" and "b" on separate lines, then returns as
 * "a;b". ThisResult becomes OK only through the OK button, so the caller checks it after the
 * window closes.
 */
using System;
using System.Collections.Generic;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Platform;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using MainHelpers;

namespace PatternGenerator
{
    public partial class WindowAnchorValue : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Keeps its default unless OK is clicked; Cancel and the window's close button leave it
        /// unset.
        /// </summary>
        public DialogResult ThisResult;

        public event PropertyChangedEventHandler? PropertyChanged;
        public event PropertyChangedEventHandler? ContextChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Raises both PropertyChanged and ContextChanged with the same name, so binding listeners
        /// and context listeners both hear the change.
        /// </summary>
        protected virtual void OnContextChanged([CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            ContextChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Uses the type's default comparer, so null arguments are compared without throwing.
        /// </summary>
        private bool Equals<T>(T obj1, T obj2)
        {
            return EqualityComparer<T>.Default.Equals(obj1, obj2);
        }
        private string _value = "";
        public string Value
        {
            get { return _value; }
            set
            {
                _value = value;
                OnPropertyChanged("Value");
            }
        }



        public WindowAnchorValue()
        {
            InitializeComponent();
            // Returns early in the designer, which skips the self-binding and the Loaded hook.
            if (Avalonia.Controls.Design.IsDesignMode)
            {
                return;
            }
            // The window is its own data context so that XAML bindings to Value resolve against
            // this instance.
            this.DataContext = this;
            this.Loaded += WindowLanguages_Loaded;
        }

        /// <summary>
        /// ローディング
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WindowLanguages_Loaded(object? sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// キャンセル
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void but_cancel_Click(object? sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Okボタンが押された
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void but_ok_Click(object? sender, RoutedEventArgs e)
        {
            ThisResult = DialogResult.OK;
            this.Close();
        }

        internal void SetValue(string value)
        {
            try
            {
                // Empty pieces are dropped, e.g. "x;;y;" gives two lines; a null input throws
                // inside the try and Value stays unchanged.
                string[] values = value.Split(";", StringSplitOptions.RemoveEmptyEntries);
                Value = String.Join(Environment.NewLine, values);
            }
            catch
            {
            }
        }

        internal string GetValue()
        {
            try
            {
                // Each newline character counts as a separator, so "\r\n" or a bare "\n" both
                // split, and blank lines are removed.
                string[] values = Value.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                return String.Join(";", values);
            }
            catch
            {
                // Reached if Value is null, so the caller gets an empty string instead of an
                // exception.
                return "";
            }
        }
    }
}
