/*
 * Base class for objects that notify bindings of property changes. A derived property setter
 * passes its backing field to SetProperty, which stores the value and raises PropertyChanged with
 * the caller's name only when the value differs.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace MVVM_Framework
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual bool SetProperty<T>(ref T item, T value, [CallerMemberName] string? propertyName = null)
        {
            // Uses the type's default equality, so an unchanged value raises no event and returns
            // false, letting callers skip dependent updates.
            if (EqualityComparer<T>.Default.Equals(item, value))
            {
                return false;
            }
            item = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
