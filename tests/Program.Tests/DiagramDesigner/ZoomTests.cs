using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Media;
using Avalonia.VisualTree;
using DiagramDesigner.Infrastructure;
using Xunit;
using static Program.Tests.DiagramDesigner.DiagramEditingTests;

namespace Program.Tests.DiagramDesigner;

/// <summary>Zoom from the ribbon: the diagram's scale and the status bar's percentage follow.</summary>
[Collection("Designer")]
public class ZoomTests
{
    [AvaloniaFact]
    public void Zoom_in_and_out_scale_the_diagram_and_show_the_percentage()
    {
        var old = Settings.Instance.DiagramZoom;
        try
        {
            Settings.Instance.DiagramZoom = 100;
            var diagram = Designer.NewDiagram();
            Assert.Equal(1d, diagram.DiagramZoom);

            Ui.Click(Ribbon("butZoomAdd"));
            // in steps of 5, the band above 100 skipped: 100 + 5 is 111
            Assert.Equal(1.11, diagram.DiagramZoom, 3);
            Assert.Equal("111%", Designer.Model.DiagramZoomText);
            // the canvas is drawn at that scale
            var scale = (ScaleTransform)diagram.DesignerCanvas.GetVisualAncestors().OfType<LayoutTransformControl>().First().LayoutTransform!;
            Assert.Equal(1.11, scale.ScaleX, 3);

            Ui.Click(Ribbon("butZoomSubtract"));
            Ui.Click(Ribbon("butZoomSubtract"));
            Assert.True(diagram.DiagramZoom < 1.11);
            Assert.Equal($"{Settings.Instance.DiagramZoom}%", Designer.Model.DiagramZoomText);
        }
        finally
        {
            Settings.Instance.DiagramZoom = old;
        }
    }
}
