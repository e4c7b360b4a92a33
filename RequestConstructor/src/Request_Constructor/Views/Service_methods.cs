/*
 * Converts a parameter table (an ObservableCollection of MyData rows with Switch, Key and Value)
 * to compact JSON, to an editable "Key: Value" text, to a PowerShell-style "@{...}" hashtable
 * literal and to a string dictionary, and back. TextToMyData parses edited text back into the same
 * collection in place, checking every line before it clears the table. DistributeParametrs moves
 * entries whose values are paths to existing files out of a dictionary into a separate one. Most
 * converters return an empty result when given input of the wrong type.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security.Policy;
using System.Text;
using static Request_Constructor.Views.MainWindow;

namespace Request_Constructor.Views
{
    class Service_methods
    {
        public static string MyDataToJson(object src)
        {
            if (src is not ObservableCollection<MyData> data)
            {
                return "{}";
            }

            var jsonObject = new JObject();

            foreach (var item in data)
            {
                // Only enabled rows with a non-empty key are written. A repeated key overwrites
                // the earlier one, so the last row wins.
                if (item.Switch && !string.IsNullOrEmpty(item.Key))
                {
                    jsonObject[item.Key] = item.Value ?? "";
                }
            }
            return JsonConvert.SerializeObject(jsonObject, Formatting.None);
        }

        public static string MyDataToText(object src)
        {
            if (src is not ObservableCollection<MyData> data)
            {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder();
            foreach (var item in data)
            {
                // Rows whose key and value are both blank are skipped. Disabled rows are written
                // as "//Key:Value", which TextToMyData reads back as Switch = false. For example,
                // a disabled row "a"/"1" becomes "//a:1".
                if (!string.IsNullOrWhiteSpace(item.Key) ||
                    !string.IsNullOrWhiteSpace(item.Value))
                {
                    if (item.Switch)
                        sb.AppendLine($"{item.Key}: {item.Value}");
                    else
                        sb.AppendLine($"//{item.Key}:{item.Value}");
                }
            }
            // Trim drops the newline left by the last AppendLine.
            return sb.ToString().Trim();
        }

        public static string DictToSherpaHashTable(object src)
        {
            if (src is not Dictionary<string,string> data)
            {
                return "@{}";
            }
            List<string> prmString = new List<string>();
            foreach (var item in data)
            {
                // An entry is dropped if its key or its value is blank. For example, {a:1, b:2}
                // becomes @{"a" = "1";"b" = "2"}.
                if (!string.IsNullOrWhiteSpace(item.Key) && !string.IsNullOrWhiteSpace(item.Value))
                {
                    prmString.Add($"\"{item.Key}\" = \"{item.Value}\"");
                }
            }
            return ("@{" + string.Join(";", prmString) + "}").Trim();
        }

        private static string ValidateParam(string prm)
        {
            if (prm.Split(':').Length > 3)
            {
                return Properties.Resources.CThe_character1 + " `:` " + Properties.Resources.Cmust_be_singular1;
            }
            if (prm.Contains("///"))
            {
                return Properties.Resources.Com_should1 + " `//`";
            }
            return "";
        }

        private static string[] CorrectSplit(string splt)
        {
            var arrStr = splt.Split(':');
            if (arrStr.Length == 3)
            {

                arrStr[1] = string.Join(':', new string[] { arrStr[1], arrStr[2] });
                Array.Resize(ref arrStr, 2);
                return arrStr;
            }
            // A line with no colon becomes a key with an empty value.
            if (arrStr.Length == 1)
            {
                return new string[] {arrStr[0], string.Empty};
            }
            return arrStr;
        }

        public static string TextToMyData(object srcMdt, string destTxt)
        {
            if (srcMdt is not ObservableCollection<MyData> data)
            {
                return "";
            }
            destTxt = destTxt.Trim();
            // Splitting on all three newline styles lets text from any platform parse the same
            // way.
            var arrStr = destTxt.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);

            // Every line is validated before the table is emptied.
            foreach (var item in arrStr)
            {
                var checkLine = ValidateParam(item.Trim());
                if (!string.IsNullOrEmpty(checkLine))
                {
                    return checkLine;
                }
            }
            // The collection is cleared only after every line has passed validation, so an error
            // leaves the existing rows untouched.
            data.Clear();
            foreach (var item in arrStr)
            {
                var str = item.Trim();
                if (!string.IsNullOrWhiteSpace(str))
                {
                    var checkStr = ValidateParam(str);
                    if (!string.IsNullOrEmpty(checkStr))
                    {
                        return checkStr;
                    }
                    // A leading "//" marks a disabled row. Any other non-blank line becomes an
                    // enabled row.
                    if (!str.StartsWith("//"))
                    {
                        var arrPrm = CorrectSplit(str);
                        data.Add(new MyData() { Switch = true, Key = arrPrm[0].Trim(), Value = arrPrm.Length > 1 ? arrPrm[1].Trim() : "" });
                    }
                    else
                    {
                        // Only the leading "//" marker is stripped from the line.
                        var arrPrm = CorrectSplit(str.Substring(2));
                        data.Add(new MyData() { Switch = false, Key = arrPrm[0].Trim(), Value = arrPrm.Length > 1 ? arrPrm[1].Trim() : "" });
                    }
                }
            }
            // After a successful parse, the table always ends with one blank disabled row.
            data.Add(new MyData() { Switch = false, Key = "", Value = "" });
            // An empty string signals success. Otherwise the caller gets the validation message.
            return "";
        }

        public static Dictionary<string, string> MyDataToDictionary(object src)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            if (src is not ObservableCollection<MyData> data)
            {
                return parameters;
            }

            foreach (var item in data)
            {
                // Disabled rows are left out. Null keys and values become "", and a later
                // duplicate key overwrites an earlier one.
                if (item.Switch)
                {
                    string key = item.Key ?? "";
                    string value = item.Value ?? "";
                    parameters[key] = value;
                }
            }
            return parameters;
        }

        public static ObservableCollection<MyData> DictionaryToMyData(Dictionary<string, string> srs)
        {
            ObservableCollection<MyData> destination = new ObservableCollection<MyData>();
            if (srs is null)
            {
                return destination;
            }
            foreach (KeyValuePair<string, string> item in srs)
            {
                // Every row created from the dictionary is enabled.
                destination.Add(new MyData() { Switch = true, Key = item.Key, Value = item.Value });
            }
            return destination;
        }

        public static Dictionary<string, string> DistributeParametrs(Dictionary<string, string> parameters)
        {
            if (parameters == null)
            {
                return null;
            }
            var files = new Dictionary<string, string>();
            var keysToRemove = new List<string>();
            foreach (var param in parameters)
            {
                // Any value that names an existing file counts as a file parameter. A relative
                // path is resolved against the current directory.
                if (System.IO.File.Exists(param.Value))
                {
                    files.Add(param.Key, param.Value);
                    keysToRemove.Add(param.Key);
                }
            }
            // Keys are removed after the loop because changing a dictionary while enumerating it
            // throws.
            foreach(var key in keysToRemove) { 
                parameters.Remove(key);
            }

            // The caller's dictionary is changed in place. When no files are found, null is
            // returned instead of an empty dictionary.
            return files.Count > 0 ? files : null;
        }

        public static ObservableCollection<MyData> JsonToTable(string src)
        {
            return null;
        }
    }
}
