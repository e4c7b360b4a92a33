/*
 * Turns extracted process diagrams into one PowerShell script for a Linux agent and writes it to
 * the path held in PSFileName. Every "*.process" file except "__app" is parsed first, and each
 * block's code template gets its property values, ids and pause expressions filled in. A header,
 * the global variable registrations, the pause checks and the run-time variables are then written.
 * Blocks are emitted by walking a work list from the start blocks along their connectors. Any
 * failure ends the run with PSFileName replaced by text beginning "ERROR".
 */
using static ProcessAgent.FileRobot.RobotClasses;
using System.Text;
using System.Text.RegularExpressions;

namespace ProcessAgent.FileRobot
{
    /// <summary>
    /// Генерация PS кода
    /// </summary>
    public class ClassFileRobot100 : ClassFileRobotBase
    {
        /// <summary>
        /// Maps a block FunctionName to its refactored pause expression. LoadDiagram fills it and
        /// InternalGeneratePS reads it once to build the pause checks; a later block with the same
        /// FunctionName overwrites an earlier entry.
        /// </summary>
        Dictionary<String, String> ExpressionOnPause = new();
        /// <summary>
        /// Accumulates the whole generated script in output order: version line, header, variable
        /// registrations, run-time variables, block functions, footer.
        /// </summary>
        StringBuilder PSCode = new();

        /// <summary>
        /// Work list of blocks still to emit, consumed from the front; GetCode appends each block
        /// reached through a connector, so the list grows while it is drained.
        /// </summary>
        List<BlockInformation> ProcessedBlocks = new();
        /// <summary>
        /// FunctionNames already written, used to emit each function once even when several
        /// connectors lead to the same block.
        /// </summary>
        List<string> SuccessBlocks = new List<string>();

        //Шапка файла
        string FileHeaderInc
        {
            // Reads the embedded resource again on every access; InternalGeneratePS reads it once.
            get
            {
                return ClassSystem.ReadEmbeddedResource("PSScripts.header100.inc");
            }
        }

        //Подвал файла
        string FileFooterInc
        {
            get
            {
                return ClassSystem.ReadEmbeddedResource("PSScripts.footer100.inc");
            }
        }


