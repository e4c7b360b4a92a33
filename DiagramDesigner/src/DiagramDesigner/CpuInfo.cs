using System;
using System.IO;

namespace DiagramDesigner
{
    /// <summary>
    /// The processor's description (vendor, model), read from the system.
    /// </summary>
    public class CpuInfo
    {
        private string description = "";

        public void GetValues()
        {
            if (File.Exists("/proc/cpuinfo"))
            {
                foreach (var line in File.ReadLines("/proc/cpuinfo"))
                {
                    if (line.StartsWith("model name") || line.StartsWith("vendor_id") || line.StartsWith("Hardware"))
                        description += line.Substring(line.IndexOf(':') + 1).Trim() + " ";
                    if (line.Trim().Length == 0 && description.Length > 0) break;
                }
            }
            description = (description.Trim().Length > 0 ? description.Trim() : System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString())
                + " x" + Environment.ProcessorCount;
        }

        public override string ToString() => description;
    }
}
