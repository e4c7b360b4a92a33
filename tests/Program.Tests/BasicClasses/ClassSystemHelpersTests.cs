using BasicClasses;
using Xunit;

namespace Program.Tests.BasicClassesTests;

public class ClassSystemHelpersTests
{
    [Fact]
    public void ToDoubleReadsCommaOrDotAndGivesZeroForBadText()
    {
        Assert.Equal(1.5, ClassSystemHelpers.ToDouble("1,5"));
        Assert.Equal(1.5, ClassSystemHelpers.ToDouble("1.5"));
        Assert.Equal(0, ClassSystemHelpers.ToDouble("abc"));
        Assert.Equal(0, ClassSystemHelpers.ToDouble(null));
    }
}