        /// <summary>
        /// Every early return leaves PSFileName holding an "ERROR..." message instead of a path, so
        /// callers must check that prefix rather than an exception.
        /// </summary>
        public override void InternalGeneratePS()
        {
            try
            {
                #region загрузим диаграммы
                // All diagrams must be loaded before anything is written, because
                // ExpressionOnPause and GlobalVariables are filled during loading and both are
                // used in the header.
                foreach (string fileProcess in Directory.GetFiles(PathExtract, "*.process", SearchOption.AllDirectories))
                {
                    string name = Path.GetFileNameWithoutExtension(fileProcess);
                    if (name == "__app")
                        continue;
                    // LoadDiagram returns an empty string on success and the exception message on
                    // failure, so any non-empty result stops generation.
                    string result = LoadDiagram(fileProcess);
                    if (!string.IsNullOrEmpty(result))
                    {
                        PSFileName = "ERROR: Error load xml '" + name + "': " + result;
                        return;
                    }
                }
                #endregion

                // A non-empty result is treated as the reason the Linux agent cannot run, and it
                // is both logged and reported through PSFileName.
                string testAgentLinux = CheckLinuxAvailable();
           

                if (ClassSystem.IsNotEmpty(testAgentLinux))
                {
                App.cLog.WriteProcessLog(testAgentLinux);
                PSFileName = "ERROR: " + testAgentLinux;
                return;

               
                }
                

                #region header

                // The version marker comes before the header text so it is the script's first
                // line.
                PSCode.AppendLine("[string]$__RobotFileVersion = \"100\";");
                PSCode.Append(FileHeaderInc);
                //Добавим регистрацию глобальных переменных
                foreach (RobotClasses.DiagramProperty diagramProperty in GlobalVariables)
                {
                    string resultRegisterValue = EscapeSingleQuoted(diagramProperty.DefaultValue);
                    // The default value goes inside single quotes, so any quote inside it is
                    // doubled to keep the literal intact.
                    string resultRegister = $"RegisterVariable -name \"{diagramProperty.Name}\" -type \"{diagramProperty.Type}\" -value '{resultRegisterValue}';";
                    PSCode.AppendLine(resultRegister);
                }
                #endregion

                #region Остановки

                // Builds one PowerShell if statement per block with a pause expression; the script
                // compares $blockid with each key.
                StringBuilder tmpOnPause = new StringBuilder();
                foreach (var item in ExpressionOnPause)
                {
                    // The generated check returns $true only when the expression evaluates truthy,
                    // and $false when it is falsy or throws, so a broken expression never pauses
                    // the run.
                    tmpOnPause.AppendLine("if($blockid -eq \"" + item.Key + "\") { try{ $res = (" + item.Value + "); if($res) { return $true; } else { return $false; } }catch{ return $false; } }");
                }
                // Only the text built so far is searched, so the {{ExpressionOnPause}} marker must
                // be in the header include; if it is absent, the pause checks are dropped without
                // notice.
                PSCode.Replace("{{ExpressionOnPause}}", tmpOnPause.ToString());
                #endregion

                #region Поиск стартового блока
                //Поиск стартового блока
                string startProcess = GetDiagramNameStart();
                if (startProcess == null)
                {
                    PSFileName = "ERROR:Error get app start element: " + startProcess;
                    return;
                }

                // Both this lookup and the Start block lookup below end generation with an error
                // text, because the script cannot set $__NextBlockID without a start block.
                DiagramInformation? startDiagram = GetDiagram2Name(startProcess);
                if (startDiagram == null)
                {
                    PSFileName = "ERROR:Error get app start element: " + startProcess;
                    return;
                }


                BlockInformation? startBlock = startDiagram.GetBlock("Start");
                if (startBlock == null)
                {
                    PSFileName = "ERROR:Not found block start: " + startProcess;
                    return;
                }
                #endregion

                #region блок запуска
                //По умолчанию это полный путь к файлу
                string _fileScriptName = ClassStartMode.NameFileScript;
                // An empty script name from the start mode falls back to the robot file name.
                if (ClassSystem.IsEmpty(_fileScriptName))
                {
                    _fileScriptName = NameFileRobot;
                }
                //Заменяем одинарные кавычки на двойные для хороших дел
                _fileScriptName = _fileScriptName.Replace("'", "''");

                PSCode.AppendLine("");
                // The values below are baked into the script as constants. Strings go in single
                // quotes, and those that can hold arbitrary text pass through EscapeSingleQuoted.
                PSCode.AppendLine("$__CurrentStartMode = " + ClassStartMode.GetModeInt + ";");
                PSCode.AppendLine("$__CurrentStartModeText = \"" + ClassStartMode.GetMode + "\";");
                // A C# bool prints as "True" or "False", so the leading $ produces the PowerShell
                // constants $True or $False; this setting defaults to false, while
                // DoNotStopDebugUntilStopBut below defaults to true.
                PSCode.AppendLine($"$__InterceptErrorsNormal = ${App.cSetting.GetBoolean("InterceptErrorsNormal", false)};");
                PSCode.AppendLine($"$__RobotGuid = '{App.cOrkest.OrkestrRobotId}';");
                PSCode.AppendLine($"$__JobGuid = '{App.cOrkest.consumeJobGUID}';");

                PSCode.AppendLine($"$__RobotVersion = '{App.GetVersion()}';");
                PSCode.AppendLine($"$__RobotFullVersion = '{App.GetFullVersion()}';");
                PSCode.AppendLine($"$__RobotPath = '{EscapeSingleQuoted(MainHelpers.Paths.FileRobot)}';");
                PSCode.AppendLine($"$__FileRobot = '{EscapeSingleQuoted(FileRobot)}';");
                PSCode.AppendLine($"$__WorkPath = '{EscapeSingleQuoted(MainHelpers.Paths.PathWorkData)}';");
                PSCode.AppendLine($"$__RobotArguments = '{EscapeSingleQuoted(ClassStartMode.RobotArguments)}';");
                PSCode.AppendLine($"$__OrchestratorV = '{App.cOrkest.OrchestratorV}';");
                PSCode.AppendLine($"$__OrchestratorLogin = '{EscapeSingleQuoted(App.cOrkest.OrchestratorLogin)}';");
                PSCode.AppendLine($"$__DoNotStopDebugUntilStopBut = ${App.cSetting.GetBoolean("DoNotStopDebugUntilStopBut", true)};");
                PSCode.AppendLine($"$__NameFileScript = '{_fileScriptName}';");
                // Both file times are written without quotes, so their text must already be a
                // valid PowerShell value.
                PSCode.AppendLine($"$__CreationTimeFileScript = {ClassStartMode.CreationTimeFileScript};");
                PSCode.AppendLine($"$__LastWriteTimeFileScript = {ClassStartMode.LastWriteTimeFileScript};");
                PSCode.AppendLine($"$__Language = '{MainHelpers.Paths.Language}';");
                // These platform flags are fixed for a Linux target, matching the
                // CheckLinuxAvailable check above.
                PSCode.AppendLine("$__IsWin = $false;");
                PSCode.AppendLine("$__IsLinux = $true;");
                PSCode.AppendLine($"$__DenyCodeExecution = ${ClassRegister.DenyCodeExecution};");
                PSCode.AppendLine($"$__ForceLog = ${ClassRegister.ForceLog};");
                PSCode.AppendLine($"$__ForceLogLevel = {ClassRegister.ForceLogLevel};");
                PSCode.AppendLine("$__SettingsKeys = '" + GetSettingsKeys() + "';");
                PSCode.AppendLine($"$__ProcessGuid = '{App.cOrkest.consumeProcessGUID}';");
                PSCode.AppendLine($"$__ProcessVersionGuid = '{App.cOrkest.consumeProcessVersionGUID}';");
                PSCode.AppendLine($"$__TotalBlockExecutionDelay = {Properties.TotalBlockExecutionDelay};");
                // Execution begins at the start block's function, whose name is InternalName
                // followed by block_id as set in LoadDiagram.
                PSCode.AppendLine($"$__NextBlockID = '{startBlock.FunctionName}';");
                // The end block list from the start block's own diagram is wrapped in @( ) so the
                // script always gets an array, even with zero or one entry.
                PSCode.AppendLine($"$__EndBlocksID = @({startBlock.Diagram.GetBlocksEnd()});");
                PSCode.AppendLine("");
                #endregion

                // The main start block is queued first, so its function comes before those of
                // other diagrams.
                ProcessedBlocks.Add(startBlock);

                #region блоки
                // The start block of every other diagram is queued too, so diagrams that no
                // connector reaches still get their entry function; a repeat would also be skipped
                // later through SuccessBlocks.
                foreach (DiagramInformation di in Diagrams)
                {
                    BlockInformation? s = di.GetBlock("Start");
                    if(s!=null)
                    if (!ProcessedBlocks.Contains(s))
                        ProcessedBlocks.Add(s);
                }

                // Front-to-back processing emits blocks roughly in the order they are reached from
                // the start blocks; the loop ends once GetCode stops adding blocks that are not
                // yet done.
                while (ProcessedBlocks.Count > 0)
                {
                    try
                    {
                        BlockInformation? block = ProcessedBlocks[0];
                        ProcessedBlocks.RemoveAt(0);

                        // Duplicates are normal because several connectors can point at one block,
                        // so the check is by FunctionName rather than by list entry.
                        if (SuccessBlocks.Contains(block.FunctionName))
                            continue;

                        // GetCode returns an empty string when the block has no template or an
                        // error occurs; such blocks are not added to SuccessBlocks and can be
                        // tried again if they are queued once more.
                        string code = GetCode(block);
                        if (string.IsNullOrEmpty(code))
                            continue;

                        // Blocks that start a background robot get extra argument-handling code,
                        // written just before their function, and the two #ProcessedRobotArguments
                        // markers in their own code are replaced with the matching fragments.
                        if (block.InternalName == "StartBackgroundRobot")
                        {
                            CodeRobotArguments? estr = GenerateCodeRobotArguments(block);
                            if (estr != null)
                            {
                                code = code.Replace("#ProcessedRobotArgumentsIn", estr.ProcessedRobotArgumentsIn);
                                code = code.Replace("#ProcessedRobotArgumentsOut", estr.ProcessedRobotArgumentsOut);
                                PSCode.AppendLine(estr.ProcessedRobotArgumentsInCode);
                                PSCode.AppendLine("");
                                PSCode.AppendLine(estr.ProcessedRobotArgumentsOutCode);
                                PSCode.AppendLine("");
                            }
                            PSCode.AppendLine("");
                        }

                        if (block.InternalName == "RDPRunScript")
                        {
                            CodeRobotArguments? estr = GenerateCodeRobotArguments(block);
                            if (estr != null)
                            {
                                code = code.Replace("#ProcessedRobotArgumentsIn", estr.ProcessedRobotArgumentsIn);
                                code = code.Replace("#ProcessedRobotArgumentsOut", estr.ProcessedRobotArgumentsOut);
                                PSCode.AppendLine(estr.ProcessedRobotArgumentsInCode);
                                PSCode.AppendLine("");
                                PSCode.AppendLine(estr.ProcessedRobotArgumentsOutCode);
                                PSCode.AppendLine("");
                            }
                            PSCode.AppendLine("");
                        }

                        // Any InternalName beginning with "RobotBlock" gets the same treatment,
                        // but its fragments come from GenerateCodeRobotBlock.
                        if (block.InternalName.StartsWith("RobotBlock"))
                        {
                            CodeRobotArguments? estr = GenerateCodeRobotBlock(block);
                            if (estr != null)
                            {
                                code = code.Replace("#ProcessedRobotArgumentsIn", estr.ProcessedRobotArgumentsIn);
                                code = code.Replace("#ProcessedRobotArgumentsOut", estr.ProcessedRobotArgumentsOut);
                                PSCode.AppendLine(estr.ProcessedRobotArgumentsInCode);
                                PSCode.AppendLine("");
                                PSCode.AppendLine(estr.ProcessedRobotArgumentsOutCode);
                                PSCode.AppendLine("");
                            }
                            PSCode.AppendLine("");
                        }


                        // In rebuild mode each finished block function is also kept in Functions.
                        if (IsRebuild)
                            Functions.Add(code);

                        PSCode.AppendLine(code);
                        PSCode.AppendLine("");

                        // A block is marked done only after its code is appended, so an exception
                        // before this point leaves it unmarked.
                        SuccessBlocks.Add(block.FunctionName);
                    }
                    catch
                    {

                    }
                }
                #endregion

                //Подвал
                PSCode.Append(FileFooterInc);
                // Encoding.UTF8 makes File.WriteAllText write a UTF-8 byte order mark at the start
                // of the script.
                File.WriteAllText(PSFileName, PSCode.ToString(), Encoding.UTF8);
            }
            catch (Exception ex)
            {
                App.cLog.WriteProcessLog(ex);
                // An exception outside the per-block loop overwrites the target path with the
                // error text, so nothing is written for this run.
                PSFileName = "ERROR:Critical error: " + ex.Message;
            }
        }

