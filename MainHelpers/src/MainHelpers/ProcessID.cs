using System;
using Newtonsoft.Json;

namespace MainHelpers
{
    /// <summary>
    /// What a block acts on: a process (PID) or a browser tab (TabInfo, a serialized
    /// <see cref="MainHelpers.TabInfo"/>). It travels as text: in robot files, in PSResult, and as
    /// a PowerShell variable of the robot's script.
    /// </summary>
    public class ProcessID
    {
        public int PID { get; set; }
        public string TabInfo { get; set; } = "";

        [JsonIgnore]
        public bool IsPID => PID > 0;

        [JsonIgnore]
        public bool IsInternet => !string.IsNullOrEmpty(TabInfo);

        [JsonIgnore]
        public bool IsFilled => IsPID || IsInternet;

        /// <summary>An empty one: the block acts on whatever it finds.</summary>
        public static ProcessID New()
        {
            return new ProcessID();
        }

        public static ProcessID CreatePID(int pid)
        {
            return new ProcessID { PID = pid };
        }

        public static ProcessID CreateTabInfo(string tabInfo)
        {
            return new ProcessID { TabInfo = tabInfo ?? "" };
        }

        public string Serialize()
        {
            return JsonConvert.SerializeObject(this);
        }

        /// <summary>
        /// The ProcessID that <paramref name="value"/> holds; an empty or unreadable value gives an
        /// empty one.
        /// </summary>
        public static ProcessID Deserialize(string value)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(value))
                    return JsonConvert.DeserializeObject<ProcessID>(value) ?? New();
            }
            catch
            {
            }
            return New();
        }

        public override string ToString()
        {
            return Serialize();
        }
    }

    /// <summary>
    /// A browser tab: the browser (Type "Chrome", "Opera", "Yandex", "Firefox"), its process, its
    /// window and the tab's id.
    /// </summary>
    public class TabInfo
    {
        public string Type { get; set; } = "";
        public long HWND { get; set; }
        public int PID { get; set; }
        public long TAB { get; set; }
        public string Name { get; set; } = "";

        [JsonIgnore] public bool IsChrome => Type == "Chrome";
        [JsonIgnore] public bool IsOpera => Type == "Opera";
        [JsonIgnore] public bool IsYandex => Type == "Yandex";
        [JsonIgnore] public bool IsFirefox => Type == "Firefox";

        public string Serialize()
        {
            return JsonConvert.SerializeObject(this);
        }

        /// <summary>The tab that <paramref name="value"/> holds, or null.</summary>
        public static TabInfo Deserialize(string value)
        {
            try
            {
                return string.IsNullOrWhiteSpace(value) ? null : JsonConvert.DeserializeObject<TabInfo>(value);
            }
            catch
            {
                return null;
            }
        }

        public override string ToString()
        {
            return Serialize();
        }
    }
}
