using System.IO;
using System.Net;
using System.Net.Sockets;
using Helpers;
using MainHelpers;
using Xunit;

namespace Program.Tests.MainHelpersTests;

[Collection("MainHelpers.Paths")]
public class ClassRegisterTests
{
    private const string Key = "ABCD-1234-EFGH-5678";

    private static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    private static void PointAt(string server)
    {
        var setting = new ClassSetting();
        setting.LoadRobotSetting();
        setting.SetString("LicenseServer", server);
        setting.SaveRobotSetting();
        ClassSetting.Current = null;
    }

    [Fact]
    public void WithoutAServerNothingIsRegistered()
    {
        using var root = new DataRoot();
        PointAt($"http://127.0.0.1:{FreePort()}");
        ClassGlobal.SerialKey = Key;
        ClassRegister.Verify();
        Assert.Equal(ClassRegister.RegisterStatusEnum.ERROR_REQUEST, ClassRegister.RegisterStatus);
        Assert.True(ClassRegister.IsNotRegistered);
        Assert.Equal(2000, ClassRegister.Expiring.Year);

        ClassGlobal.SerialKey = "";
        ClassRegister.Verify();
        Assert.Equal(ClassRegister.RegisterStatusEnum.ERROR_NONE, ClassRegister.RegisterStatus);
    }

    [Fact]
    public void TheStandInServerRefusesAKeyAndAMalformedKeyIsNotSent()
    {
        using var root = new DataRoot();
        string url = $"http://127.0.0.1:{FreePort()}/";
        using var server = new LicenseServer.LicenseServer(url);
        PointAt(url);

        // The program's own settings, loaded at its start, keep the key typed in.
        var program = new ClassSetting();
        program.LoadRobotSetting();
        ClassRegister.Activate(Key);
        Assert.Equal(ClassRegister.RegisterStatusEnum.ERROR_NOT_FOUND, ClassRegister.RegisterStatus);
        Assert.False(ClassRegister.IsRegistered);
        Assert.Equal(Key, ClassGlobal.SerialKey);
        program.SaveRobotSetting();
        var next = new ClassSetting();
        next.LoadRobotSetting();
        Assert.Equal(Key, next.GetString64("SerialKey", ""));

        // An offline response code does not register either: the server is asked about it.
        ClassRegister.WriteResponseCode(Key, "RESPONSE");
        ClassRegister.Verify();
        Assert.True(ClassRegister.IsNotRegistered);

        ClassRegister.Activate("short key!");
        Assert.Equal(ClassRegister.RegisterStatusEnum.ERROR_FORMAT, ClassRegister.RegisterStatus);
        Assert.Equal("", ClassRegister.GetRequestCode("short key!"));
    }

    [Fact]
    public void AnAnswerClaimingSuccessDoesNotRegister()
    {
        using var root = new DataRoot();
        using var server = new EchoServer();
        server.Handler = c =>
        {
            byte[] data = System.Text.Encoding.UTF8.GetBytes("SUCCESS_REGISTER");
            c.Response.OutputStream.Write(data, 0, data.Length);
            c.Response.Close();
            return true;
        };
        PointAt(server.Url);
        ClassGlobal.SerialKey = Key;
        ClassRegister.Verify();
        Assert.Equal(ClassRegister.RegisterStatusEnum.ERROR_OTHER, ClassRegister.RegisterStatus);
        Assert.True(ClassRegister.IsNotRegistered);
    }
}