        /// <summary>
        /// Загрузка диаграммы
        /// </summary>
        /// <param name="fileProcess"></param>
        /// <returns></returns>
        string LoadDiagram(string fileProcess)
        {
            // Parses one diagram file and prepares every non-group item as a block: template
            // properties, ids and pause expressions are filled in here, so later steps only
            // resolve connectors.
            try
            {
                string name = Path.GetFileNameWithoutExtension(fileProcess);

                DiagramInformation diagram = new DiagramInformation();
                Diagrams.Add(diagram);

                diagram.Name = name;
                // The diagram goes into Diagrams before the XML is read, and its variables are
                // appended to GlobalVariables before any block is processed.
                diagram.Root = Serializer.Xml.Deserialize<Root>(File.ReadAllText(fileProcess, Encoding.UTF8));
                //Переменные
                GetRegisterVariable(diagram.Root);

                #region Обход блоков
                foreach (DesignerItem item in diagram.Root.DesignerItems.DesignerItem)
                {
                    if (ClassSystem.ToBoolean(item.IsGroup) == true)
                        continue;

                    item.Parent = diagram.Root;
                    // Each item's Content holds a second XML document with the block's template,
                    // properties and connector settings.
                    item.ItemCode = Serializer.Xml.Deserialize<ToolboxItemSettings>(item.Content);

                    BlockInformation block = new BlockInformation(diagram);
                    block.block_native_id = item.ID.ToLower();
                    block.Name = item.ItemCode.DisplayName;
                    block.InternalName = item.ItemCode.InternalName;
                    // FunctionName becomes both the PowerShell function name and the key that
                    // connectors, pause checks and the done list use.
                    block.FunctionName = block.InternalName + block.block_id;
                    block.ItemCode = item.ItemCode;
                    block.isEnabled = ClassSystem.ToBoolean(item.IsEnabled);

                    diagram.Blocks.Add(block);

                    //Корректирует код блоков для работы на автопилоте
                    block.CorrectPythonBlocksForAutopilot();

                    //Корректируем конкретные свойства кодов
                    ChangeCodeProperties(block);
                    //Меняем ID блока
                    ChangeID(block);
                    //Остановки
                    string expr = GetExpressionOnPause(block);
                    if (string.IsNullOrEmpty(expr))
                        continue;
                    // Only blocks with a non-empty pause expression get an entry, which keeps the
                    // generated check list short.
                    ExpressionOnPause[block.FunctionName] = expr;
                }
                #endregion

                //Возврат
                return "";
            }
            catch (Exception ex)
            {
                App.cLog.WriteProcessLog(ex);
                return ex.Message;
            }
        }

