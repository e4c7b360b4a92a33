using System;
using System.Drawing;
using Helpers;
using Xunit;

namespace Program.Tests.MainHelpersTests;

public class ClassSystemTests
{
    [Fact]
    public void Base64RoundTripsAndLeavesPlainTextAsItIs()
    {
        string encoded = ClassSystem.ToBase64("Сервер https://127.0.0.1:5000");
        Assert.Equal("Сервер https://127.0.0.1:5000", ClassSystem.FromBase64(encoded));
        // Settings may hold a value that was never encoded: it comes back unchanged.
        Assert.Equal("not base64!", ClassSystem.FromBase64("not base64!"));
    }

    [Fact]
    public void NumbersAreReadWithoutCultureAndBadTextGivesTheFallback()
    {
        Assert.Equal(12, ClassSystem.ToInt32("12"));
        Assert.Equal(26, ClassSystem.ToInt32("0x1A"));
        Assert.Equal(1, ClassSystem.ToInt32("True"));
        Assert.Equal(-1, ClassSystem.ToInt32("12abc"));
        Assert.Equal(1.5, ClassSystem.ToDouble("1,5"));
        Assert.Equal(0, ClassSystem.ToDouble("x"));
    }

    [Fact]
    public void DatesAndColoursRoundTrip()
    {
        var date = new DateTime(2024, 1, 2, 3, 4, 5);
        Assert.Equal(date, ClassSystem.UnixTimeStampToDateTime(ClassSystem.ToUnixTime(date)));
        Assert.Equal(0, ClassSystem.ToUnixTime(DateTimeOffset.FromUnixTimeSeconds(0).LocalDateTime));
        Assert.Equal("2024-01-02 03:04:05", ClassSystem.ToString(date));

        var color = ClassSystem.ToColor("#80FF0010", Color.Black);
        Assert.Equal(Color.FromArgb(128, 255, 0, 16), color);
        Assert.Equal("#80FF0010", ClassSystem.ToString(color));
        Assert.Equal(Color.Black, ClassSystem.ToColor("nonsense", Color.Black));
    }
}
