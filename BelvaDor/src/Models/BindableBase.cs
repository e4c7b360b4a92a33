namespace BelvaDor.Models
{
    /// <summary>
    /// The views' bindable base (property change notification), the shared one of MainHelpers.
    /// </summary>
    public abstract class BindableBase : MVVM_Framework.BindableBase
    {
    }
}
