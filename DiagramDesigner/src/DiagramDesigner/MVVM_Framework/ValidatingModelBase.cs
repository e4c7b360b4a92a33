using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace MVVM_Framework
{
    /// <summary>
    /// A bindable model that checks its properties by rules registered per property name; the
    /// messages of the failed rules are its errors (INotifyDataErrorInfo), shown by bound editors.
    /// </summary>
    public abstract class ValidatingModelBase : BindableBase, INotifyDataErrorInfo
    {
        private readonly Dictionary<string, List<(Func<bool> Rule, string Message)>> rules = new();
        private readonly Dictionary<string, List<string>> errors = new();

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public bool HasErrors => errors.Any(e => e.Value.Count > 0);

        /// <summary>
        /// Registers a rule for a property: the rule returns true when the value is valid.
        /// </summary>
        public void AddValidationRule(string propertyName, Func<bool> rule, string message)
        {
            if (!rules.TryGetValue(propertyName, out var list))
                rules[propertyName] = list = new List<(Func<bool>, string)>();
            list.Add((rule, message));
        }

        /// <summary>
        /// Runs the property's rules and records the messages of those that fail; true when all
        /// pass.
        /// </summary>
        protected bool Validate(string propertyName)
        {
            var failed = new List<string>();
            if (rules.TryGetValue(propertyName, out var list))
            {
                foreach (var (rule, message) in list)
                {
                    bool ok;
                    try { ok = rule(); } catch { ok = false; }
                    if (!ok) failed.Add(message);
                }
            }
            errors[propertyName] = failed;
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
            if (failed.Count > 0)
                OnError(propertyName);
            return failed.Count == 0;
        }

        /// <summary>
        /// Called when a property fails its rules, e.g. to put the old value back.
        /// </summary>
        protected virtual void OnError(string propertyName)
        {
        }

        public IEnumerable GetErrors(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
                return errors.Values.SelectMany(e => e).ToList();
            return errors.TryGetValue(propertyName, out var list) ? list : Enumerable.Empty<string>();
        }
    }

    /// <summary>
    /// Holds one value as a bindable item, so a list of plain values can be edited in place.
    /// </summary>
    public class Wrapper<T> : BindableBase
    {
        private T _value;

        public Wrapper(T value)
        {
            _value = value;
        }

        public T Value
        {
            get => _value;
            set => SetProperty(ref _value, value);
        }

        public override string ToString() => $"{Value}";
    }
}
