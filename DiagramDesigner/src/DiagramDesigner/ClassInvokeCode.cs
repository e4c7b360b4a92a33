/*
 * Opens a modal code-editor window for one of four script languages and round-trips its settings
 * as HTML-encoded JSON text. Each ShowEditor method decodes the incoming string into that
 * language's settings object. It hands the window that object, the variable list and the project
 * path, waits for the dialog on the main window to close, then re-serializes the object the window
 * edited in place. Each settings class pairs Deserialize with Serialize: Deserialize HTML-decodes,
 * parses with Json.NET, falls back to an empty object when parsing fails, and runs Initialize so
 * its lists are not null. Each variable class describes one binding between a diagram-side name
 * and a script-side name, with a type and a direction.
 */
using System.Collections.Generic;
using System.Linq;
using Avalonia.Controls;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System.Web;

namespace DiagramDesigner
{
    public class ClassInvokeCode
    {
        /// <summary>
        /// The window edits window.Data directly, so the string returned after the dialog closes
        /// carries whatever changes it made; the three methods below follow the same pattern with
        /// their own window and settings class.
        /// </summary>
        public static async Task<string> ShowEditorCSharp(string jsonConf, string listVars, string pathProject)
        {
            WindowEditorCSharp window = new WindowEditorCSharp();
            window.Data = JsonCSharp.Deserialize(jsonConf);
            window.ListVars = listVars;
            window.PathProject = pathProject;
            if (window.Data == null)
            {
                return jsonConf;
            }
            // Awaiting the dialog holds off serialization until the window is closed; serializing
            // before that would return the settings as they were loaded.
            await window.ShowDialog(App.ThisMainWindow);
            return window.Data.Serialize();
        }

        public static async Task<string> ShowEditorPython(string jsonConf, string listVars, string pathProject)
        {
            WindowEditorPython window = new WindowEditorPython();
            window.Data = JsonPython.Deserialize(jsonConf);
            window.ListVars = listVars;
            window.PathProject = pathProject;
            if (window.Data == null)
            {
                return jsonConf;
            }
            await window.ShowDialog(App.ThisMainWindow);
            return window.Data.Serialize();
        }

        public static async Task<string> ShowEditorJavaScript(string jsonConf, string listVars, string pathProject)
        {
            WindowEditorJavaScript window = new WindowEditorJavaScript();
            window.Data = JsonJavaScript.Deserialize(jsonConf);
            window.ListVars = listVars;
            window.PathProject = pathProject;
            if (window.Data == null)
            {
                return jsonConf;
            }
            await window.ShowDialog(App.ThisMainWindow);
            return window.Data.Serialize();
        }

        public static async Task<string> ShowEditorVB(string jsonConf, string listVars, string pathProject)
        {
            WindowEditorVB window = new WindowEditorVB();
            window.Data = JsonVB.Deserialize(jsonConf);
            window.ListVars = listVars;
            window.PathProject = pathProject;
            if (window.Data == null)
            {
                return jsonConf;
            }
            await window.ShowDialog(App.ThisMainWindow);
            return window.Data.Serialize();
        }

        // *** JsonCSharp
        public class JsonCSharp
        {
            [JsonProperty("code")]
            public string Code { get; set; } = "";

            [JsonProperty("variables")]
            public List<CSVariable> Variables { get; set; }

            [JsonProperty("dlls")]
            public List<string> Dlls { get; set; }

            [JsonProperty("namespaces")]
            public List<string> Namespaces { get; set; }

            /// <summary>
            /// Makes a freshly parsed object usable: members left null by missing or null JSON
            /// fields become empty values, and the standard System namespaces are appended at the
            /// end if absent, so they come back on every load even if removed earlier.
            /// </summary>
            internal void Initialize()
            {
                if (Code == null) { Code = ""; }
                if (Variables == null) { Variables = new List<CSVariable>(); }
                if (Dlls == null) { Dlls = new List<string>(); }
                if (Namespaces == null) { Namespaces = new List<string>(); }
                // Contains is case-sensitive, so "system" does not count as "System" and both
                // would end up in the list.
                if (Namespaces.Contains("System") == false) { Namespaces.Add("System"); }
                if (Namespaces.Contains("System.Collections") == false) { Namespaces.Add("System.Collections"); }
                if (Namespaces.Contains("System.Collections.Generic") == false) { Namespaces.Add("System.Collections.Generic"); }
                if (Namespaces.Contains("System.Data") == false) { Namespaces.Add("System.Data"); }
                if (Namespaces.Contains("System.Diagnostics") == false) { Namespaces.Add("System.Diagnostics"); }
                if (Namespaces.Contains("System.Drawing") == false) { Namespaces.Add("System.Drawing"); }
                if (Namespaces.Contains("System.IO") == false) { Namespaces.Add("System.IO"); }
                if (Namespaces.Contains("System.Linq") == false) { Namespaces.Add("System.Linq"); }
                if (Namespaces.Contains("System.Security") == false) { Namespaces.Add("System.Security"); }
                if (Namespaces.Contains("System.Text") == false) { Namespaces.Add("System.Text"); }
            }

