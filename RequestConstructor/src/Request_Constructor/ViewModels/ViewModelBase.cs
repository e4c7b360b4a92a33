/*
 * Base view model; ObservableObject supplies property change notification.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Request_Constructor.ViewModels;

public abstract class ViewModelBase : ObservableObject
{
}
