/*
 * Builds in code the tree row for a references node: a two-column grid holding a fixed icon and a
 * label bound one-way to the row's DisplayName. Right-clicking the row opens a one-entry menu
 * whose click goes to AddReferenceCommand_Click.
 */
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
      private const MaterialIconKind FolderDeleteIconKind = (MaterialIconKind)2371;
      private const MaterialIconKind FileShowIconKind = (MaterialIconKind)2727;
      private const MaterialIconKind AddReferenceIconKind = (MaterialIconKind)3960;

      #region Templates

      /// <summary>
      /// Builds the tree entry of the references node with its context menu
      /// </summary>
      private Control BuildReferencesItemTemplate ( )
      {
        // A transparent brush, unlike a null background, makes the whole row hit-testable, so a
        // right-click anywhere on it opens the menu. The first column fits the 20-pixel image and
        // the text takes the remaining width.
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
        // Binding to the resource observable, rather than reading it once, lets the text colour
        // follow later changes to BlackBrush.
        nameText.Bind ( TextBlock.ForegroundProperty, nameText.GetResourceObservable ( "BlackBrush" ) );
        // DisplayName is resolved against the row's DataContext, and OneWay never writes edits
        // back to it.
        nameText.Bind ( TextBlock.TextProperty, new Binding ( "DisplayName" ) { Mode = BindingMode.OneWay } );
        grid.Children.Add ( nameText );

        return grid;
      }
      #endregion
  }
}
