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
        Assert.Equal(1234.56m, ClassSystem.ToDecimal("1 234,56"));
        Assert.Equal(0m, ClassSystem.ToDecimal("n/a"));
        Assert.Equal(2.5m, ClassSystem.ToDecimal(2.5));
    }

    [Fact]
    public void TextIsCleanedForComparingAndParsing()
    {
        Assert.Equal("ИНН7701", ClassSystem.GetString("ИНН: 7701."));
        Assert.Equal("a b c", ClassSystem.Normalize(" a\u00A0 b\n\tc "));
        Assert.Equal("Order_1(copy)!", ClassSystem.TrimAll(" Order_1 (copy)!\t"));
        Assert.Equal("6f9619ff-8b86-d011-b42d-00cf4fc964ff", ClassSystem.ToGUID("{6F9619FF-8B86-D011-B42D-00CF4FC964FF}"));
        var hsv = ClassSystem.ToTwoColorHSV("10,20,30;40.5,50,60");
        Assert.Equal(40.5f, hsv[1].HSV_H);
        Assert.Equal(30f, hsv[0].HSV_V);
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

    [Fact]
    public void WaitCloseProgram_EndsTheRunningProgram()
    {
        // A program of its own name, so that no other process is touched.
        var dir = Directory.CreateTempSubdirectory("waitclose").FullName;
        var name = "wcp" + Guid.NewGuid().ToString("N").Substring(0, 8);
        var file = Path.Combine(dir, name);
        File.Copy("/bin/sleep", file);
        File.SetUnixFileMode(file, UnixFileMode.UserRead | UnixFileMode.UserExecute);
        using var program = System.Diagnostics.Process.Start(file, "60");
        try
        {
            Assert.True(Task.Run(() => ClassSystem.WaitCloseProgram(file)).Wait(10000));
            Assert.True(program.WaitForExit(5000));
        }
        finally
        {
            try { program.Kill(); } catch { }
            Directory.Delete(dir, true);
        }
    }
}
