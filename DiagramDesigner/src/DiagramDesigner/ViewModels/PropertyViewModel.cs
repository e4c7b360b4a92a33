/*
 * Base for property editor view models: Title notifies bindings when it changes, Dispose does
 * nothing by default, and TrySerialize reports failure with a null value until a subclass
 * overrides it.
 */
using MVVM_Framework;
using System;

namespace DiagramDesigner.ViewModels
{
    internal class PropertyViewModel : ViewModelBase, IDisposable
    {
        private string _title;

        public virtual void Dispose()
        {
            
        }
        public virtual bool TrySerialize(out string value)
        {
            value = null;
            return false;
        }
        public string Title 
        {  
            get=>_title;
            set=>SetProperty(ref _title,value);
        }
    }
}
