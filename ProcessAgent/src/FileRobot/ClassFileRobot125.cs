/*
 * Generates one PowerShell script from a folder of serialized .process diagram files. Each diagram
 * is loaded from XML. Its declared properties are split into shared global variables and
 * per-diagram private variables. Each enabled block gets its code template filled with rewritten
 * property values. InternalGeneratePS then writes a version line, a header resource, variable
 * registrations, runtime settings, one PowerShell class per diagram, every enabled block function
 * and a footer resource to PSFileName. Order matters: all diagram properties are collected before
 * any block is rewritten, because block rewriting looks up GlobalVariables. Failures never escape
 * as exceptions; instead PSFileName is overwritten with text starting with ERROR:.
 */
using Newtonsoft.Json;
using ProcessAgent.FileRobot;
using static ProcessAgent.FileRobot.RobotClasses;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace ProcessAgent.FileRobot
{
    /// <summary>
    /// PSCode, ClassCounter and ExpressionOnPause are not cleared by InternalGeneratePS, so a
    /// second call on the same instance appends to the script text and counters left by the first
    /// call.
    /// </summary>
    public class ClassFileRobot125 : ClassFileRobotBase
    {
        /// <summary>
        /// The resource is read again on every access of this property. InternalGeneratePS reads it
        /// once, right after the version line. The {{ExpressionOnPause}} replacement later runs
        /// over everything appended up to that point, so a placeholder in this header text is
        /// filled.
        /// </summary>
        private string FileHeaderInc
        {
            get
            {
                return ClassSystem.ReadEmbeddedResource("PSScripts.header125.inc");
            }
        }

        /// <summary>
        /// Appended as the last piece of the script, after the {{ExpressionOnPause}} replacement
        /// has already run, so that placeholder is not substituted inside the footer text.
        /// </summary>
        private string FileFooterInc
        {
            get
            {
                return ClassSystem.ReadEmbeddedResource("PSScripts.footer125.inc");
            }
        }

        /// <summary>
        /// PowerShell code
        /// </summary>
        private StringBuilder PSCode = new StringBuilder();

        /// <summary>
        /// Counter ClassName
        /// </summary>
        private int ClassCounter = 1;

        /// <summary>
        /// Class diagram variable ExpressionOnPause
        /// </summary>
        private Dictionary<string, string> ExpressionOnPause = new Dictionary<string, string>();

        /// <summary>
        /// Constructor
        /// </summary>
        public ClassFileRobot125()
        {
        }

        /// <summary>
        /// Generate PS
        /// </summary>
        public override void InternalGeneratePS()
        {
            // Any exception during generation is logged and turned into an ERROR: value of
            // PSFileName, so failure is signalled only through that property and never thrown to
            // the caller.
            try
            {
                // The two exception flags are added before any diagram's properties are read, so
                // their RegisterVariable lines come first among the global registrations.
                GlobalVariables.Add(RobotClasses.DiagramProperty.Create("SystemException", false));
                GlobalVariables.Add(RobotClasses.DiagramProperty.Create("BusinessException", false));

                // Load diagrams.
                string[] files = Directory.GetFiles(PathExtract, "*.process", SearchOption.AllDirectories);
                // Every .process file under PathExtract, including subfolders, becomes one
                // diagram, in the order Directory.GetFiles returns them; that order later decides
                // class and block emission order.
                foreach (string fileName in files)
                {
                    string fn = Path.GetFileNameWithoutExtension(fileName);
                    // The check uses the file name without extension, so a file named
                    // __app.process in any subfolder is skipped.
                    if (fn == "__app")
                        continue;

                    DiagramInformation diagramInformation = new DiagramInformation();
                    diagramInformation.Name = fn;
                    // The whole file is read as UTF-8 and deserialized into the Root tree; a
                    // malformed file throws and is handled by the outer catch.
                    diagramInformation.Root = Serializer.Xml.Deserialize<Root>(File.ReadAllText(fileName, Encoding.UTF8));
                    Diagrams.Add(diagramInformation);
                }

                // Processing diagram properties
                for (int diagr = 0; diagr < Diagrams.Count; diagr++)
                {
                    // Properties of every diagram are gathered in a complete pass before any block
                    // is processed, because ProcessedCodeBlock and RefactoringSelectorVariables
                    // look names up in GlobalVariables, which must already hold globals declared
                    // on any diagram.
                    DiagramInformation di = Diagrams[diagr];
                    ProcessedDiagramProperties(ref di);
                }

                // Processing diagrams.
                for (int diagr = 0; diagr < Diagrams.Count; diagr++)
                {
                    DiagramInformation di = Diagrams[diagr];
                    string res = ProcessedDiagram(ref di);
                    // ProcessedDiagram returns an empty string on success and the exception
                    // message on failure; the first failing diagram stops generation with the
                    // diagram name in the message.
                    if (!string.IsNullOrEmpty(res))
                    {
                        PSFileName = "ERROR: Error load xml '" + di.Name + "': " + res;
                        return;
                    }
                }

                // Проверим активные блоки на доступность для linux.
                string msg = CheckLinuxAvailable();
                // In this case the script file is never written; the message reaches the caller
                // only through PSFileName.
                if (ClassSystem.IsNotEmpty(msg))
                {
                    // Запишем ошибку в лог и прервем создание файла скрипта.
                    App.cLog.WriteProcessLog(msg);
                    PSFileName = "ERROR: " + msg;
                    return;
                }

                // The version marker is the very first line of the script, ahead of the header
                // resource.
                PSCode.AppendLine("[string]$__RobotFileVersion = \"125\";");

                // Add header
                PSCode.Append(FileHeaderInc);

                // Глобальные переменные
                foreach (RobotClasses.DiagramProperty item in GlobalVariables)
                {
                    string dv = item.DefaultValue;
                    // Each global becomes a RegisterVariable call. The default value goes into a
                    // single-quoted literal, so EscapeSingleQuoted doubles quote characters: a
                    // default of it's becomes 'it''s'. Name and type are inserted unescaped into
                    // double-quoted strings.
                    string code = $"RegisterVariable -name \"{item.Name}\" -type \"{item.Type}\" -value '{EscapeSingleQuoted(dv)}';";
                    PSCode.AppendLine(code);
                }

                // Генерация имен ExpressionOnPause
                StringBuilder sb = new StringBuilder();
                foreach (var item in ExpressionOnPause)
                {
                    // Each paused block gets one if-branch keyed by its function name. The
                    // expression runs inside try, and a falsy result or any error gives $false.
                    // For example, key Delay7 with expression ($x -gt 5) produces a branch that
                    // returns $true only when $blockid is Delay7 and $x exceeds 5.
                    string linePause = "if($blockid -eq \"" + item.Key + "\") { try{ $res = (" + item.Value + "); if($res) { return $true; } else { return $false; } }catch{ return $false; } }";
                    sb.AppendLine(linePause);
                }
                // The replacement covers only the version line, header and global registrations
                // appended so far. ExpressionOnPause was filled earlier by ProcessedDiagram. With
                // no paused blocks the placeholder is replaced by an empty string.
                PSCode.Replace("{{ExpressionOnPause}}", sb.ToString());

                string startDiagramName = GetDiagramNameStart();
                // Generation aborts with an ERROR: value in three cases: the start diagram name is
                // null, no loaded diagram has that name, or that diagram has no block named Start.
                if (startDiagramName == null)
                {
                    PSFileName = "ERROR:Error get app start element: " + startDiagramName;
                    return;
                }

                DiagramInformation startDiagram = GetDiagram2Name(startDiagramName);
                if (startDiagram == null)
                {
                    PSFileName = "ERROR:Error get app start element: " + startDiagramName;
                    return;
                }

                // Найдем стартовый к лассу блок и на его основной выполним.
                BlockInformation startBlock = startDiagram.GetBlock("Start");
                if (startBlock == null)
                {
                    PSFileName = "ERROR:Not found block start: " + startDiagramName;
                    return;
                }

                // The script name comes from ClassStartMode when set and falls back to
                // NameFileRobot.
                string namefilescript = ClassStartMode.NameFileScript;
                if (ClassSystem.IsEmpty(namefilescript))
                {
                    namefilescript = NameFileRobot;
                }
                // Apostrophes are doubled here because the name is later written into a
                // single-quoted literal without going through EscapeSingleQuoted.
                namefilescript = namefilescript.Replace("'", "''");

                
                PSCode.AppendLine("");
                PSCode.AppendLine($"$__CurrentStartMode = {ClassStartMode.GetModeInt};"); // Запуск из ассистента.
                PSCode.AppendLine($"$__CurrentStartModeText = \"{ClassStartMode.GetMode}\";");
                // Booleans are written as $ followed by the C# bool text. So true becomes $True
                // and false becomes $False, both valid PowerShell literals.
                PSCode.AppendLine($"$__InterceptErrorsNormal = ${App.cSetting.GetBoolean("InterceptErrorsNormal", false)};");
                PSCode.AppendLine($"$__RobotGuid = '{EscapeSingleQuoted(App.cOrkest.OrkestrRobotId)}';");
                PSCode.AppendLine($"$__JobGuid = '{EscapeSingleQuoted(App.cOrkest.consumeJobGUID)}';");
                PSCode.AppendLine($"$__RobotVersion = '{EscapeSingleQuoted(App.GetVersion())}';");
                PSCode.AppendLine($"$__RobotFullVersion = '{EscapeSingleQuoted(App.GetFullVersion())}';");
                PSCode.AppendLine($"$__RobotPath = '{EscapeSingleQuoted(MainHelpers.Paths.FileRobot)}';");
                PSCode.AppendLine($"$__FileRobot = '{EscapeSingleQuoted(FileRobot)}';");
                PSCode.AppendLine($"$__WorkPath = '{EscapeSingleQuoted(MainHelpers.Paths.PathWorkData)}';");
                PSCode.AppendLine($"$__RobotArguments = '{EscapeSingleQuoted(ClassStartMode.RobotArguments)}';");
                PSCode.AppendLine($"$__OrchestratorV = '{EscapeSingleQuoted(App.cOrkest.OrchestratorV)}';");
                PSCode.AppendLine($"$__OrchestratorLogin = '{EscapeSingleQuoted(App.cOrkest.OrchestratorLogin)}';");
                PSCode.AppendLine($"$__DoNotStopDebugUntilStopBut = ${App.cSetting.GetBoolean("DoNotStopDebugUntilStopBut", true)};");
                PSCode.AppendLine($"$__NameFileScript = '{namefilescript}';");
                // The creation time, write time, ForceLogLevel and TotalBlockExecutionDelay values
                // are inserted unquoted, so their text must already be a valid PowerShell
                // expression such as a number.
                PSCode.AppendLine($"$__CreationTimeFileScript = {ClassStartMode.CreationTimeFileScript};");
                PSCode.AppendLine($"$__LastWriteTimeFileScript = {ClassStartMode.LastWriteTimeFileScript};");
                PSCode.AppendLine($"$__Language = '{EscapeSingleQuoted(MainHelpers.Paths.Language)}';");
                // These two flags are constants: the script always declares itself non-Windows,
                // whatever host runs this generator.
                PSCode.AppendLine($"$__IsWin = $false;");
                PSCode.AppendLine($"$__IsLinux = $true;");
                PSCode.AppendLine($"$__DenyCodeExecution = ${ ClassRegister.DenyCodeExecution};");
                PSCode.AppendLine($"$__ForceLog = ${ClassRegister.ForceLog};");
                PSCode.AppendLine($"$__ForceLogLevel = {ClassRegister.ForceLogLevel};");
                PSCode.AppendLine($"$__SettingsKeys = '{GetSettingsKeys()}';");
                PSCode.AppendLine($"$__ProcessGuid = '{EscapeSingleQuoted(App.cOrkest.consumeProcessGUID)}';");
                PSCode.AppendLine($"$__ProcessVersionGuid = '{EscapeSingleQuoted(App.cOrkest.consumeProcessVersionGUID)}';");
                PSCode.AppendLine($"$__TotalBlockExecutionDelay = {Properties.TotalBlockExecutionDelay};");

                // Execution starts at the Start block's function name. $__EndBlocksID receives
                // whatever GetBlocksEnd returns, wrapped in an @() array literal.
                PSCode.AppendLine($"$__NextBlockID = '{startBlock.FunctionName}';");
                PSCode.AppendLine($"$__EndBlocksID = @({startBlock.Diagram.GetBlocksEnd()});");
                PSCode.AppendLine("");

                PSCode.AppendLine("");
                PSCode.AppendLine("");
                // Class definitions for all diagrams are emitted before any instance or block
                // function, each between Start and End marker comments. The generated text is also
                // kept in ClassCode.
                foreach (DiagramInformation item in Diagrams)
                {
                    PSCode.AppendLine("");
                    PSCode.AppendLine($"# ---- Start Class {item.ClassName}");
                    string strcode = GenerateClassCode(item);
                    // GenerateClassCode reports failure through an ERROR: prefix rather than an
                    // exception, so the prefix is tested here and generation stops on the first
                    // failing class.
                    if (strcode.StartsWith("ERROR:"))
                    {
                        PSFileName = "ERROR: Error generate class code '" + item.Name + "': " + strcode;
                        return;
                    }
                    PSCode.AppendLine(strcode);
                    item.ClassCode = strcode;
                    PSCode.AppendLine($"# ---- End Class {item.ClassName}");
                    PSCode.AppendLine("");
                }

                PSCode.AppendLine("");
                PSCode.AppendLine("");
                // Every diagram gets a typed script variable $cls<ClassName> set to $null. Only
                // the start diagram is constructed and initialized here. Other diagrams are
                // constructed by the In functions generated for ProcessContainer blocks.
                foreach (DiagramInformation item in Diagrams)
                {
                    PSCode.AppendLine($"[{item.ClassName}]$cls{item.ClassName} = $null;");
                }
                PSCode.AppendLine($"[{startDiagram.ClassName}]$cls{startDiagram.ClassName} = [{startDiagram.ClassName}]::new();");
                // methodInitialize registers every private variable of the start diagram with its
                // default value before any block runs.
                PSCode.AppendLine($"$cls{startDiagram.ClassName}.methodInitialize();");

                // Block functions are appended diagram by diagram in block order. Disabled blocks,
                // and blocks whose GetCode returns null or empty text, contribute nothing.
                foreach (DiagramInformation item in Diagrams)
                {
                    foreach (BlockInformation block in item.Blocks)
                    {
                        if (!block.IsEnabled)
                            continue;

                        string strbl = block.GetCode();
                        if (string.IsNullOrEmpty(strbl))
                            continue;

                        // StartBackgroundRobot and RDPRunScript use GenerateCodeRobotArguments;
                        // blocks whose internal name starts with RobotBlock use
                        // GenerateCodeRobotBlock. The generated argument text replaces the
                        // #ProcessedRobotArgumentsIn and #ProcessedRobotArgumentsOut markers in
                        // the block, and the helper code is written before the block function.
                        // When the generator returns null, the markers stay in the block text.
                        if (block.InternalName == "StartBackgroundRobot")
                        {
                            CodeRobotArguments codeargs = GenerateCodeRobotArguments(block);
                            if (codeargs != null)
                            {
                                strbl = strbl.Replace("#ProcessedRobotArgumentsIn", codeargs.ProcessedRobotArgumentsIn);
                                strbl = strbl.Replace("#ProcessedRobotArgumentsOut", codeargs.ProcessedRobotArgumentsOut);
                                PSCode.AppendLine(codeargs.ProcessedRobotArgumentsInCode);
                                PSCode.AppendLine("");
                                PSCode.AppendLine(codeargs.ProcessedRobotArgumentsOutCode);
                                PSCode.AppendLine("");
                            }
                            // This blank line is written even when no argument code was generated.
                            PSCode.AppendLine("");
                        }

                        if (block.InternalName == "RDPRunScript")
                        {
                            CodeRobotArguments codeargs = GenerateCodeRobotArguments(block);
                            if (codeargs != null)
                            {
                                strbl = strbl.Replace("#ProcessedRobotArgumentsIn", codeargs.ProcessedRobotArgumentsIn);
                                strbl = strbl.Replace("#ProcessedRobotArgumentsOut", codeargs.ProcessedRobotArgumentsOut);
                                PSCode.AppendLine(codeargs.ProcessedRobotArgumentsInCode);
                                PSCode.AppendLine("");
                                PSCode.AppendLine(codeargs.ProcessedRobotArgumentsOutCode);
                                PSCode.AppendLine("");
                            }
                            PSCode.AppendLine("");
                        }

                        if (block.InternalName.StartsWith("RobotBlock"))
                        {
                            CodeRobotArguments codeargs = GenerateCodeRobotBlock(block);
                            if (codeargs != null)
                            {
                                strbl = strbl.Replace("#ProcessedRobotArgumentsIn", codeargs.ProcessedRobotArgumentsIn);
                                strbl = strbl.Replace("#ProcessedRobotArgumentsOut", codeargs.ProcessedRobotArgumentsOut);
                                PSCode.AppendLine(codeargs.ProcessedRobotArgumentsInCode);
                                PSCode.AppendLine("");
                                PSCode.AppendLine(codeargs.ProcessedRobotArgumentsOutCode);
                                PSCode.AppendLine("");
                            }
                            PSCode.AppendLine("");
                        }

                        // In rebuild mode each emitted function text is also collected in
                        // Functions, in the same order it is written to the script.
                        if (IsRebuild)
                        {
                            Functions.Add(strbl);
                        }

                        PSCode.AppendLine(strbl);
                        PSCode.AppendLine("");

                        // Block ProcessContainer
                        if (block.InternalName == "ProcessContainer")
                        {
                            // A ProcessContainer block also gets In and Out wrapper functions,
                            // written after its own function. Null from GenerateCodeInOut, for
                            // example when DiagramName or ProcessArguments is absent or empty,
                            // adds nothing.
                            string[] code = GenerateCodeInOut(block);	
                            if (code != null)
                            {
                                if (code.Length >= 1)
                                {
                                    if (IsRebuild)
                                    {
                                        Functions.Add(code[0]);
                                    }
                                    PSCode.AppendLine(code[0]);
                                }

                                if (code.Length >= 2)
                                {
                                    if (IsRebuild)
                                    {
                                        Functions.Add(code[1]);
                                    }
                                    PSCode.AppendLine(code[1]);
                                }
                            }
                        }
                    }
                }
                PSCode.AppendLine("");
                PSCode.AppendLine("");

                // Add footer
                PSCode.Append(FileFooterInc);

                // The file is written once, after the whole script is built in memory; any earlier
                // abort returns before this line.
                File.WriteAllText(PSFileName, PSCode.ToString(), Encoding.UTF8);
            }
            catch (Exception ex)
            {
                App.cLog.WriteProcessLog(ex);
                // The message replaces the target path, so after a failure PSFileName no longer
                // names a file.
                PSFileName = "ERROR:Critical error: " + ex.Message;
            }
        }

        /// <summary>
        /// Escapes a value for use inside a single-quoted PowerShell string literal.
        /// </summary>
        private static string EscapeSingleQuoted(object value)
        {
            // A null value becomes an empty string, which yields the literal ''.
            string s = value?.ToString() ?? "";
            StringBuilder sb = new StringBuilder(s.Length);
            foreach (char c in s)
            {
                sb.Append(c);
                // PowerShell treats the typographic single quotes U+2018, U+2019, U+201A and
                // U+201B as quote characters too, so each is doubled like the ASCII apostrophe.
                // O'Neil becomes O''Neil, and a U+2019 appears twice in the output.
                if (c == '\'' || c == '\u2018' || c == '\u2019' || c == '\u201A' || c == '\u201B')
                    sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Create code for In and Out functions.
        /// </summary>
        /// <param name="block"></param>
        /// <returns></returns>
        private string[] GenerateCodeInOut(BlockInformation block)
        {
            // Builds two functions, <FunctionName>In and <FunctionName>Out, that copy arguments
            // into and out of the called diagram's class instance. The array always has both
            // entries; null is returned on an early exit or an exception.
            try
            {
                // Both the DiagramName and ProcessArguments properties must be present; otherwise
                // no wrapper functions are produced.
                Property propertydiagram = block.ItemCode.Properties.PropertiesCollection.Property.FirstOrDefault(x => x.Name == "DiagramName");
                if (propertydiagram == null)
                {
                    // Обработка критической ошибки.
                    return null;
                }

                Property propertyvalues = block.ItemCode.Properties.PropertiesCollection.Property.FirstOrDefault(x => x.Name == "ProcessArguments");
                if (propertyvalues == null)
                {
                    // Обработка критической ошибки.
                    return null;
                }
                // An empty DiagramName also yields null. Surrounding double quotes are stripped
                // before lookup, so "Sub" finds the diagram named Sub.
                string diagram_name = propertydiagram.Value ?? "";
                if (string.IsNullOrEmpty(diagram_name))
                    return null;

                diagram_name = diagram_name.Trim('"');

                // Найдем диаграмму для вызова
                DiagramInformation diagramCall = GetDiagram2Name(diagram_name);

                // Диаграмма на которой располагается блок.
                DiagramInformation diagram = block.Diagram;

                // When no loaded diagram has that name, stub functions are returned instead: the
                // In stub returns VariableCall and the Out stub is empty.
                if (diagramCall == null)
                {
                    // Обработка критической ошибки.
                    return GenerateCodeInOutEmpty(block);
                }

                // Если диаграммы разные то надо добавить вызов класса
                StringBuilder sb_In = new StringBuilder();
                StringBuilder sb_Out = new StringBuilder();

                sb_In.AppendLine("function " + block.FunctionName + "In {");
                sb_Out.AppendLine("function " + block.FunctionName + "Out {");

                // The In function recreates the called diagram's script-level instance on every
                // call: it removes the old variable, constructs a new object, and runs
                // methodInitialize. No field values survive from an earlier call.
                sb_In.AppendLine($"Remove-Variable -Name \"cls{diagramCall.ClassName}\" -Scope Script -ErrorAction 'silentlycontinue'");
                sb_In.AppendLine($"$script:cls{diagramCall.ClassName} = [{diagramCall.ClassName}]::new();");
                sb_In.AppendLine($"$script:cls{diagramCall.ClassName}.methodInitialize();");

                try
                {
                    // ProcessArguments holds a JSON array of Argument objects, stored HTML-encoded
                    // and possibly wrapped in double quotes, so it is decoded and unquoted first.
                    // Any parse error ends argument processing, leaving functions that only create
                    // and remove the instance.
                    string strva = System.Web.HttpUtility.HtmlDecode((propertyvalues.Value ?? "").Trim('"'));

                    var arrs = Newtonsoft.Json.JsonConvert.DeserializeObject<Argument[]>(strva);
                    foreach (var item in arrs)
                    {
                        // Arguments with an empty Expression are skipped entirely.
                        if (ClassSystem.IsEmpty(item.Expression))
                            continue;

                        // In value
                        string v_in;
                        string v_out;
                        bool oneQoute;
                        // The argument name is resolved as a variable of the called diagram, while
                        // its Expression is rewritten for the diagram that holds the block.
                        // Direction controls where assignments go: In assigns callee from caller
                        // inside the In function; Out assigns the reverse inside the Out function;
                        // InOut writes both; any other Direction writes nothing.
                        v_in = RefactoringVariables("$" + item.Name, diagramCall, out oneQoute);
                        v_out = FullRefactoringExpression(item.Expression, diagram);

                        if (item.Direction == "In")
                        {
                            sb_In.AppendLine($"{v_in} = {v_out};");
                        }
                        else if (item.Direction == "Out")
                        {
                            sb_Out.AppendLine($"{v_out} = {v_in};");
                        }
                        else if (item.Direction == "InOut")
                        {
                            sb_In.AppendLine($"{v_in} = {v_out};");
                            sb_Out.AppendLine($"{v_out} = {v_in};");
                        }
                    }
                }
                catch { }

                sb_Out.AppendLine("");
                // After outputs are copied back, the Out function removes the called instance
                // again.
                sb_Out.AppendLine($"Remove-Variable -Name \"cls{diagramCall.ClassName}\" -Scope Script -ErrorAction 'silentlycontinue'");
                // The In function returns DirectCall, while the stub from GenerateCodeInOutEmpty
                // returns VariableCall.
                sb_In.AppendLine("return \"DirectCall\";");
                sb_In.AppendLine("}");
                sb_Out.AppendLine("}");

                return new string[] { sb_In.ToString(), sb_Out.ToString() };
            }
            catch (Exception)
            {
                // Обработка ошибки.
                return null;
            }
        }

        /// <summary>
        /// Create empty code for in and out.
        /// </summary>
        /// <param name="block"></param>
        /// <returns></returns>
        private string[] GenerateCodeInOutEmpty(BlockInformation block)
        {
            // Produces the same two function names as GenerateCodeInOut, so the script defines
            // both even when the target diagram is missing.
            StringBuilder sb_In = new StringBuilder();
            StringBuilder sb_Out = new StringBuilder();
            sb_In.AppendLine("function " + block.FunctionName + "In {");
            sb_Out.AppendLine("function " + block.FunctionName + "Out {");

            sb_In.AppendLine("return \"VariableCall\";");
            sb_In.AppendLine("}");

            sb_Out.AppendLine("}");

            return new string[] { sb_In.ToString(), sb_Out.ToString() };
        }

        /// <summary>
        /// Fill ClassDefinition.
        /// </summary>
        /// <param name="diagram">Диаграмма.</param>
        private string GenerateClassCode(DiagramInformation diagram)
        {
            // Produces one PowerShell class per diagram. It holds a typed field per private
            // variable and a methodInitialize method that registers each private variable. It also
            // holds ExistsVariable, which checks a name against the list of private variable
            // names. Failure is returned as text starting with ERROR:.
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("class " + diagram.ClassName + " {");
                sb.AppendLine("");
                foreach (RobotClasses.DiagramProperty item in diagram.PrivateVariables)
                {
                    // Field types come from GetPropertyType; a variable Total of type Number
                    // becomes [double]$Total;.
                    string tn = GetPropertyType(item.Type);
                    sb.AppendLine($"[{tn}]${item.Name};");
                }
                sb.AppendLine("");
                sb.AppendLine("[void] methodInitialize() {");
                foreach (RobotClasses.DiagramProperty item in diagram.PrivateVariables)
                {
                    string dv = item.DefaultValue;
                    // The registered name is qualified with the script variable that holds the
                    // instance, so variable Total in class Main registers as clsMain.Total.
                    string code = $"RegisterVariable -name \"cls{diagram.ClassName}.{item.Name}\" -type \"{item.Type}\" -value '{EscapeSingleQuoted(dv)}';";
                    sb.AppendLine(code);
                }
                sb.AppendLine("}");
                sb.AppendLine("");
                sb.AppendLine("[bool] ExistsVariable($varname) {");
                {
                    StringBuilder sbi = new StringBuilder();
                    foreach (RobotClasses.DiagramProperty item in diagram.PrivateVariables)
                    {
                        // Names are joined with commas and no trailing comma, giving @("A","B");
                        // with no private variables the literal is @().
                        if (sbi.Length > 0)
                        {
                            sbi.Append(",");
                        }
                        sbi.Append($"\"{item.Name}\"");
                    }

                    sb.AppendLine("$listvar = @(" + sbi.ToString() + ");");
                    sb.AppendLine("return $listvar.Contains($varname);");
                    sb.AppendLine("}");
                }
                sb.AppendLine("");
                sb.AppendLine("}");

                return sb.ToString();
            }
            catch (Exception ex)
            {
                App.cLog.WriteProcessLog(ex);
                return "ERROR:" + ex.Message;
            }
        }

        /// <summary>
        /// Returns the normalized variable type.
        /// </summary>
        /// <param name="type">Исходный тип переменной.</param>
        private string GetPropertyType(string type)
        {
            #region Typification

            // Variable type.
            type = type.ToLower();
            // The type is lowercased first, so matching ignores case: Money maps to decimal and
            // Logical to bool. An unrecognized type is returned lowercased and used directly as
            // the field type.
            if (type == "number")
            {
                type = "double";
            }

            if (type == "money")
            {
                type = "decimal";
            }

            if (type == "logical")
            {
                type = "bool";
            }

            if (type == "text")
            {
                type = "string";
            }

            if (type == "expression")
            {
                type = "string";
            }

            if (type == "image")
            {
                type = "string";
            }

            if (type == "datetime")
            {
                type = "datetime";
            }

            // Collection-like types and securestring all map to object, so those fields accept any
            // value.
            if (type == "array")
            {
                type = "object";
            }

            if (type == "hashtable")
            {
                type = "object";
            }

            if (type == "dictionary")
            {
                type = "object";
            }

            if (type == "list")
            {
                type = "object";
            }

            if (type == "datatable")
            {
                type = "object";
            }

            if (type == "securestring")
            {
                type = "object";
            }

            #endregion

            return type;
        }

        /// <summary>
        /// Предварительная обработка свойств диаграммы.
        /// </summary>
        /// <param name="diagram"></param>
        private void ProcessedDiagramProperties(ref DiagramInformation diagram)
        {
            // Each diagram property with IsGlobal true is appended to the shared GlobalVariables;
            // every other property becomes a private variable of the diagram. Any exception stops
            // processing of that diagram without a report, keeping the entries added before it.
            try
            {
                try
                {
                    foreach (RobotClasses.DiagramProperty item in diagram.Root.Properties.DiagramProperty)
                    {
                        if (ClassSystem.ToBoolean(item.IsGlobal))
                        {
                            GlobalVariables.Add(item);
                        }
                        else
                        {
                            diagram.AddPrivateVariable(item);
                        }
                    }
                }
                catch
                {
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Process diagram.
        /// </summary>
        /// <param name="diagram">Диаграмма.</param>
        private string ProcessedDiagram(ref DiagramInformation diagram)
        {
            // Assigns the class name, then turns each non-group designer item into a
            // BlockInformation. The item's Content is deserialized as ToolboxItemSettings. The
            // code template is filled by ProcessedCodeBlock, and any pause expression is recorded
            // under the block's function name. Returns an empty string, or the exception message,
            // which aborts InternalGeneratePS.
            try
            {
                diagram.ClassName = CreateClassName(diagram.Name);

                foreach (RobotClasses.DesignerItem designeritem in diagram.Root.DesignerItems.DesignerItem)
                {
                    if (ClassSystem.ToBoolean(designeritem.IsGroup))
                        continue;

                    designeritem.Parent = diagram.Root;

                    // Content holds a nested XML document of its own, deserialized separately from
                    // the diagram file.
                    designeritem.ItemCode = Serializer.Xml.Deserialize<ToolboxItemSettings>(designeritem.Content);

                    // Загружаем информацию о блоке.
                    BlockInformation block = new BlockInformation(diagram);
                    // The native id is lowercased. FunctionName joins the internal name with
                    // block_id, so internal name Delay with block_id 7 gives Delay7; that name is
                    // the start id, the ExpressionOnPause key and the prefix of the In/Out
                    // wrappers.
                    block.block_native_id = designeritem.ID.ToLower();
                    block.Name = designeritem.ItemCode.DisplayName;
                    block.InternalName = designeritem.ItemCode.InternalName;
                    block.FunctionName = block.InternalName + block.block_id;
                    block.ItemCode = designeritem.ItemCode;
                    block.isEnabled = ClassSystem.ToBoolean(designeritem.IsEnabled);

                    // Disabled blocks are still listed in Blocks but skip template processing and
                    // pause expressions.
                    diagram.Blocks.Add(block);

                    if (!block.IsEnabled)
                        continue;

                    // Автопилот для всех версий робота.
                    // После загрузки корректируем код, если блоки python.
                    block.CorrectPythonBlocksForAutopilot();

                    // Substitution runs after CorrectPythonBlocksForAutopilot, so it works on the
                    // template as adjusted by that call.
                    ProcessedCodeBlock(block);

                    // Блоки на паузе (если нужно).
                    string expro = GetExpressionOnPause(block);
                    // Only non-empty rewritten expressions are stored; the key is compared against
                    // $blockid in the generated pause branch.
                    if (!string.IsNullOrEmpty(expro))
                        ExpressionOnPause[block.FunctionName] = expro;
                }

                return "";
            }
            catch (Exception ex)
            {
                App.cLog.WriteProcessLog(ex);
                return ex.Message;
            }
        }

        /// <summary>
        /// Builds a class name from the diagram name by keeping letters and digits
        /// (char.IsLetterOrDigit also keeps non-Latin letters) and prefixing Z when the result
        /// starts with a digit. If GetDiagram2ClassName finds the name taken, ClassCounter values
        /// are appended until it is free. For example, 2-Main gives Z2Main; if that is taken and
        /// the counter is 1, it tries Z2Main1, then Z2Main12. A name with no letters or digits
        /// returns Class plus the counter directly.
        /// </summary>
        private string CreateClassName(string name)
        {
            // Обработка имени
            string resname = "";
            foreach (char item in name)
            {
                if (char.IsLetterOrDigit(item))
                    resname += item;
            }

            if (resname.Length == 0)
            {
                return "Class" + ClassCounter++;
            }
            else
            {
                if (char.IsDigit(resname[0]))
                    resname = "Z" + resname;
            }

            // Проверим на дубликаты
            if (GetDiagram2ClassName(resname) == null)
                return resname;

            resname = resname + ClassCounter++;
            while (true)
            {
                if (GetDiagram2ClassName(resname) == null)
                    return resname;
                else
                    resname = resname + ClassCounter++;
            }            
        }

        /// <summary>
        /// Обработка кода блока, также вычисляются параметры.
        /// </summary>
        /// <param name="block"></param>
        private void ProcessedCodeBlock(BlockInformation block)
        {
            // Fills the block's template. Each property's {{{Name}}} placeholder is replaced by
            // its value after type-specific rewriting, and {{{NameLength}}} by GetLengthValue of
            // that value. It also collects $__Error.AddInVar and AddOutVar diagnostic calls and
            // inserts them per ReportLevel, then substitutes block ids. The result replaces
            // ItemCode.Code only at the end, so an exception leaves the stored code unchanged.
            try
            {
                string code = block.ItemCode.Code;
                List<string> connectors = new List<string>();
                List<string> outconnectors = new List<string>();
                foreach (RobotClasses.Property property in block.ItemCode.Properties.PropertiesCollection.Property)
                {
                    CorrectProperty(property);
                    // An empty value falls back to DefaultValue, and the fallback is written into
                    // the property itself, so later readers such as GenerateCodeInOut see it.
                    if (property.Value == null || property.Value.Length == 0)
                    {
                        if (property.DefaultValue != null && property.DefaultValue.Length > 0)
                        {
                            property.Value = property.DefaultValue;
                        }
                    }

                    string value = property.Value;
                    if (property.Type == "Expression")
                    {
                        // Expressions are rewritten with FullRefactoringExpression except
                        // Configuration, RobotData and ProcessArguments, which are substituted
                        // raw; ProcessArguments is parsed as JSON later by GenerateCodeInOut.
                        if (property.Name != "Configuration" && property.Name != "RobotData" && property.Name != "ProcessArguments")
                        {
                            value = FullRefactoringExpression(value, block.Diagram);
                        }
                    }
                    else if (property.Type == "Variable")
                    {
                        // Error processing variables only lose a leading $, so $err becomes err;
                        // other variables are resolved against the block's diagram by
                        // RefactoringVariables.
                        if (property.CatalogName == "Error processing")
                        {
                            if (value.StartsWith("$"))
                                value = value.Substring(1);
                        }
                        else
                        {
                            bool onequote;
                            value = RefactoringVariables(value, block.Diagram, out onequote);
                        }
                    }
                    else if (property.Type == "Selector")
                    {
                        // Unless EnumVariants is NotReplace, the generic tags are renamed after
                        // the property, so property Target turns <Selector>…</Selector> into
                        // <Target>…</Target>; quoted parts are then shielded.
                        if (property.EnumVariants != "NotReplace")
                        {
                            value = value.Replace("<Selector>", "<" + property.Name + ">").Replace("</Selector>", "</" + property.Name + ">");
                        }

                        value = ShieldSelector(value, block.Diagram);
                    }

                    // Для диагностики ошибок. Добавим в точку соединения входящую переменную.
                    if (property.Caption != null)
                    {
                        // A caption of {x:Null} or an empty caption falls back to the property
                        // name. Quotes are removed because the caption is written inside a
                        // double-quoted string.
                        string capt = property.Caption;
                        if (capt == "{x:Null}")
                            capt = property.Name;
                        if (ClassSystem.IsEmpty(capt))
                            capt = property.Name;

                        capt = RemoveQuote(capt);
                        if (property.CatalogName == "Output")
                        {
                            // For Output properties the raw value without its $ is resolved as a
                            // variable, and the qualified name, again without $, is recorded with
                            // AddOutVar.
                            string v = property.Value.TrimStart('$');
                            bool onequote;
                            v = RefactoringVariables("$" + v, block.Diagram, out onequote);
                            v = v.TrimStart('$');
                            string sline = $"$__Error.AddOutVar(\"{capt}\", \"{v}\");";
                            outconnectors.Add("try{" + sline + "}catch{}");
                        }
                        else if (property.CatalogName != "Error processing")
                        {
                            // Input diagnostics are collected only for non-empty values of these
                            // four types. Expression and Variable values are inserted as code,
                            // Bool values get a $ prefix so True becomes $True, and Enum values
                            // are quoted as text.
                            if (value.Length > 0)
                            {
                                if (property.Type == "Expression")
                                {
                                    string sline = $"$__Error.AddInVar(\"{capt}\", {value});";
                                    connectors.Add("try{" + sline + "}catch{}");
                                }
                                else if (property.Type == "Variable")
                                {
                                    string sline = $"$__Error.AddInVar(\"{capt}\", {value});";
                                    connectors.Add("try{" + sline + "}catch{}");
                                }
                                else if (property.Type == "Bool")
                                {
                                    string sline = $"$__Error.AddInVar(\"{capt}\", ${value});";
                                    connectors.Add("try{" + sline + "}catch{}");
                                }
                                else if (property.Type == "Enum")
                                {
                                    string sline = $"$__Error.AddInVar(\"{capt}\", \"{value}\");";
                                    connectors.Add("try{" + sline + "}catch{}");
                                }
                            }
                        }
                        else if (property.CatalogName == "Error processing" && property.Type == "Variable" && GetGlobalVariable(value) == null)
                        {
                            // Only captioned Error processing variables that are not global reach
                            // here. They are resolved like other variables, and just the text
                            // after the last colon is kept: a resolution of $script:err leaves
                            // err.
                            string v = property.Value.TrimStart('$');
                            bool onequote;
                            v = RefactoringVariables("$" + v, block.Diagram, out onequote);
                            value = v.TrimStart('$');
                            value = value.Split(':').Last();
                        }
                    }

                    // Placeholders use triple braces and match ignoring case, so {{{Path}}} and
                    // {{{path}}} are both replaced.
                    string findedit = "{{{" + property.Name + "}}}";
                    code = code.Replace(findedit, value, StringComparison.OrdinalIgnoreCase);

                    string findeditLength = "{{{" + property.Name + "Length}}}";
                    code = code.Replace(findeditLength, GetLengthValue(value), StringComparison.OrdinalIgnoreCase);
                }

                #region Normal log processing.

                try
                {
                    // Diagnostics are inserted only if the block has ReportLevel Detailed or
                    // Output, or if forced logging is on at level 4. Input calls are added only
                    // for Detailed; output calls for any of those cases.
                    Property prop = block.ItemCode.Properties.PropertiesCollection.Property.FirstOrDefault(p => p.Name == "ReportLevel");
                    if (prop != null)
                    {
                        if (prop.Value == "Detailed" || prop.Value == "Output" || (ClassRegister.ForceLog && ClassRegister.ForceLogLevel == 4))
                        {
                            if (connectors.Count > 0 || outconnectors.Count > 0)
                            {
                                // The insertion point is just after the first ); that follows the
                                // first $__Error.AddConnectors in the template; without that
                                // marker nothing is inserted.
                                int pos = code.IndexOf("$__Error.AddConnectors");
                                if (pos > 0)
                                {
                                    int pos2 = code.IndexOf(");", pos);
                                    if (pos2 > 0)
                                    {
                                        pos2 = pos2 + 2;
                                        string cnstr = "";
                                        if (prop.Value == "Detailed" && connectors.Count > 0)
                                        {
                                            cnstr += string.Join(Environment.NewLine, connectors) + Environment.NewLine;
                                        }

                                        if (prop.Value == "Detailed" || prop.Value == "Output" || (ClassRegister.ForceLog && ClassRegister.ForceLogLevel == 4))
                                        {
                                            if (outconnectors.Count > 0)
                                            {
                                                cnstr += string.Join(Environment.NewLine, outconnectors) + Environment.NewLine;
                                            }
                                        }

                                        // A newline is inserted before the collected lines so they
                                        // start on their own line after the AddConnectors call.
                                        code = code.Insert(pos2, Environment.NewLine + cnstr);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }

                #endregion

                #region __thisClass

                try
                {
                    // For these code-hosting blocks, $__thisClass receives the name of the
                    // diagram's instance variable, cls<ClassName>. It is inserted at the same
                    // point as the diagnostics and runs later, so it lands before any diagnostic
                    // lines already inserted there.
                    if (block.InternalName == "InvokeCSharpCode" || block.InternalName == "InvokePythonCode" ||
                        block.InternalName == "InvokeVBCode" || block.InternalName == "InvokeJavaCode" ||
                        block.InternalName == "InvokeJavaScriptCode" || block.InternalName == "InvokeShowWindow")
                    {
                        int pos = code.IndexOf("$__Error.AddConnectors");
                        if (pos > 0)
                        {
                            int pos2 = code.IndexOf(");", pos);
                            if (pos2 > 0)
                            {
                                pos2 = pos2 + 2;
                                string cnstr = "$__thisClass = \"cls" + block.Diagram.ClassName + "\";";
                                code = code.Insert(pos2, Environment.NewLine + cnstr);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }

                #endregion

                // Block ids are substituted last and with case-sensitive matching, after all
                // property placeholders.
                code = code.Replace("{{{block_id}}}", block.block_id);
                code = code.Replace("{{{block_native_id}}}", block.block_native_id);

                block.ItemCode.Code = code;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Rewrites each double-quoted segment of a selector and copies text outside quotes
        /// unchanged. Variables in the segment are qualified by RefactoringSelectorVariables, and
        /// the result is wrapped in a _shield call after ShieldSelectorValue. Empty input, a bare
        /// "" pair and &lt;Selector /&gt; all yield an empty string; any exception returns the
        /// input unchanged.
        /// </summary>
        private string ShieldSelector(string value, DiagramInformation diagram)
        {
            try
            {
                string result = "";
                if (value.Length == 0)
                    return "";

                if (value == "\"\"")
                    return "";

                if (value == "<Selector />")
                    return "";

                // Each match's group holds the text between a pair of quotes; the opening quote
                // stays in the copied left part and the closing quote in the next left part or the
                // tail.
                MatchCollection mc = Regex.Matches(value, "\"([^\"]*)\"");
                int startp = 0;
                foreach (Match m in mc)
                {
                    var group = m.Groups[1];
                    string left = value.Substring(startp, group.Index - startp);
                    result += left;
                    startp += left.Length;

                    string nc = RefactoringSelectorVariables(group.Value, diagram);
                    // For a="x" the result is a=""$(_shield ""X"")"" with X the shielded text: the
                    // surrounding quotes come out doubled, the PowerShell escape for a quote
                    // inside a double-quoted string.
                    string nc2 = "\"$(_shield \"\"" + ShieldSelectorValue(nc) + "\"\")\"";
                    result += nc2;
                    startp += group.Length;
                }

                // Text after the last closing quote, including that quote, is appended as is.
                if (startp < value.Length)
                {
                    result += value.Substring(startp, value.Length - startp);
                }

                return result;
            }
            catch
            {
            }
            return value;
        }

        /// <summary>
        /// Refactoring expression.
        ///     Add $ to namevariable
        /// </summary>
        /// <param name="value">Выражение.</param>
        /// <param name="diagram">Диаграмма.</param>
        public override string FullRefactoringExpression(string value, DiagramInformation diagram)
        {
            // A value that is empty or made only of double quotes is returned unchanged. Otherwise
            // text outside quotes goes through RefactoringExpression, then variables are resolved.
            // If RefactoringVariables reports oneQuote, RefactoringVariablesTwoQuote runs as a
            // second pass.
            if (value.Trim('\"').Length == 0)
                return value;

            // Отформатируем выражение
            value = RefactoringExpression(value);

            bool oneQuote;
            value = RefactoringVariables(value, diagram, out oneQuote);
            if (oneQuote)
            {
                value = RefactoringVariablesTwoQuote(value, diagram);
            }
            return value;
        }

        /// <summary>
        /// Refactoring expression.
        ///     Shield $ && @ inside quotes.
        /// </summary>
        /// <param name="value">Выражение.</param>
        private string RefactoringExpression(string value)
        {
            // Scans the expression once, with f1 tracking a double-quoted span and f2 a
            // single-quoted one. Quote characters and everything inside a span are copied
            // unchanged. Characters outside any span are buffered in nc and passed through
            // RefactoringExpressionConsts when a quote opens or the input ends. For x + "a $b",
            // only x + is processed; "a $b" is copied.
            string res = "";

            try
            {
                string nc = "";
                int f1 = 0;
                int f2 = 0;
                for (int i = 0; i < value.Length; i++)
                {
                    #region Comparison if brackets are completed.

                    if (value[i] == '\"')
                    {
                        if (f1 == 0)
                        {
                            f1++;
                            if (nc.Length > 0)
                            {
                                res += RefactoringExpressionConsts(nc);
                            }

                            res += value[i];
                            nc = "";
                        }
                        else
                        {
                            f1--;
                            res += value[i];
                        }

                    }
                    else if (value[i] == '\'' && f1 == 0)
                    {
                        if (f2 == 0)
                        {
                            f2++;
                            if (nc.Length > 0)
                            {
                                res += RefactoringExpressionConsts(nc);
                            }

                            res += value[i];
                            nc = "";
                        }
                        else
                        {
                            f2--;
                            res += value[i];
                        }
                    }
                    else if (f1 == 0 && f2 == 0)
                    {
                        nc += value[i];
                    }
                    else
                    {
                        res += value[i];
                    }

                    #endregion
                }

                // Trailing unquoted text is processed here; an expression with no quotes at all is
                // processed as a whole.
                if (nc.Length > 0)
                {
                    // Save result
                    res += RefactoringExpressionConsts(nc);
                }
            }
            catch
            {
                // Any exception returns the input unchanged instead of a partly built result.
                return value;
            }

            return res;
        }

        /// <summary>
        /// Tokenizes the selector text with the shared Parser, which Reset must prepare first, and
        /// qualifies each $name token. Case-insensitive built-ins are left as they are: true,
        /// false, null, env, env:…, _, script:… and global:…. Global variables become
        /// $($script:name), and all other names become $($script:clsMain.name) for a diagram with
        /// class Main. Any exception returns the input unchanged.
        /// </summary>
        private string RefactoringSelectorVariables(string value, DiagramInformation diagram)
        {
            try
            {
                Parser.Reset(value);
                while (Parser.Next(out string w))
                {
                    if (string.IsNullOrEmpty(w))
                        continue;

                    if (w[0] == '$')
                    {
                        string v = w.TrimStart('$');

                        if (v.Length == 0)
                            continue;

                        if (v.ToLower() == "false")
                            continue;

                        if (v.ToLower() == "true")
                            continue;

                        if (v.ToLower() == "null")
                            continue;

                        if (v.ToLower() == "env")
                            continue;
                        if (v.ToLower().StartsWith("env:"))
                            continue;

                        if (v.ToLower() == "_")
                            continue;

                        if (v.ToLower().StartsWith("script:"))
                            continue;

                        if (v.ToLower().StartsWith("global:"))
                            continue;

                        // With Version100 every variable is treated as global. A global variable
                        // marked IsPrivate is left unqualified.
                        bool isglobal = (Version == FileRobotVersion.Version100);

                        // Global variables
                        RobotClasses.DiagramProperty gv = GetGlobalVariable(v);
                        if (gv != null)
                        {
                            if (gv.IsPrivate)
                                continue;

                            isglobal = true;
                        }

                        if (isglobal)
                        {
                            // Inserting after the leading $ wraps the name in a subexpression:
                            // $Total becomes $($script:Total).
                            w = w.Insert(1, "($script:");
                            w = w + ")";
                        }
                        else
                        {
                            // Local variables
                            diagram.GetPrivateVariable(v);
                            // A local variable is read through the diagram's script-level
                            // instance: $Total in class Main becomes $($script:clsMain.Total).
                            w = w.Insert(1, "($script:cls" + diagram.ClassName + ".");
                            w = w + ")";
                        }

                        Parser.Replace(w);
                    }
                }

                Parser.Replace("$$", "$");
                return Parser.ToString();
            }
            catch
            {
            }
            return value;
        }

        /// <summary>
        /// Получаем выражение при приостановке процесса.
        /// </summary>
        /// <param name="block"></param>
        /// <returns></returns>
        private string GetExpressionOnPause(BlockInformation block)
        {
            try
            {
                // Only the exact texts True or true enable a pause expression; any other text,
                // such as TRUE, gives an empty result.
                if (block.ItemCode.IsExpressionOnPause != "True" && block.ItemCode.IsExpressionOnPause != "true")
                    return "";

                string exp = block.ItemCode.ExpressionOnPause;
                if (string.IsNullOrEmpty(exp))
                    return "";

                // The expression is rewritten for the block's diagram, so its variables match the
                // names used in the generated class and global registrations.
                exp = FullRefactoringExpression(exp, block.Diagram);
                return exp;
            }
            catch
            {
            }
            return "";
        }
    }
}
