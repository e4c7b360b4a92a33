using System;

namespace BelvaDor
{
    internal static class ServiceSetting
    {
        /// <summary>
        /// <paramref name="url"/> with the scheme, host and port the robot setting
        /// <paramref name="settingKey"/> gives (e.g. http://127.0.0.1:8089), when it gives one;
        /// the path stays.
        /// </summary>
        internal static string Url(string settingKey, string url)
        {
            string address = Program.cSetting.GetString(settingKey).Trim();
            return address.Length == 0 ? url : address.TrimEnd('/') + new Uri(url).PathAndQuery;
        }
    }
}
