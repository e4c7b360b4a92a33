using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using Avalonia.Controls;
using Helpers;
using Newtonsoft.Json;

namespace MainHelpers
{
    /// <summary>
    /// The licence of this machine. It fails closed: nothing is registered until the licence
    /// server says so. The server is the robot setting "LicenseServer" (by default this machine,
    /// http://127.0.0.1:5790, where stubs/LicenseServer stands in and refuses every key). An
    /// affirmative answer of the real server is signed in the product's protocol, which this code
    /// does not hold, so no answer can register here: every answer ends in an error status. The
    /// permission flags come from the orchestrator's heartbeat and are all off until then.
    /// </summary>
    public static class ClassRegister
    {
        public enum RegisterStatusEnum
        {
            SUCCESS_REGISTER,
            ERROR_NONE,
            ERROR_ACCESS,
            ERROR_FORMAT,
            ERROR_NOT_FOUND,
            ERROR_OTHER,
            ERROR_REQUEST,
            ERROR_REVOKED,
        }

        public const string DefaultLicenseServer = "http://127.0.0.1:5790";

        /// <summary>ERROR_NONE: no key was given, or nothing was asked yet.</summary>
        public static RegisterStatusEnum RegisterStatus { get; private set; } = RegisterStatusEnum.ERROR_NONE;

        /// <summary>Set by the orchestrator's heartbeat: the licence of this robot is switched off.</summary>
        public static bool IsDisabled { get; set; }

        public static bool IsRegistered => RegisterStatus == RegisterStatusEnum.SUCCESS_REGISTER && !IsDisabled;
        public static bool IsNotRegistered => !IsRegistered;

        /// <summary>The end of the licence; the year 2000 means there is none to show.</summary>
        public static DateTime Expiring { get; private set; } = new DateTime(2000, 1, 1);

        public static bool AllowAttendedJobs { get; set; }
        public static bool DesignerAllowed { get; set; }
        public static bool LocalRobotsAllowed { get; set; }
        public static bool CreateAttendedJob { get; set; }
        public static bool DenyCodeExecution { get; set; }
        public static bool ForceLog { get; set; }
        public static int ForceLogLevel { get; set; }

        /// <summary>The offline response codes written for the keys, beside the robot settings.</summary>
        public static string FileActivation => Path.Combine(Paths.PathSettingRobot, "activation.json");

        /// <summary>
        /// Describes this computer (ClassGlobal.ComputerInfo), as it goes to the licence server and
        /// the orchestrator.
        /// </summary>
        public static void GetComputerInfo()
        {
            string mac = "";
            try
            {
                mac = NetworkInterface.GetAllNetworkInterfaces()
                    .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    .Select(n => n.GetPhysicalAddress().ToString())
                    .FirstOrDefault(a => a.Length > 0) ?? "";
            }
            catch { }
            ClassGlobal.ComputerInfo = $"{Environment.MachineName};{Environment.UserName};{RuntimeInformation.OSDescription};{Environment.ProcessorCount};{mac}";
        }

        /// <summary>
        /// Asks the licence server about ClassGlobal.SerialKey (with the response code written for
        /// it, if any) and sets RegisterStatus from its answer.
        /// </summary>
        public static void Verify()
        {
            Ask("verify", ClassGlobal.SerialKey, ReadResponseCode(ClassGlobal.SerialKey));
        }

        /// <summary>
        /// Takes <paramref name="key"/> as this machine's key (kept in the robot settings) and asks
        /// the licence server to activate it.
        /// </summary>
        public static void Activate(string key)
        {
            key = (key ?? "").Trim();
            ClassGlobal.SerialKey = key;
            SaveKey(key);
            Ask("activate", key, "");
        }

        /// <summary>
        /// Activation without a connection: shows the request code for <paramref name="key"/> in the
        /// program's offline activation window (WindowOfflineActivate), takes the response code
        /// typed there and verifies it.
        /// </summary>
        public static async Task OfflineActivate(Window owner, string key)
        {
            key = (key ?? "").Trim();
            string request = GetRequestCode(key);
            if (request.Length == 0)
                return;
            Type type = owner?.GetType().Assembly.GetTypes().FirstOrDefault(t => t.Name == "WindowOfflineActivate" && typeof(Window).IsAssignableFrom(t));
            if (type == null)
                return;
            var window = (Window)Activator.CreateInstance(type);
            type.GetField("RequestCode")?.SetValue(window, request);
            await window.ShowDialog(owner);
            string response = (type.GetField("ResponseCode")?.GetValue(window) as string ?? "").Trim();
            if (response.Length == 0)
                return;
            ClassGlobal.SerialKey = key;
            SaveKey(key);
            WriteResponseCode(key, response);
            Verify();
        }

