using System;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using Material.Icons;
using Material.Icons.Avalonia;

namespace DiagramDesigner.Views
{
  public partial class SolutionView : UserControl
  {
      /// <summary>
      /// Icon kinds are given as raw enum values, so the enum names in Material.Icons must keep
      /// these numbers for the menu icons to stay the same.
      /// </summary>
      private const MaterialIconKind FolderDeleteIconKind = (MaterialIconKind)2371;
      private const MaterialIconKind FileShowIconKind = (MaterialIconKind)2727;
      private const MaterialIconKind PropertiesIconKind = (MaterialIconKind)3979;
      private const MaterialIconKind FolderIconKind = (MaterialIconKind)4300;
      private const MaterialIconKind AddReferenceIconKind = (MaterialIconKind)3960;

      #region
      /// <summary>
      /// Project solution view
      /// </summary>
      public SolutionView ( )

      {
        InitializeComponent ( );
      }
      #endregion

      #region Templates
      /// <summary>
      /// Builds the tree entry of a folder with its context menu
      /// </summary>
      private Control BuildFolderItemTemplate ( )
      {
        // The transparent background makes the whole row hit-testable, so a right-click on the
        // empty space beside the name still opens the context menu.
        var grid = new Grid
        {
          Background = Brushes.Transparent,
          ColumnDefinitions = new ColumnDefinitions ( "Auto,*" )
        };

        var contextMenu = new ContextMenu ( );

        var deleteItem = new MenuItem
        {
          Header = Languages.Properties.Resources.ProjectContextFolderDelete
        };
        // The menu lives in a popup outside the item's visual tree, so the command is found on the
        // enclosing SolutionView's DataContext rather than on the item's own data.
        deleteItem.Bind ( MenuItem.CommandProperty, new Binding ( "DataContext.ItemDeleteCommand" )
        {
          RelativeSource = new RelativeSource ( RelativeSourceMode.FindAncestor ) { AncestorType = typeof ( SolutionView ) }
        } );
        // An empty binding passes the item's own DataContext, so the delete command receives the
        // folder entry that was right-clicked.
        deleteItem.Bind ( MenuItem.CommandParameterProperty, new Binding ( ) );
        deleteItem.Icon = new MaterialIcon { Kind = FolderDeleteIconKind, Width = 16, Margin = new Thickness ( 4, 4, 4, 4 ) };
        contextMenu.Items.Add ( deleteItem );

        contextMenu.Items.Add ( new Separator ( ) );

        var fileShowItem = new MenuItem
        {
          Header = Languages.Properties.Resources.ProjectContextFileShow
        };
        fileShowItem.Click += FileShowCommand_Click;
        fileShowItem.Icon = new MaterialIcon { Kind = FileShowIconKind, Width = 16, Margin = new Thickness ( 4, 4, 4, 4 ) };
        contextMenu.Items.Add ( fileShowItem );

        contextMenu.Items.Add ( new Separator ( ) );

        var propertiesItem = new MenuItem
        {
          Header = Languages.Properties.Resources.Properties
        };
        propertiesItem.Click += UrlLinkShowPropertyCommand_Click;
        propertiesItem.Icon = new MaterialIcon { Kind = PropertiesIconKind, Width = 16, Margin = new Thickness ( 4, 4, 4, 4 ) };
        contextMenu.Items.Add ( propertiesItem );

        grid.ContextMenu = contextMenu;

        var icon = new MaterialIcon
        {
          Width = 20,
          Height = 20,
          VerticalAlignment = VerticalAlignment.Center,
          Foreground = Brushes.Orange,
          Kind = FolderIconKind
        };
        Grid.SetColumn ( icon, 0 );
        grid.Children.Add ( icon );

        var nameText = new TextBlock
        {
          Margin = new Thickness ( 7, 0, 7, 0 ),
          VerticalAlignment = VerticalAlignment.Center
        };
        Grid.SetColumn ( nameText, 1 );
        // The foreground follows the "BlackBrush" resource through an observable, so the text
        // colour updates when the resource changes, such as on a theme switch.
        nameText.Bind ( TextBlock.ForegroundProperty, nameText.GetResourceObservable ( "BlackBrush" ) );
        // The tooltip shows the full ThisPath while the row shows only DisplayName.
        nameText.Bind ( ToolTip.TipProperty, new Binding ( "ThisPath" ) { Mode = BindingMode.OneWay } );
        nameText.FontWeight = FontWeight.Thin;
        nameText.Bind ( TextBlock.TextProperty, new Binding ( "DisplayName" ) { Mode = BindingMode.OneWay } );
        grid.Children.Add ( nameText );

        return grid;
      }

      /// <summary>
      /// Builds the tree entry of the references node with its context menu
      /// </summary>
      private Control BuildReferencesItemTemplate ( )
      {
        // The layout matches the folder entry: a fixed icon column followed by a name column that
        // takes the remaining width.
        var grid = new Grid
        {
          Background = Brushes.Transparent,
          ColumnDefinitions = new ColumnDefinitions ( "Auto,*" )
        };

        var contextMenu = new ContextMenu ( );

        var addReferenceItem = new MenuItem
        {
          Header = Languages.Properties.Resources.AddReference
        };
        addReferenceItem.Click += AddReferenceCommand_Click;
        addReferenceItem.Icon = new MaterialIcon { Kind = AddReferenceIconKind, Width = 16, Margin = new Thickness ( 4, 4, 4, 4 ) };
        contextMenu.Items.Add ( addReferenceItem );

        grid.ContextMenu = contextMenu;

        var image = new Image
        {
          Source = new Bitmap ( AssetLoader.Open ( new Uri ( "avares://diagram-designer/Resources/Images/References.png" ) ) ),
          Height = 20,
          Width = 20,
          VerticalAlignment = VerticalAlignment.Center,
          HorizontalAlignment = HorizontalAlignment.Center
        };
        Grid.SetColumn ( image, 0 );
        grid.Children.Add ( image );

        var nameText = new TextBlock
        {
          Margin = new Thickness ( 7, 0, 7, 0 ),
          VerticalAlignment = VerticalAlignment.Center
        };
        Grid.SetColumn ( nameText, 1 );
        nameText.Bind ( TextBlock.ForegroundProperty, nameText.GetResourceObservable ( "BlackBrush" ) );
        nameText.Bind ( TextBlock.TextProperty, new Binding ( "DisplayName" ) { Mode = BindingMode.OneWay } );
        grid.Children.Add ( nameText );

        return grid;
      }
      #endregion
  }
}
