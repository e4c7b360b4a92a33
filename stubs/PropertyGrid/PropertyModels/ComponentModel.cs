// Stands in for PropertyModels.ComponentModel of the property grid package (not served here):
// the base object, command and attribute that the callers use.
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace PropertyModels.ComponentModel
{
    /// <summary>
    /// Object that tells its listeners (the property grid among them) which property changed.
    /// </summary>
    public class ReactiveObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A null or empty name means that every property may have changed.
        /// </summary>
        public void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Commands made from a delegate.
    /// </summary>
    public static class ReactiveCommand
    {
        public static ICommand Create(Action execute)
        {
            return new DelegateCommand(execute);
        }

        private sealed class DelegateCommand : ICommand
        {
            private readonly Action execute;

            public DelegateCommand(Action execute)
            {
                this.execute = execute;
            }

            public event EventHandler CanExecuteChanged { add { } remove { } }

            public bool CanExecute(object parameter) => true;

            public void Execute(object parameter) => execute();
        }
    }

    /// <summary>
    /// Hint text that a cell editor shows while the value is empty.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    public class WatermarkAttribute : Attribute
    {
        public string Watermask { get; }

        public WatermarkAttribute(string watermask)
        {
            Watermask = watermask;
        }
    }
}