        /// <summary>
        /// Обработка свойств
        /// </summary>
        /// <param name="block"></param>
        private void ChangeCodeProperties(BlockInformation block)
        {
            // Fills each {{{Name}}} marker in the block template with the property's processed
            // value. It also collects $__Error.AddInVar and AddOutVar logging lines for parameters
            // with a caption. The block's code is stored only at the end, so any exception leaves
            // the template unchanged.
            try
            {
                string code = block.ItemCode.Code;

                List<string> ol = new List<string>();
                List<string> ol_err = new List<string>();

                #region свойства
                //Обходим их и меняем
                foreach (Property property in block.ItemCode.Properties.PropertiesCollection.Property)
                {
                    //Значение может быть пустым, тогда берем дефолтное значение
                    CorrectProperty(property);
                    // An empty value falls back to DefaultValue only when the default is
                    // non-empty; otherwise the value stays empty or null.
                    if (property.Value == null || property.Value.Length == 0)
                    {
                        if (property.DefaultValue != null && property.DefaultValue.Length > 0)
                            property.Value = property.DefaultValue;
                    }

                    string value = property.Value;

                    //Блок выражение
                    if (property.Type == "Expression")
                    {
                        // Configuration, RobotData and ProcessArguments expressions are copied
                        // unchanged; every other expression goes through
                        // FullRefactoringExpression.
                        if (property.Name != "Configuration" && property.Name != "RobotData" && property.Name != "ProcessArguments")
                        {
                            value = FullRefactoringExpression(value, block.Diagram);
                        }
                    }
                    //Переменные
                    else if (property.Type == "Variable")
                    {
                        // In the error-processing catalog the leading $ is dropped, giving a bare
                        // variable name.
                        if (property.CatalogName == "Error processing")
                        {
                            if (value.StartsWith("$"))
                                value = value.Substring(1);
                        }
                        else
                        {
                            //Префикс
                            if (value.StartsWith("$"))
                            {
                                // Other variables are moved to script scope: "$x" becomes
                                // "$script:x". An input that already reads "$script:x" first
                                // becomes "$script:script:x", and the next line turns it back into
                                // "$script:x".
                                value = value.Insert(1, "script:");
                                value = value.Replace("script:script:", "script:");
                            }
                        }
                    }
                    //Выбор объекта
                    else if (property.Type == "Selector")
                    {
                        // The generic Selector tags are renamed after the property, unless the
                        // property is marked NotReplace; for a property named Target,
                        // "<Selector>…</Selector>" becomes "<Target>…</Target>".
                        if (property.EnumVariants != "NotReplace")
                            value = value.Replace("<Selector>", "<" + property.Name + ">").Replace("</Selector>", "</" + property.Name + ">");

                        // Quoted parts of the selector are then wrapped by ShieldSelector.
                        value = ShieldSelector(value);
                    }

                    //Входные, выходные параметры
                    if (property.Caption != null)
                    {
                        // The logged name is the caption, or the property name when the caption is
                        // "{x:Null}" or empty.
                        string varName = property.Caption;
                        if (varName == "{x:Null}")
                            varName = property.Name;
                        if (ClassSystem.IsEmpty(varName))
                            varName = property.Name;
                        varName = RemoveQuote(varName);
                        if (property.CatalogName == "Output")
                        {
                            //Если это выходная переменная, то заменим на пустоту
                            string val = property.Value.Replace("$", "");
                            string tp = $"$__Error.AddOutVar(\"{varName}\", \"{val}\");";
                            ol_err.Add("try{" + tp + "}catch{}");
                        }
                        else
                                        if (property.CatalogName != "Error processing")
                        {
                            // Inputs are logged only for these four types and only when non-empty.
                            // Expression and Variable values go in as code, Bool gets a $ prefix
                            // ("True" becomes $True), and Enum values are quoted as text.
                            if (value.Length > 0)
                            {
                                if (property.Type == "Expression")
                                {
                                    string tp = $"$__Error.AddInVar(\"{varName}\", {value});";
                                    ol.Add("try{" + tp + "}catch{}");
                                }
                                else if (property.Type == "Variable")
                                {
                                    string tp = $"$__Error.AddInVar(\"{varName}\", {value});";
                                    ol.Add("try{" + tp + "}catch{}");
                                }
                                else if (property.Type == "Bool")
                                {
                                    string tp = $"$__Error.AddInVar(\"{varName}\", ${value});";
                                    ol.Add("try{" + tp + "}catch{}");
                                }
                                else if (property.Type == "Enum")
                                {
                                    string tp = $"$__Error.AddInVar(\"{varName}\", \"{value}\");";
                                    ol.Add("try{" + tp + "}catch{}");
                                }
                            }
                        }
                    }


                    string prName = "{{{" + property.Name + "}}}";
                    // Replacement ignores case, so {{{name}}} and {{{Name}}} both match.
                    code = code.Replace(prName, value, StringComparison.OrdinalIgnoreCase);

                    string prNameLength = "{{{" + property.Name + "Length}}}";
                    // The {{{NameLength}}} marker is not touched by the replacement above, because
                    // there "Length" comes between the name and the closing braces.
                    code = code.Replace(prNameLength, GetLengthValue(value), StringComparison.OrdinalIgnoreCase);
                }
                #endregion

                try
                {
                    // The collected logging lines are inserted only when the block has a
                    // ReportLevel of Detailed or Output, or when forced logging is at level 4.
                    RobotClasses.Property? isConfiguration = block.ItemCode.Properties.PropertiesCollection.Property.FirstOrDefault(p => p.Name == "ReportLevel");
                    if (isConfiguration != null)
                    {
                        if (isConfiguration.Value == "Detailed" || isConfiguration.Value == "Output" || (ClassRegister.ForceLog == true && ClassRegister.ForceLogLevel == 4))
                        {
                            if (ol.Count > 0 || ol_err.Count > 0)
                            {
                                // The lines go right after the first ");" that follows
                                // $__Error.AddConnectors. A template with that call at position 0,
                                // or with no later ");", gets no logging lines.
                                int pos = code.IndexOf("$__Error.AddConnectors");
                                if (pos > 0)
                                {
                                    int pos2 = code.IndexOf(");", pos);
                                    if (pos2 > 0)
                                    {
                                        pos2 += 2;

                                        string comm = "";

                                        // Input lines are added only for Detailed. Output lines
                                        // are added under the same condition as the outer check,
                                        // so Output level and forced level 4 log outputs only.
                                        if (isConfiguration.Value == "Detailed")
                                        {
                                            if (ol.Count > 0)
                                            {
                                                comm += string.Join(Environment.NewLine, ol) + Environment.NewLine;
                                            }
                                        }

                                        if (isConfiguration.Value == "Detailed" || isConfiguration.Value == "Output" || (ClassRegister.ForceLog == true && ClassRegister.ForceLogLevel == 4))
                                        {
                                            if (ol_err.Count > 0)
                                            {
                                                comm += string.Join(Environment.NewLine, ol_err) + Environment.NewLine;
                                            }
                                        }

                                        code = code.Insert(pos2, Environment.NewLine + comm);
                                    }
                                }
                            }
                        }
                    }
                }
                catch
                {
                }

                block.ItemCode.Code = code;

            }
            catch
            {

            }
        }

