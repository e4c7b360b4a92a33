using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.VisualBasic;

namespace InvokeCode
{
    /// <summary>
    /// A VB code block as the Designer's editor stores it, built as ClassCSharpObject builds a
    /// C# one: InvokeCode.ClassCode.Run takes "In" variables ByVal and "Out" ones ByRef.
    /// </summary>
    public class ClassVBObject
    {
        [JsonPropertyName("code")] public string Code { get; set; } = "";
        [JsonPropertyName("variables")] public List<VBVariable> Variables { get; set; } = new List<VBVariable>();
        [JsonPropertyName("dlls")] public List<string> Dlls { get; set; } = new List<string>();
        [JsonPropertyName("namespaces")] public List<string> Namespaces { get; set; } = new List<string>();

        [JsonIgnore] public string PathProject { get; set; } = "";

        public class VBVariable
        {
            [JsonPropertyName("psname")] public string PSName { get; set; } = "";
            [JsonPropertyName("vbname")] public string VBName { get; set; } = "";
            [JsonPropertyName("type")] public string Type { get; set; } = "String";
            [JsonPropertyName("dir")] public string Direction { get; set; } = "In";
        }

        /// <summary>The block's configuration (HTML-encoded JSON) and the folder of its project.</summary>
        public static ClassVBObject LoadJsonConf(string json, string pathProject)
        {
            var obj = JsonSerializer.Deserialize<ClassVBObject>(WebUtility.HtmlDecode(json ?? "")) ?? new ClassVBObject();
            obj.PathProject = pathProject ?? "";
            return obj;
        }

        /// <summary>The lines the block's code stands inside.</summary>
        private (string header, string footer) Frame()
        {
            var sb = new StringBuilder();
            foreach (var ns in Namespaces ?? new List<string>()) sb.AppendLine($"Imports {ns}");
            var args = (Variables ?? new List<VBVariable>()).Select(v => (v.Direction == "Out" ? "ByRef " : "ByVal ") + $"{v.VBName} As {v.Type}");
            sb.AppendLine("Namespace InvokeCode");
            sb.AppendLine("Public Module ClassCode");
            sb.AppendLine($"Public Sub Run({string.Join(", ", args)})");
            return (sb.ToString(), Environment.NewLine + "End Sub" + Environment.NewLine + "End Module" + Environment.NewLine + "End Namespace");
        }

        /// <summary>
        /// Builds the block into <paramref name="fileName"/>; gives the compiler's errors, one a
        /// line ("(line,column): error BCxxxxx: text", lines counted in the code), or "" when it built.
        /// </summary>
        public string CompileCodeLocal(string fileName)
        {
            var (header, footer) = Frame();
            var tree = VisualBasicSyntaxTree.ParseText(header + Code + footer);
            var compilation = VisualBasicCompilation.Create(Path.GetFileNameWithoutExtension(fileName), [tree],
                ClassReferences.Get(Dlls, PathProject), new VisualBasicCompilationOptions(OutputKind.DynamicallyLinkedLibrary));
            using (var stream = File.Create(fileName))
                return ClassReferences.Errors(compilation.Emit(stream), header);
        }
    }
}