        /// <summary>
        /// The code a user takes to the licence server for an offline activation: the key and this
        /// computer, base64; "" (and ERROR_FORMAT) for a malformed key.
        /// </summary>
        public static string GetRequestCode(string key)
        {
            if (!IsKeyFormat(key))
            {
                RegisterStatus = RegisterStatusEnum.ERROR_FORMAT;
                return "";
            }
            if (string.IsNullOrEmpty(ClassGlobal.ComputerInfo))
                GetComputerInfo();
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(key + "\n" + ClassGlobal.ComputerInfo));
        }

        /// <summary>Keeps the response code the licence server gave for <paramref name="key"/>.</summary>
        public static void WriteResponseCode(string key, string responseCode)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FileActivation));
                File.WriteAllText(FileActivation, JsonConvert.SerializeObject(new Activation { Key = key, ResponseCode = responseCode }));
            }
            catch { }
        }

        /// <summary>
        /// The orchestrator hands on a response code for the key whose first 16 characters are
        /// <paramref name="licenseString"/>; it is kept when that is this machine's key.
        /// </summary>
        public static void WriteOfflineActivate(string licenseString, string responseCode)
        {
            string key = ClassGlobal.SerialKey ?? "";
            if (key.Length >= 16 && key.Substring(0, 16) == licenseString)
                WriteResponseCode(key, responseCode);
        }

        /// <summary>
        /// Gives the licence of this machine back: the server is told (if it can be reached), the
        /// response code is dropped and the machine is not registered.
        /// </summary>
        public static void RemoveActivation()
        {
            string key = ClassGlobal.SerialKey;
            if (IsKeyFormat(key))
            {
                try
                {
                    using var http = new Rest.HttpRequest { Timeout = 10000 };
                    http.AddParam("SerialKey", key);
                    http.AddParam("CInfo", ClassGlobal.ComputerInfo);
                    http.Post(LicenseServer() + "/deactivate");
                }
                catch { }
            }
            try { File.Delete(FileActivation); } catch { }
            RegisterStatus = RegisterStatusEnum.ERROR_NONE;
            Expiring = new DateTime(2000, 1, 1);
        }

        /// <summary>Letters, digits and dashes, at least 16 of them (the orchestrator gets the first 16).</summary>
        private static bool IsKeyFormat(string key)
        {
            return !string.IsNullOrEmpty(key) && key.Length >= 16 && key.All(c => char.IsAsciiLetterOrDigit(c) || c == '-');
        }

        private static void Ask(string what, string key, string responseCode)
        {
            Expiring = new DateTime(2000, 1, 1);
            if (string.IsNullOrEmpty(key))
            {
                RegisterStatus = RegisterStatusEnum.ERROR_NONE;
                return;
            }
            if (!IsKeyFormat(key))
            {
                RegisterStatus = RegisterStatusEnum.ERROR_FORMAT;
                return;
            }
            if (string.IsNullOrEmpty(ClassGlobal.ComputerInfo))
                GetComputerInfo();
            try
            {
                using var http = new Rest.HttpRequest { Timeout = 10000 };
                http.AddParam("SerialKey", key);
                http.AddParam("CInfo", ClassGlobal.ComputerInfo);
                http.AddParam("ResponseCode", responseCode ?? "");
                var result = http.Post(LicenseServer() + "/" + what);
                if (result.IsError)
                {
                    RegisterStatus = RegisterStatusEnum.ERROR_REQUEST;
                    return;
                }
                string answer = result.ToString().Trim();
                // Only a refusal can be taken from the answer; anything else (a success included,
                // as it can't be checked here) is ERROR_OTHER.
                RegisterStatus = Enum.TryParse(answer, out RegisterStatusEnum status) && status != RegisterStatusEnum.SUCCESS_REGISTER
                    ? status
                    : RegisterStatusEnum.ERROR_OTHER;
            }
            catch
            {
                RegisterStatus = RegisterStatusEnum.ERROR_REQUEST;
            }
        }

        private static string LicenseServer()
        {
            try
            {
                var setting = new ClassSetting();
                setting.LoadRobotSetting();
                string server = setting.GetString("LicenseServer");
                return string.IsNullOrEmpty(server) ? DefaultLicenseServer : server.TrimEnd('/');
            }
            catch
            {
                return DefaultLicenseServer;
            }
        }

        private static void SaveKey(string key)
        {
            try
            {
                var setting = ClassSetting.Current;
                if (setting == null)
                {
                    setting = new ClassSetting();
                    setting.LoadRobotSetting();
                }
                setting.SetString64("SerialKey", key);
                setting.SaveRobotSetting();
            }
            catch { }
        }

        private static string ReadResponseCode(string key)
        {
            try
            {
                var a = JsonConvert.DeserializeObject<Activation>(File.ReadAllText(FileActivation));
                return a != null && a.Key == key ? a.ResponseCode ?? "" : "";
            }
            catch
            {
                return "";
            }
        }

        private class Activation
        {
            public string Key { get; set; }
            public string ResponseCode { get; set; }
        }
    }
}
