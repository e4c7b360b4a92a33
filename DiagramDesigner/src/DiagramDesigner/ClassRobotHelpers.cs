/*
 * Produces two cached strings. One is a machine identifier: the uppercase hex MD5 of CPU details,
 * the MAC address of one chosen Ethernet adapter and a random per-user registry value. The other
 * is a serial key read from the robot settings INI file and Base64-decoded. Each property computes
 * its value on first read and keeps it in the matching field; a failed attempt leaves the field as
 * it was, so a later read tries again.
 */
using MainHelpers;
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using DiagramDesigner.Infrastructure;
using IniParser;

using Microsoft.Win32;
namespace DiagramDesigner
{
    public class ClassRobotHelpers
    {
        public string ComputerInfo => GetComputerInfo();
        public string SerialKey => GetSerialKey();

        public string _computerInfo;
        public string _serialKey;

        private string GetComputerInfo()
        {
            if (_computerInfo.IsNotEmpty())
            {
                return _computerInfo;
            }

            try
            {
                // The three parts are joined before hashing, so a change in any of them gives a
                // different identifier. CPU and network failures fall back to fixed text inside
                // their helpers, while a registry failure reaches the catch here and leaves
                // _computerInfo unset.
                string CPUKey = GetCPUIDKEY();
                string MACKey = GetMACKEY();
                string REGKey = GetREGKEY();
                _computerInfo = ToMD5(CPUKey + MACKey + REGKey);
            }
            catch
            {
                // ignored
            }

            return _computerInfo;
        }

        private static string GetCPUIDKEY()
        {
            string res = "";
            try
            {
                var cpuInfo = new CpuInfo();
                cpuInfo.GetValues();
                res = cpuInfo.ToString();
            }
            catch
            {
                return "LorroTix Processor";
            }

            return res;
        }

        private string GetMACKEY()
        {
            StringBuilder res = new();
            try
            {
                // UsedInterface stores the MD5 of an adapter name. When it is empty, the first
                // Ethernet adapter that is up is chosen and saved; after that only the adapter
                // whose name matches is used, and the result is empty when none matches.
                string ui = Settings.Instance.UsedInterface;
                foreach (var item in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (item.NetworkInterfaceType is not NetworkInterfaceType.Ethernet ||
                        item.OperationalStatus is not OperationalStatus.Up)
                    {
                        continue;
                    }

                    if (string.IsNullOrEmpty(ui))
                    {
                        ui = ToMD5(item.Name);
                        Settings.Instance.UsedInterface = ui;
                        Settings.Instance.Save();
                    }

                    if (ToMD5(item.Name) != ui)
                    {
                        continue;
                    }

                    res.Append(item.GetPhysicalAddress().ToString());
                    break;
                }
            }
            catch
            {
                return "LorroTix MAC";
            }

            return res.ToString();
        }

        /// <summary>
        /// Opens or creates the key under the current user. When the value is missing or empty, it
        /// stores the Base64 of a new GUID and reads it back, so later runs for that user return
        /// the same value.
        /// </summary>
        private string GetREGKEY()
        {
            using var hkcu = Registry.CurrentUser;
            using var key = hkcu.CreateSubKey(@"SOFTWARE\LorroTix");
            var od = key.GetValue("{E787D2EA-949B-4A05-A3C5-3A03CC071B93}", "").ToString();
            if (od.Length == 0)
            {
                key.SetValue("{E787D2EA-949B-4A05-A3C5-3A03CC071B93}", ClassSystem.ToBase64(Guid.NewGuid().ToString()));
                od = key.GetValue("{E787D2EA-949B-4A05-A3C5-3A03CC071B93}", "").ToString();
            }

            return od;
        }

        private string GetSerialKey()
        {
            if (_serialKey.IsNotEmpty())
            {
                return _serialKey;
            }

            try
            {
                var parser = new FileIniDataParser();
                var data = parser.ReadFile(Paths.FileRobotSetting);
                // Any failure, such as a missing file, section or key, is swallowed and leaves
                // _serialKey as it was.
                _serialKey = ClassSystem.FromBase64(data["Main"]["SerialKey"]);
            }
            catch
            {
                // ignored
            }

            return _serialKey;
        }

        private static string ToMD5(string original)
        {
            using var md5 = MD5.Create();
            // Encoding.Default decides which bytes are hashed, so for non-ASCII text the result
            // depends on the runtime's default encoding.
            var originalBytes = Encoding.Default.GetBytes(original);
            // The result is 32 characters: each of the 16 hash bytes as two hex digits, with
            // BitConverter's dashes removed.
            return BitConverter.ToString(md5.ComputeHash(originalBytes)).Replace("-", "").ToUpper();
        }

        private static string ToMD5(byte[] originalBytes)
        {
            using var md5 = MD5.Create();
            return BitConverter.ToString(md5.ComputeHash(originalBytes)).Replace("-", "").ToUpper();
        }
    }
}
