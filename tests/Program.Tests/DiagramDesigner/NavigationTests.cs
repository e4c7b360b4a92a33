using Avalonia.Headless.XUnit;
using Xunit;
using static Program.Tests.DiagramDesigner.DiagramEditingTests;

namespace Program.Tests.DiagramDesigner;

/// <summary>The ribbon's back and forward arrows step through the diagrams the user visited.</summary>
[Collection("Designer")]
public class NavigationTests
{
    [AvaloniaFact]
    public void Back_and_forward_return_to_the_diagrams_visited()
    {
        var first = Designer.NewDiagram();
        Designer.Model.NewDiagram();
        Designer.Run();
        var second = Designer.Diagram;
        Assert.NotSame(first, second);

        Ui.Click(Ribbon("butMoveBack"));
        Assert.Same(first, Designer.Diagram);
        Assert.True(Ribbon("butMoveForward").IsEffectivelyEnabled);

        Ui.Click(Ribbon("butMoveForward"));
        Assert.Same(second, Designer.Diagram);
    }
}