        /// <summary>
        /// Изменяем ID блока в коде
        /// </summary>
        /// <param name="block"></param>
        private void ChangeID(BlockInformation block)
        {
            try
            {
                string code = block.ItemCode.Code;

                // Replaces the id markers after property substitution, so they are also filled
                // inside values that came from properties.
                code = code.Replace("{{{block_id}}}", block.block_id);
                code = code.Replace("{{{block_native_id}}}", block.block_native_id);

                block.ItemCode.Code = code;
            }
            catch
            {
            }
        }

        string GetExpressionOnPause(BlockInformation block)
        {
            try
            {
                // Only the exact strings "True" and "true" enable the pause expression; any other
                // spelling or an empty expression returns "", which LoadDiagram treats as "no
                // pause".
                if (block.ItemCode.IsExpressionOnPause != "True" && block.ItemCode.IsExpressionOnPause != "true")
                    return "";

                string expr = block.ItemCode.ExpressionOnPause;
                if (string.IsNullOrEmpty(expr))
                    return "";

                expr = FullRefactoringExpression(expr, block.Diagram);

                return expr;
            }
            catch
            {

            }
            return "";
        }

        //Полное обработка выражения
        public override string FullRefactoringExpression(string value, DiagramInformation diagram)
        {
            // Values that are empty once surrounding double quotes are trimmed, such as "" or
            // "\"\"", are returned unchanged.
            if (value.Trim('"').Length == 0)
                return value;

            // Constants outside quotes are rewritten first, then variable references are resolved
            // against the diagram; the second output value is discarded.
            value = RefactoringExpression(value);
            value = RefactoringVariables(value, diagram, out _);

            return value;
        }
        /// <summary>
        /// Корректировка выражения
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public string RefactoringExpression(string value)
        {
            // Splits the expression into quoted and unquoted runs, copies quoted runs unchanged
            // and passes each unquoted run through RefactoringExpressionConsts. For example, a +
            // "b" + c becomes Consts("a + ") + "b" in quotes + Consts(" + c").
            string res = "";

            try
            {
                string text = "";

                // fla marks being inside double quotes and flb inside single quotes; single quotes
                // are counted only outside double quotes, so an apostrophe inside "…" stays plain
                // text.
                int fla = 0;
                int flb = 0;
                for (int i = 0; i < value.Length; i++)
                {
                    if (value[i] == '"')
                    {
                        if (fla == 0)
                        {
                            fla++;
                            // Pending unquoted text is flushed when a quote opens; a closing quote
                            // needs no flush, because quoted characters go straight to res.
                            if (text.Length > 0)
                                res += RefactoringExpressionConsts(text);
                            res += value[i];
                            text = "";
                        }
                        else
                        {
                            fla--;
                            res += value[i];
                        }
                        continue;
                    }

                    if (value[i] == '\'' && fla == 0)
                    {
                        if (flb == 0)
                        {
                            flb++;
                            if (text.Length > 0)
                                res += RefactoringExpressionConsts(text);
                            res += value[i];
                            text = "";
                        }
                        else
                        {
                            flb--;
                            res += value[i];
                        }
                        continue;
                    }

                    if (fla == 0 && flb == 0)
                        text += value[i];
                    else
                        res += value[i];
                }

                // Text after the last quote is flushed here; an expression with no quotes at all
                // is passed whole to RefactoringExpressionConsts.
                if (text.Length > 0)
                    res += RefactoringExpressionConsts(text);

                return res;
            }
            catch
            {

            }

            // If an exception occurs, the original expression is returned unchanged instead of a
            // partial result.
            return value;
        }