            /// <summary>
            /// Produces JSON escaped as HTML, e.g. {"code":"a&lt;b"} becomes
            /// {&amp;quot;code&amp;quot;:&amp;quot;a&amp;lt;b&amp;quot;}; Deserialize expects this
            /// form and decodes it first. Variable values are left out by their JsonIgnore
            /// attribute.
            /// </summary>
            internal string Serialize()
            {
                return HttpUtility.HtmlEncode(JsonConvert.SerializeObject(this));
            }

            /// <summary>
            /// Returns a non-null object in every case: invalid JSON is swallowed by the empty
            /// catch and leaves the blank object created first, and a JSON literal null is replaced
            /// by a new object; either way Initialize then fills in the defaults.
            /// </summary>
            internal static JsonCSharp Deserialize(string value)
            {
                JsonCSharp obj = new JsonCSharp();
                try
                {
                    value = HttpUtility.HtmlDecode(value);
                    obj = JsonConvert.DeserializeObject<JsonCSharp>(value);
                    if (obj == null) { obj = new JsonCSharp(); }
                }
                catch
                {
                }
                obj.Initialize();
                return obj;
            }

            /// <summary>
            /// One DLL per line, the format SetDlls reads back.
            /// </summary>
            internal string GetDlls()
            {
                return string.Join(System.Environment.NewLine, Dlls);
            }

            /// <summary>
            /// Splitting on each character of Environment.NewLine with empty entries removed turns
            /// "a\r\nb" into ["a","b"] and drops blank lines, while lines of only spaces stay as
            /// entries. If text is null the list has already been cleared when Split throws, so it
            /// stays empty.
            /// </summary>
            internal void SetDlls(string text)
            {
                try
                {
                    Dlls.Clear();
                    Dlls.AddRange(text.Split(System.Environment.NewLine.ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries));
                }
                catch
                {
                }
            }

            internal string GetNamespaces()
            {
                return string.Join(System.Environment.NewLine, Namespaces);
            }

