using MainHelpers;
using Xunit;

namespace Program.Tests.MainHelpersTests;

public class ClassWildcardTests
{
    [Fact]
    public void WildcardMatchesTheWholeTextWithStarAndQuestionMark()
    {
        Assert.True(ClassWildcard.IsMatch("Invoice 2024.pdf", "Invoice *.pdf", true));
        Assert.True(ClassWildcard.IsMatch("abc", "a?c", true));
        Assert.True(ClassWildcard.IsMatch("ABC", "a*", true));
        Assert.False(ClassWildcard.IsMatch("ABC", "a*", false));
        Assert.False(ClassWildcard.IsMatch("xabc", "abc", true));
        Assert.False(ClassWildcard.IsMatch("ac", "a?c", true));
        // Regex characters in the pattern are plain characters.
        Assert.True(ClassWildcard.IsMatch("a.b(1)", "a.b(?)", true));
        Assert.False(ClassWildcard.IsMatch("axb(1)", "a.b(?)", true));
        Assert.False(ClassWildcard.IsMatch(null, "*", true));
    }

    [Fact]
    public void RegexFindsAMatchAndABadPatternMatchesNothing()
    {
        Assert.True(ClassWildcard.IsMatchRegex("order 1234", @"\d{4}"));
        Assert.False(ClassWildcard.IsMatchRegex("order", @"\d"));
        Assert.False(ClassWildcard.IsMatchRegex("order", "("));
    }
}
