namespace MVVM_Framework
{
    /// <summary>
    /// Base of the view models: property change notification through <see cref="BindableBase"/>.
    /// </summary>
    public abstract class ViewModelBase : BindableBase
    {
    }
}