        /// <summary>
        /// Resolves the connector markers in a block's template into target FunctionNames and
        /// queues each target for emission, so this method drives the traversal in
        /// InternalGeneratePS. The stored template is not modified; only the returned text is.
        /// </summary>
        private string GetCode(BlockInformation block)
        {
            try
            {
                string code = block.ItemCode.Code;

                //Заменяем конекторы
                foreach (var con in block.ItemCode.ToolboxItemSettingsConnectorsSettings.ConnectorsSettingsCollection.ConnectorSettings)
                {
                    // Each orientation marker is renamed to a marker carrying the connector name,
                    // and orientation markers with no settings are then removed.
                    string tmpName = "{{{connector" + con.Orientation + "}}}";
                    if (code.Contains(tmpName))
                        code = code.Replace(tmpName, "{{{connector-" + con.Name + "}}}");
                }
                code = code.Replace("{{{connectorLeft}}}", "");
                code = code.Replace("{{{connectorTop}}}", "");
                code = code.Replace("{{{connectorRight}}}", "");
                code = code.Replace("{{{connectorBottom}}}", "");

                //Цикл по конекторам
                while (true)
                {
                    // Each pass handles one named connector marker and replaces every copy of it,
                    // so each distinct name is handled once; the loop ends when no marker is found
                    // and an empty string comes back.
                    string tekcon = ClassSystem.GetSubString(code, "{{{connector-", "}}}");
                    if (tekcon.Length == 0)
                        break;

                    string tekName = "{{{connector-" + tekcon + "}}}";
                    //Получаем итем подключенный к этом блоку
                    BlockInformation? _itemConnected = block.GetConnectedItem(tekcon);
                    if (_itemConnected == null)
                    {
                        code = code.Replace(tekName, "");
                        continue;
                    }

                    // The IsEnabledConnectedZero flag is passed on to the direct target before
                    // disabled blocks are skipped.
                    if (block.IsEnabledConnectedZero == true)
                        _itemConnected.IsEnabledConnectedZero = true;

                    // Disabled blocks are skipped by following GetEnabledConnectedItem until an
                    // enabled block is found; if the chain ends, the marker is removed and the
                    // connector leads nowhere.
                    while (_itemConnected != null && !_itemConnected.IsEnabled)
                        _itemConnected = _itemConnected.GetEnabledConnectedItem();

                    if (_itemConnected == null)
                    {
                        code = code.Replace(tekName, "");
                        continue;
                    }

                    code = code.Replace(tekName, _itemConnected.FunctionName);
                    // Only the enabled target is queued, so skipped disabled blocks get no
                    // function unless something else queues them.
                    ProcessedBlocks.Add(_itemConnected);
                }

                // Blocks whose InternalName begins with "MyBlock" get their resolved code adjusted
                // by CorrectMyBlockCode.
                if (block.InternalName.StartsWith("MyBlock"))
                {
                    block.CorrectMyBlockCode(ref code);
                }

                return code;
            }
            catch
            {

            }
            return "";
        }

