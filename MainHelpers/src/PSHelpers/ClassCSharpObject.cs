using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;

namespace InvokeCode
{
    /// <summary>
    /// A C# code block as the Designer's editor stores it (the HTML-encoded JSON of its
    /// Configuration: code, variables, dlls, namespaces), built into a library whose static
    /// InvokeCode.ClassCode.Run takes the block's variables: "In" ones by value, "Out" ones by ref.
    /// </summary>
    public class ClassCSharpObject
    {
        [JsonPropertyName("code")] public string Code { get; set; } = "";
        [JsonPropertyName("variables")] public List<CSVariable> Variables { get; set; } = new List<CSVariable>();
        [JsonPropertyName("dlls")] public List<string> Dlls { get; set; } = new List<string>();
        [JsonPropertyName("namespaces")] public List<string> Namespaces { get; set; } = new List<string>();

        [JsonIgnore] public string PathProject { get; set; } = "";

        public class CSVariable
        {
            [JsonPropertyName("psname")] public string PSName { get; set; } = "";
            [JsonPropertyName("csname")] public string CSName { get; set; } = "";
            [JsonPropertyName("type")] public string Type { get; set; } = "string";
            [JsonPropertyName("dir")] public string Direction { get; set; } = "In";
        }

        /// <summary>The block's configuration (HTML-encoded JSON) and the folder of its project.</summary>
        public static ClassCSharpObject LoadJsonConf(string json, string pathProject)
        {
            var obj = JsonSerializer.Deserialize<ClassCSharpObject>(WebUtility.HtmlDecode(json ?? "")) ?? new ClassCSharpObject();
            obj.PathProject = pathProject ?? "";
            return obj;
        }

        /// <summary>The lines the block's code stands inside.</summary>
        private (string header, string footer) Frame()
        {
            var sb = new StringBuilder();
            foreach (var ns in Namespaces ?? new List<string>()) sb.AppendLine($"using {ns};");
            var args = (Variables ?? new List<CSVariable>()).Select(v => (v.Direction == "Out" ? "ref " : "") + $"{v.Type} {v.CSName}");
            sb.AppendLine("namespace InvokeCode {");
            sb.AppendLine("public static class ClassCode {");
            sb.AppendLine($"public static void Run({string.Join(", ", args)}) {{");
            return (sb.ToString(), Environment.NewLine + "}}}");
        }

        /// <summary>
        /// Builds the block into <paramref name="fileName"/>; gives the compiler's errors, one a
        /// line ("(line,column): error CSxxxx: text", lines counted in the code), or "" when it built.
        /// </summary>
        public string CompileCodeLocal(string fileName)
        {
            var (header, footer) = Frame();
            var tree = CSharpSyntaxTree.ParseText(header + Code + footer);
            var compilation = CSharpCompilation.Create(Path.GetFileNameWithoutExtension(fileName), [tree],
                ClassReferences.Get(Dlls, PathProject), new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary));
            using (var stream = File.Create(fileName))
                return ClassReferences.Errors(compilation.Emit(stream), header);
        }
    }

    /// <summary>What a code block is built against, and how its errors read.</summary>
    internal static class ClassReferences
    {
        /// <summary>
        /// The running .NET's assemblies, and each of the block's dlls that stands (as given, in
        /// the project folder, beside this library or in the runtime's folder); one file a name.
        /// </summary>
        internal static List<MetadataReference> Get(List<string> dlls, string pathProject)
        {
            var files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var file in ((AppContext.GetData("TRUSTED_PLATFORM_ASSEMBLIES") as string) ?? "").Split(Path.PathSeparator, StringSplitOptions.RemoveEmptyEntries))
                files[Path.GetFileName(file)] = file;
            var folders = new[] { pathProject, Path.GetDirectoryName(typeof(ClassReferences).Assembly.Location), Path.GetDirectoryName(typeof(object).Assembly.Location) };
            foreach (var dll in dlls ?? new List<string>())
            {
                var found = Path.IsPathRooted(dll) ? dll : folders.Where(f => !string.IsNullOrEmpty(f)).Select(f => Path.Combine(f, dll)).FirstOrDefault(File.Exists);
                if (found != null && File.Exists(found)) files[Path.GetFileName(found)] = found;
            }
            var references = new List<MetadataReference>();
            foreach (var file in files.Values)
            {
                try { references.Add(MetadataReference.CreateFromFile(file)); }
                catch (Exception) { }  // a native file named .dll is no reference
            }
            return references;
        }

        /// <summary>The errors, lines counted in the block's code (which begins after <paramref name="header"/>).</summary>
        internal static string Errors(Microsoft.CodeAnalysis.Emit.EmitResult result, string header)
        {
            int skip = header.Count(c => c == '\n');
            var errors = result.Diagnostics.Where(d => d.Severity == DiagnosticSeverity.Error).Select(d =>
            {
                var line = d.Location.GetLineSpan().StartLinePosition;
                return $"({line.Line + 1 - skip},{line.Character + 1}): error {d.Id}: {d.GetMessage()}";
            });
            return string.Join(Environment.NewLine, errors);
        }
    }
}
