using System;
using System.IO;
using System.Net;
using System.Net.Http;
using Newtonsoft.Json;

namespace ProgramProxy
{
    /// <summary>
    /// The proxy settings of the programs, per channel: Main (every HTTP request of the program),
    /// Mail and Telegram (each either Default, i.e. as Main, or its own). They are kept in
    /// proxy.json beside the robot settings; Initialize loads them and applies Main to the HTTP
    /// clients of this process (HttpClient.DefaultProxy).
    /// </summary>
    public static class Setting
    {
        public static ProxySettings Proxy { get; private set; } = new ProxySettings();

        public static string FileSetting => Path.Combine(MainHelpers.Paths.PathSettingRobot, "proxy.json");

        /// <summary>
        /// Loads the settings (defaults when there is no file or it can't be read) and applies them.
        /// </summary>
        public static void Initialize()
        {
            try
            {
                Proxy = File.Exists(FileSetting)
                    ? JsonConvert.DeserializeObject<ProxySettings>(File.ReadAllText(FileSetting)) ?? new ProxySettings()
                    : new ProxySettings();
            }
            catch
            {
                Proxy = new ProxySettings();
            }
            Apply(Proxy.Main);
        }

        /// <summary>
        /// Saves the settings and applies them.
        /// </summary>
        public static void SaveSetting()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FileSetting));
            File.WriteAllText(FileSetting, JsonConvert.SerializeObject(Proxy, Formatting.Indented));
            Apply(Proxy.Main);
        }

        /// <summary>
        /// Sends this process's HTTP requests through <paramref name="address"/> ("host:port" or
        /// "http://host:port", "socks5://host:port") until it ends, without saving; an empty value
        /// goes back to the saved settings.
        /// </summary>
        public static void SetTemporaryProxy(string address)
        {
            if (string.IsNullOrWhiteSpace(address))
            {
                Apply(Proxy.Main);
                return;
            }
            string uri = address.Contains("://") ? address.Trim() : "http://" + address.Trim();
            HttpClient.DefaultProxy = new WebProxy(new Uri(uri));
        }

        /// <summary>The proxy that <paramref name="channel"/> gives, or null when it goes direct.</summary>
        public static IWebProxy GetProxy(ProxyChannel channel)
        {
            if (channel.Default && !ReferenceEquals(channel, Proxy.Main))
                channel = Proxy.Main;
            if (channel.ManualProxy && !string.IsNullOrEmpty(channel.Address))
            {
                string scheme = channel.Type == 1 ? "socks4" : channel.Type == 2 ? "socks5" : "http";
                var proxy = new WebProxy(new Uri($"{scheme}://{channel.Address}:{channel.Port}"));
                if (channel.Authentication)
                    proxy.Credentials = new NetworkCredential(channel.Username, channel.Password);
                return proxy;
            }
            if (channel.NoProxy)
                return null;
            return SystemDefault;
        }

        private static readonly IWebProxy SystemDefault = HttpClient.DefaultProxy;

        private static void Apply(ProxyChannel channel)
        {
            try
            {
                HttpClient.DefaultProxy = GetProxy(channel) ?? new WebProxy();
            }
            catch
            {
            }
        }
    }

    public class ProxySettings
    {
        public ProxyChannel Main { get; set; } = new ProxyChannel { Default = false, SystemProxy = true };
        public ProxyChannel Mail { get; set; } = new ProxyChannel();
        public ProxyChannel Telegram { get; set; } = new ProxyChannel();
    }

    /// <summary>
    /// One channel: Default (as Main), NoProxy, SystemProxy or ManualProxy (Address, Port, Type:
    /// 0 HTTP, 1 SOCKS4, 2 SOCKS5; Username and Password when Authentication is set).
    /// </summary>
    public class ProxyChannel
    {
        public bool Default { get; set; } = true;
        public bool NoProxy { get; set; }
        public bool SystemProxy { get; set; }
        public bool ManualProxy { get; set; }
        public bool Authentication { get; set; }
        public string Address { get; set; } = "";
        public int Port { get; set; }
        public int Type { get; set; }
        public string Username { get; set; } = "";
        public string Password { get; set; } = "";
    }
}