        /// <summary>
        /// Приводит выбор объекта
        /// </summary>
        /// <param name="value"></param>
        private string ShieldSelector(string value)
        {
            // Wraps each double-quoted part of a selector in a call to _shield. An empty value,
            // "\"\"" or an empty <Selector /> gives "", so an empty selector leaves nothing in the
            // template.
            try
            {
                string res = "";
                if (value.Length == 0)
                    return "";
                if (value == "\"\"")
                    return "";
                if (value == "<Selector />")
                    return "";

                // The pattern matches quoted runs with no quote inside; group 1 is the text
                // between the quotes.
                MatchCollection match = Regex.Matches(value, "\"([^\"]*)\"");

                int st = 0;
                foreach (Match match2 in match)
                {
                    Group gr = match2.Groups[1];

                    // The copied prefix runs up to the group start, so it keeps the opening quote.
                    // The cursor then skips the group, leaving the closing quote for the next
                    // prefix or the tail. Thus name="x" becomes name=""$(_shield ""V"")"", where V
                    // is ShieldSelectorValue("x").
                    string str1 = value.Substring(st, gr.Index - st);
                    res += str1;
                    st += str1.Length;

                    string newSel = $"\"$(_shield \"\"" + ShieldSelectorValue(gr.Value) + "\"\")\"";
                    res += newSel;
                    st += gr.Length;
                }

                //Если остался хвост
                if (st < value.Length)
                {
                    res += value.Substring(st, value.Length - st);
                }

                return res;
            }
            catch
            {

            }
            return value;
        }

        /// <summary>
        /// Экранирование значения для строки PowerShell в одинарных кавычках
        /// </summary>
        private static string EscapeSingleQuoted(string? value)
        {
            // Null and empty both give an empty literal.
            if (string.IsNullOrEmpty(value))
                return "";
            // PowerShell also treats the typographic single quotes U+2018, U+2019, U+201A and
            // U+201B as quote marks, so each is doubled along with the plain one; for example
            // "it's" becomes "it''s".
            return value.Replace("'", "''")
                .Replace("\u2018", "\u2018\u2018")
                .Replace("\u2019", "\u2019\u2019")
                .Replace("\u201A", "\u201A\u201A")
                .Replace("\u201B", "\u201B\u201B");
        }

        private void GetRegisterVariable(Root root)
        {
            try
            {
                // Diagrams without properties add nothing.
                if (root.Properties == null || root.Properties.DiagramProperty == null)
                    return;

                foreach (DiagramProperty item in root.Properties.DiagramProperty)
                {
                    // Properties are added as they are, with no check for duplicates, so a name
                    // defined in two diagrams produces two RegisterVariable lines in the header.
                    GlobalVariables.Add(item);
                }                
            }
            catch
            {

            }
        }
    }
}
