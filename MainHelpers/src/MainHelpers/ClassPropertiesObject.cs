using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Helpers;
using Newtonsoft.Json;

namespace MainHelpers
{
    /// <summary>
    /// The properties of a robot as the Designer writes them into the robot file (a zip holding the
    /// project, *.sherpa, as JSON: Properties with InParams, OutParams, Settings), and the values of
    /// its arguments, handed to the agent in a file (-robotarguments FILE): {"In": {name: value},
    /// "Out": {name: value}}; the robot writes its out-arguments back into it.
    /// </summary>
    public static class ClassPropertiesObject
    {
        /// <summary>The project part of a *.sherpa file (the rest of it is the Designer's).</summary>
        public class ProjectObject
        {
            public string Version { get; set; } = "";
            public string ProductVersion { get; set; } = "";
            public PropertiesObject Properties { get; set; } = new PropertiesObject();
        }

        public class PropertiesObject
        {
            public string RobotName { get; set; } = "";
            public string RobotVersion { get; set; } = "";
            public string Description { get; set; } = "";
            public List<ParamObject> InParams { get; set; } = new List<ParamObject>();
            public List<ParamObject> OutParams { get; set; } = new List<ParamObject>();
            public List<SettingObject> Settings { get; set; } = new List<SettingObject>();
            public bool AllowedRunWithoutConfirm { get; set; }

            /// <summary>Pause after each block, in milliseconds (0: none).</summary>
            public int TotalBlockExecutionDelay { get; set; }

            [JsonIgnore] public bool IsInParamsEmpty => InParams == null || InParams.Count == 0;
            [JsonIgnore] public bool IsOutParamsEmpty => OutParams == null || OutParams.Count == 0;

            /// <summary>
            /// The setting names and types as "Name|||Type~~~" pairs in Base64, as the Designer
            /// encodes them; "" when there are none.
            /// </summary>
            public string GetSettingsKeys()
            {
                if (Settings == null)
                    return "";
                try
                {
                    return ClassSystem.ToBase64(string.Concat(Settings.Select(s => $"{s.Name}|||{s.Type}~~~")));
                }
                catch
                {
                    return "";
                }
            }
        }

        public class ParamObject
        {
            public string Name { get; set; } = "";
            public string Type { get; set; } = "";
            public string Description { get; set; } = "";

            /// <summary>The value given for this run (not part of the project).</summary>
            [JsonIgnore] public object Value { get; set; }

            private bool Is(params string[] types) => types.Any(t => string.Equals(Type, t, StringComparison.OrdinalIgnoreCase));
            [JsonIgnore] public bool IsText => Is("Text", "String");
            [JsonIgnore] public bool IsNumber => Is("Number", "Int", "Integer", "Double");
            [JsonIgnore] public bool IsLogical => Is("Logical", "Boolean", "Bool");
            [JsonIgnore] public bool IsMoney => Is("Money", "Decimal");
            [JsonIgnore] public bool IsDateTime => Is("DateTime", "Date");
            [JsonIgnore] public bool IsList => Is("List");
            [JsonIgnore] public bool IsHashtable => Is("Hashtable");
            [JsonIgnore] public bool IsDataTable => Is("DataTable");
            [JsonIgnore] public bool IsSecureString => Is("Credentials", "SecureString");
        }

        public class SettingObject
        {
            public string Name { get; set; } = "";
            public string Type { get; set; } = "";
            public string Description { get; set; } = "";
        }

        /// <summary>
        /// The properties of the robot file <paramref name="fileName"/>, or null with the reason in
        /// <paramref name="messageError"/>.
        /// </summary>
        public static PropertiesObject GetProperties(string fileName, out string messageError)
        {
            messageError = "";
            try
            {
                using var zip = ZipFile.OpenRead(fileName);
                var entry = zip.Entries.FirstOrDefault(e => e.FullName.EndsWith(".sherpa", StringComparison.OrdinalIgnoreCase));
                if (entry == null)
                {
                    messageError = "The robot file holds no project (*.sherpa)";
                    return null;
                }
                using var reader = new StreamReader(entry.Open(), System.Text.Encoding.UTF8);
                var project = JsonConvert.DeserializeObject<ProjectObject>(reader.ReadToEnd());
                return project?.Properties ?? new PropertiesObject();
            }
            catch (Exception ex)
            {
                messageError = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Writes the values of the in-arguments into a new file of the work data and gives its
        /// path; "" when there is nothing to hand on.
        /// </summary>
        public static string SaveArguments(PropertiesObject properties)
        {
            if (properties == null || properties.IsInParamsEmpty)
                return "";
            var data = new Arguments();
            foreach (var p in properties.InParams)
                data.In[p.Name] = p.Value == null ? "" : Convert.ToString(p.Value, System.Globalization.CultureInfo.InvariantCulture);
            string file = Paths.GetTempFile(".json");
            File.WriteAllText(file, JsonConvert.SerializeObject(data, Formatting.Indented));
            return file;
        }

        /// <summary>
        /// Reads the out-arguments the robot wrote into <paramref name="fileArguments"/> into the
        /// Values of the out-parameters.
        /// </summary>
        public static void LoadArguments(PropertiesObject properties, string fileArguments)
        {
            if (properties == null || properties.IsOutParamsEmpty || string.IsNullOrEmpty(fileArguments) || !File.Exists(fileArguments))
                return;
            var data = JsonConvert.DeserializeObject<Arguments>(File.ReadAllText(fileArguments)) ?? new Arguments();
            foreach (var p in properties.OutParams)
            {
                if (data.Out.TryGetValue(p.Name, out string value))
                    p.Value = value;
            }
        }

        private class Arguments
        {
            public Dictionary<string, string> In { get; set; } = new();
            public Dictionary<string, string> Out { get; set; } = new();
        }
    }
}