            /// <summary>
            /// Parses lines the same way as SetDlls, then passes the list through DistinctLow and
            /// sorts it in place. Defaults from Initialize are not re-added here, so they can be
            /// removed until the next Deserialize.
            /// </summary>
            internal void SetNamespaces(string text)
            {
                try
                {
                    Namespaces.Clear();
                    Namespaces.AddRange(text.Split(System.Environment.NewLine.ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries));
                    Namespaces.DistinctLow();
                    Namespaces.Sort();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Maps one diagram-side variable (PSName) to its name inside the C# code, with a type name
        /// and a direction; new instances default to type "string" and direction "In".
        /// </summary>
        public class CSVariable
        {
            [JsonProperty("psname")]
            public string PSName { get; set; } = "";

            [JsonProperty("csname")]
            public string CSName { get; set; } = "";

            [JsonProperty("type")]
            public string Type { get; set; } = "string";

            [JsonProperty("dir")]
            public string Direction { get; set; } = "In";

            /// <summary>
            /// Holds a runtime value only; JsonIgnore keeps it out of the stored configuration, and
            /// Copy does not carry it over.
            /// </summary>
            [JsonIgnore]
            public object Value { get; set; }

            internal CSVariable Copy()
            {
                return new CSVariable()
                {
                    PSName = this.PSName,
                    CSName = this.CSName,
                    Direction = this.Direction,
                    Type = this.Type
                };
            }
        }

        // *** JsonVB
        public class JsonVB
        {
            [JsonProperty("code")]
            public string Code { get; set; } = "";

            [JsonProperty("variables")]
            public List<VBVariable> Variables { get; set; }

            [JsonProperty("dlls")]
            public List<string> Dlls { get; set; }

            [JsonProperty("namespaces")]
            public List<string> Namespaces { get; set; }

            /// <summary>
            /// Same as JsonCSharp.Initialize, with Microsoft.VisualBasic added after the System
            /// defaults.
            /// </summary>
            internal void Initialize()
            {
                if (Code == null) { Code = ""; }
                if (Variables == null) { Variables = new List<VBVariable>(); }
                if (Dlls == null) { Dlls = new List<string>(); }
                if (Namespaces == null) { Namespaces = new List<string>(); }
                if (Namespaces.Contains("System") == false) { Namespaces.Add("System"); }
                if (Namespaces.Contains("System.Collections") == false) { Namespaces.Add("System.Collections"); }
                if (Namespaces.Contains("System.Collections.Generic") == false) { Namespaces.Add("System.Collections.Generic"); }
                if (Namespaces.Contains("System.Data") == false) { Namespaces.Add("System.Data"); }
                if (Namespaces.Contains("System.Diagnostics") == false) { Namespaces.Add("System.Diagnostics"); }
                if (Namespaces.Contains("System.Drawing") == false) { Namespaces.Add("System.Drawing"); }
                if (Namespaces.Contains("System.IO") == false) { Namespaces.Add("System.IO"); }
                if (Namespaces.Contains("System.Linq") == false) { Namespaces.Add("System.Linq"); }
                if (Namespaces.Contains("System.Security") == false) { Namespaces.Add("System.Security"); }
                if (Namespaces.Contains("System.Text") == false) { Namespaces.Add("System.Text"); }
                if (Namespaces.Contains("Microsoft.VisualBasic") == false) { Namespaces.Add("Microsoft.VisualBasic"); }
            }

            internal string Serialize()
            {
                return HttpUtility.HtmlEncode(JsonConvert.SerializeObject(this));
            }

            internal static JsonVB Deserialize(string value)
            {
                JsonVB obj = new JsonVB();
                try
                {
                    value = HttpUtility.HtmlDecode(value);
                    obj = JsonConvert.DeserializeObject<JsonVB>(value);
                    if (obj == null) { obj = new JsonVB(); }
                }
                catch
                {
                }
                obj.Initialize();
                return obj;
            }

            internal string GetDlls()
            {
                return string.Join(System.Environment.NewLine, Dlls);
            }

            internal void SetDlls(string text)
            {
                try
                {
                    Dlls.Clear();
                    Dlls.AddRange(text.Split(System.Environment.NewLine.ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries));
                }
                catch
                {
                }
            }

            internal string GetNamespaces()
            {
                return string.Join(System.Environment.NewLine, Namespaces);
            }

            internal void SetNamespaces(string text)
            {
                try
                {
                    Namespaces.Clear();
                    Namespaces.AddRange(text.Split(System.Environment.NewLine.ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries));
                    Namespaces.DistinctLow();
                    Namespaces.Sort();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// VB counterpart of CSVariable; only the JSON key for the script-side name differs
        /// ("vbname").
        /// </summary>
        public class VBVariable
        {
            [JsonProperty("psname")]
            public string PSName { get; set; } = "";

            [JsonProperty("vbname")]
            public string VBName { get; set; } = "";

            [JsonProperty("type")]
            public string Type { get; set; } = "string";

            [JsonProperty("dir")]
            public string Direction { get; set; } = "In";

            [JsonIgnore]
            public object Value { get; set; }

            internal VBVariable Copy()
            {
                return new VBVariable()
                {
                    PSName = this.PSName,
                    VBName = this.VBName,
                    Direction = this.Direction,
                    Type = this.Type
                };
            }
        }

        // ** JsonJavaScript

        public class JsonJavaScript
        {
            [JsonProperty("code")]
            public string Code { get; set; } = "";

            /// <summary>
            /// Defaults to "Auto" when the JSON has no version; Initialize does not touch it, so an
            /// explicit null in the JSON stays null.
            /// </summary>
            [JsonProperty("version")]
            public string Version { get; set; } = "Auto";

            [JsonProperty("variables")]
            public List<JavaScriptVariable> Variables { get; set; }

            /// <summary>
            /// Only Code and Variables are normalized; this settings class has no DLL or namespace
            /// lists.
            /// </summary>
            internal void Initialize()
            {
                if (Code == null) { Code = ""; }
                if (Variables == null) { Variables = new List<JavaScriptVariable>(); }
            }

            internal string Serialize()
            {
                return HttpUtility.HtmlEncode(JsonConvert.SerializeObject(this));
            }

            internal static JsonJavaScript Deserialize(string value)
            {
                JsonJavaScript obj = new JsonJavaScript();
                try
                {
                    value = HttpUtility.HtmlDecode(value);
                    obj = JsonConvert.DeserializeObject<JsonJavaScript>(value);
                    if (obj == null) { obj = new JsonJavaScript(); }
                }
                catch
                {
                }
                obj.Initialize();
                return obj;
            }
        }

        /// <summary>
        /// Like CSVariable plus an IsGlobal flag; the script-side name is stored under the key
        /// "JavaScriptname" with that exact casing.
        /// </summary>
        public class JavaScriptVariable
        {
            [JsonProperty("psname")]
            public string PSName { get; set; } = "";

            [JsonProperty("JavaScriptname")]
            public string JavaScriptName { get; set; } = "";

            [JsonProperty("type")]
            public string Type { get; set; } = "string";

            [JsonProperty("dir")]
            public string Direction { get; set; } = "In";

            /// <summary>
            /// Stored as text, "False" by default, rather than as a bool.
            /// </summary>
            [JsonProperty("isglobal")]
            public string IsGlobal { get; set; } = "False";

            [JsonIgnore]
            public object Value { get; set; }

            internal JavaScriptVariable Copy()
            {
                return new JavaScriptVariable()
                {
                    PSName = this.PSName,
                    JavaScriptName = this.JavaScriptName,
                    Direction = this.Direction,
                    Type = this.Type,
                };
            }

            /// <summary>
            /// Translates the stored type name into the name used in generated code, e.g. "bool"
            /// gives "boolean" and "List&lt;string&gt;" gives "ArrayList&lt;String&gt;"; any
            /// unlisted name such as "int" is returned unchanged. Comparisons are exact and
            /// case-sensitive.
            /// </summary>
            internal string GetTypeJavaScript()
            {
                if (Type == "string") { return "String"; }
                else if (Type == "bool") { return "boolean"; }
                else if (Type == "decimal") { return "double"; }
                else if (Type == "Hashtable") { return "Hashtable<Object, Object>"; }
                else if (Type == "List<object>") { return "ArrayList<Object>"; }
                else if (Type == "List<string>") { return "ArrayList<String>"; }
                else if (Type == "object") { return "Object"; }
                return Type;
            }
        }

        // ** JsonPython

        public class JsonPython
        {
            [JsonProperty("code")]
            public string Code { get; set; } = "";

            [JsonProperty("version")]
            public string Version { get; set; } = "Auto";

            /// <summary>
            /// The path settings default to empty strings, and Initialize leaves them as parsed.
            /// </summary>
            [JsonProperty("pythonpath")]
            public string PythonPath { get; set; } = "";

            [JsonProperty("pythonsopath")]
            public string PythonSoPath { get; set; } = "";

            [JsonProperty("projectpath")]
            public string ProjectPath { get; set; } = "";
			
            [JsonProperty("variables")]
            public List<PythonVariable> Variables { get; set; }

            /// <summary>
            /// As with JavaScript, only Code and Variables get defaults; the version and path
            /// fields keep their parsed values.
            /// </summary>
            internal void Initialize()
            {
                if (Code == null) { Code = ""; }
                if (Variables == null) { Variables = new List<PythonVariable>(); }
            }

            internal string Serialize()
            {
                return HttpUtility.HtmlEncode(JsonConvert.SerializeObject(this));
            }

            internal static JsonPython Deserialize(string value)
            {
                JsonPython obj = new JsonPython();
                try
                {
                    value = HttpUtility.HtmlDecode(value);
                    obj = JsonConvert.DeserializeObject<JsonPython>(value);
                    if (obj == null) { obj = new JsonPython(); }
                }
                catch
                {
                }
                obj.Initialize();
                return obj;
            }
        }

        /// <summary>
        /// Python counterpart of CSVariable, with the script-side name stored under "pythonname".
        /// </summary>
        public class PythonVariable
        {
            [JsonProperty("psname")]
            public string PSName { get; set; } = "";

            [JsonProperty("pythonname")]
            public string PythonName { get; set; } = "";

            [JsonProperty("type")]
            public string Type { get; set; } = "string";

            [JsonProperty("dir")]
            public string Direction { get; set; } = "In";

            [JsonIgnore]
            public object Value { get; set; }

            internal PythonVariable Copy()
            {
                return new PythonVariable()
                {
                    PSName = this.PSName,
                    PythonName = this.PythonName,
                    Direction = this.Direction,
                    Type = this.Type
                };
            }
        }
    }
}
