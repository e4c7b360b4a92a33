/*
 * Links the view to its ImageViewModel once, handing the model this view and calling its load
 * hook.
 */
using Avalonia.Controls;
using Avalonia.Platform.Storage;
using DiagramDesigner.ViewModels;
using Avalonia.Media.Imaging;
using Avalonia.Media;
using Languages.Properties;
using Avalonia.Interactivity;

namespace DiagramDesigner.Views;

public partial class ImageView : UserControl
{
    /// <summary>
    /// Set only after OnLoaded returns, so repeated Loaded events skip setup.
    /// </summary>
    bool IsInternalLoaded = false;
    ViewModels.ImageViewModel ViewModel;

    public ImageView()
    {
        this.InitializeComponent();
        if (Avalonia.Controls.Design.IsDesignMode)
            return;
        Loaded += ImageView_Loaded;
    }

    void ImageView_Loaded(object sender, RoutedEventArgs e)
    {
        try
        {
            if (IsInternalLoaded)
                return;
            // A non-ImageViewModel DataContext throws below; the catch leaves the flag false, so a
            // later Loaded retries.
            ViewModel = this.DataContext as ViewModels.ImageViewModel;
            ViewModel.ThisView = this;
            ViewModel.OnLoaded();
            IsInternalLoaded = true;
        }
        catch
        {

        }
    }
}
