/*
 * Builds a toolbox block that starts the project's robot and writes it into a robot block library
 * XAML file. Processed deserializes the library and fills in missing DefaultValue entries. It
 * removes any earlier block with the same internal name, keeping that block's version and icon
 * paths. It then builds a fresh ToolboxItemSettings through a ClassToolbox wrapper: size and
 * names, five connectors, one property per robot input and output parameter, fixed control
 * properties, code from an embedded resource, and error-handling properties. Finally it appends
 * the block and overwrites the file. NewProperty both creates a property and appends it to the
 * block, so every property made here lands in the list in creation order.
 */
using DiagramDesigner.Models;
using DiagramDesigner.ViewModels;
using EditMyBlocks;
using static EditMyBlocks.XAML;
using Languages.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;

namespace DiagramDesigner
{
    // Результат работы класса - обновление "библиотека блоков\Robots\blocks_robot.xaml"
    //    В этом файле содержится блок, который запускает свой робот

    internal class ClassCreateRobotBlock : IDisposable
    {
        //
        // Библиотека блоков для роботов
        //
        private ResourceDictionary Data;

        /// <summary>
        /// Empty: implementing IDisposable only lets callers wrap an instance in a using block, and
        /// nothing is released.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Returns the block's display name on success, or null after logging the exception. The
        /// file is written only at the very end, so a failure at any earlier step leaves
        /// robotblocksfile unchanged.
        /// </summary>
        internal string Processed(string robotblocksfile, ProjectViewModel project)
        {
            try
            {
                string fullfilename = project.ProjectRobot.FullName;
                string RobotName = Path.GetFileNameWithoutExtension(project.ProjectRobot.Name);
                // The internal name is derived from the robot file name and is the key that finds
                // this robot's earlier block in the library. A renamed robot file therefore
                // produces a new block alongside the old one instead of replacing it.
                string InternalName = "RobotBlock" + RobotName.ToLetterOrDigit();
                string DisplayName = "Robot " + RobotName;
                string PathToImage = "ExternalToolboxes\\Image\\icon_RobotBlocks.png";
                string PathToToolboxImage = "ExternalToolboxes\\Image\\icon_RobotBlocks.png";
                if (project.Properties.RobotName.IsNotEmpty())
                {
                    DisplayName = project.Properties.RobotName;
                }

                // Data holds the whole library. Every ToolboxSettings group is kept and written
                // back, but only the first group is edited below.
                Data = EditMyBlocks.Serializer.Deserialize<ResourceDictionary>(File.ReadAllText(robotblocksfile, Encoding.UTF8));

                //Некоторые файлы XAML содержат Property без или с пустым значением в DefaultValue
                //В таких файлах может возникнуть ошибка при перемещении блока из библиотеки на диаграмму
                //Binding в Avalonia не срабатывает если в MarkupExtension указать null
                //Поэтому необходимо исключить появление таких свойств, это особенно актуально в блоках которые создаются автоматически
                //Например блоки роботов. В связи с тем, что это генерируемые блоки, то логично задать DefaultValue в пустое значение
                //Так как именно это значение и не содержится в файле XAML
                CorrectDataProperties();

                // First() throws on a library with no ToolboxSettings group, which ends in the
                // outer catch and returns null.
                ToolboxSettings toolboxSettings = Data.ToolboxSettings.First();

                //Найти в blocks_robot.xaml блок по внутреннему имени (ToolboxItemSettings.InternalName == InternalName)
                //Если такой блок существует, то запомнить его версию, значение пути к блоку и иконку, после чего он удаляется
                int version = 0;
                try
                {
                    int i = 0;
                    // The search walks by index, and the Count > 0 test only stops on an empty
                    // list. If no entry matches, indexing past the last entry throws and the empty
                    // catch ends the search, leaving version at 0 and the default icon paths.
                    while (toolboxSettings.ToolboxSettingsItemsSettings.ToolboxItemSettingsCollection.ToolboxItemSettings.Count > 0)
                    {
                        var block = toolboxSettings.ToolboxSettingsItemsSettings.ToolboxItemSettingsCollection.ToolboxItemSettings[i];
                        if (block.InternalName == InternalName)
                        {
                            version = block.Version.ToInt();
                            PathToImage = block.PathToImage;
                            PathToToolboxImage = block.PathToToolboxImage;
                            // Only the first match is removed, so the rebuilt block is added at
                            // the end of the list rather than at its old position. Its icon
                            // choices carry over to the new block.
                            toolboxSettings.ToolboxSettingsItemsSettings.ToolboxItemSettingsCollection.ToolboxItemSettings.RemoveAt(i);
                            break;
                        }
                        i++;
                    }
                }
                catch
                {
                }
                // The new block's version is the stored one plus one: a stored Version of 3 gives
                // 4, and a first build with no earlier block gives 1.
                version++;

                //Создать блок для запуска робота
                ToolboxItemSettings toolboxItemSettings = new ToolboxItemSettings();

                //Определить ToolboxItemSettings.ToolboxItemSettingsConnectorsSettings.ConnectorsSettingsCollection.ConnectorSettingsCollection
                //Связи/Линии к этому добавляется пять конекторов для завершения корректной работы
                ClassToolbox toolbox = new ClassToolbox(null)
                {
                    ToolboxItemSettings = toolboxItemSettings,
                };

                ClassAttributes attributes = toolbox.GetAttributes();
                // The display name, friendly name taken from the project description, a fixed 200
                // by 75 size and the computed version are set through the attributes object
                // obtained from the wrapper.
                attributes.DisplayName = DisplayName;
                attributes.FriendlyName = project.Properties.Description;
                attributes.Width = 200;
                attributes.Height = 75;
                attributes.Version = version;

                //Определить ToolboxItemSettings.PathStyle и ToolboxItemSettings.PathStyle_DragThumb
                //PathStyle используется для построения блока, PathStyle_DragThumb - когда блок перемещается

                //Определить ToolboxItemSettings.PathToImage - иконка диаграммы
                //Определить ToolboxItemSettings.PathToToolboxImage - иконка в панели переключения файлов, полагается равной размеру 16x16
                //Определить ToolboxItemSettings.ImageType и присвоить LeftImage

                toolboxItemSettings.InternalName = InternalName;
                // Boolean flags are stored as the strings "False" or "True" produced by
                // bool.ToString, not as bool values.
                toolboxItemSettings.Invisible = false.ToString();
                toolboxItemSettings.NoDelete = false.ToString();
                // The doubled braces in these interpolated strings produce single braces, so the
                // stored text is {StaticResource MyBlockRectangle}, a markup reference to a style
                // resource.
                toolboxItemSettings.PathStyle = $"{{StaticResource MyBlockRectangle}}";
                toolboxItemSettings.PathStyle_DragThumb = $"{{StaticResource MyBlockRectangle_DragThumb}}";
                toolboxItemSettings.PathToImage = PathToImage;
                toolboxItemSettings.PathToToolboxImage = PathToToolboxImage;
                toolboxItemSettings.ImageType = "LeftImage";
                toolboxItemSettings.Proportional = false.ToString();
                toolboxItemSettings.TextColor = "#FF000000";

                //Внести изменения в ToolboxItemSettings.ToolboxItemSettingsConnectorsSettings.ConnectorsSettingsCollection.ConnectorSettingsCollection.ConnectorSettings
                //При этом старые значения заменяются на новые
                //ConnectorType=Left,Top,Right,Bottom
                //ConnectorCaptions (название коннектора) - для упрощения не будут использоваться
                //ConnectorTooltips (всплывающий текст) - для упрощения не будут использоваться

                toolboxItemSettings.ToolboxItemSettingsConnectorsSettings = new ToolboxItemSettingsConnectorsSettings();
                toolboxItemSettings.ToolboxItemSettingsConnectorsSettings.ConnectorsSettingsCollection = new ConnectorsSettingsCollection();
                toolboxItemSettings.ToolboxItemSettingsConnectorsSettings.ConnectorsSettingsCollection.ConnectorSettings = new List<ConnectorSettings>();
                // The connector list is replaced with an empty one just before AddFiveConnection,
                // so the block holds only the connectors that call adds.
                toolbox.AddFiveConnection();

                //Определить ToolboxItemSettings.ToolboxItemSettingsProperties.PropertiesCollection.Property
                //В связи с тем, что блок робота является пол-ноценным блоком, необходимо задать значения всех существующих свойств

                toolboxItemSettings.ToolboxItemSettingsProperties = new ToolboxItemSettingsProperties();

                toolboxItemSettings.ToolboxItemSettingsProperties.PropertiesCollection = new XAML.PropertiesCollection();
                toolboxItemSettings.ToolboxItemSettingsProperties.PropertiesCollection.Property = new List<Property>();

                //Обязательно добавить ряд параметров, чтобы блок мог передавать свой вывод (аналог выходных параметров робота)
                //Создать список атрибутов и сохранить в блоке (для передачи аргументов)
                List<Argument> arguments = new List<Argument>();
                // Each input parameter becomes an editable Expression property under Main
                // properties, plus an In argument named with a leading $. For example, parameter
                // Count gives property Count and argument $Count.
                foreach (ParamObject param in project.Properties.InParams)
                {
                    Property property = this.NewProperty(toolboxItemSettings);
                    property.Name = param.Name;
                    property.Caption = param.Name;
                    property.Tooltip = param.Description;
                    property.CatalogName = "Main properties";
                    property.Type = "Expression";
                    property.Value = "";
                    property.EnumVariants = "";
                    property.Visible = "True";
                    property.DefaultValue = $"\"\"";
                    arguments.Add(new Argument { Name = $"${param.Name}", Direction = "In", Expression = "", Value = "" });
                }
                // Each output parameter becomes a Variable property whose value defaults to the
                // variable $Name, plus an Out argument with that same $Name.
                foreach (ParamObject param in project.Properties.OutParams)
                {
                    Property property = this.NewProperty(toolboxItemSettings);
                    property.Name = param.Name;
                    property.Caption = param.Name;
                    property.Tooltip = param.Description;
                    property.CatalogName = "Output";
                    property.Type = "Variable";
                    property.Value = $"${param.Name}";
                    property.EnumVariants = "";
                    property.Visible = "True";
                    property.DefaultValue = $"\"\"";
                    arguments.Add(new Argument { Name = $"${param.Name}", Direction = "Out", Expression = "", Value = "" });
                }


                // The fixed control properties below are added after all parameter properties, so
                // a robot parameter with the same name as one of them appears twice in the list.
                Property NameProcess = this.NewProperty(toolboxItemSettings);
                NameProcess.Name = "NameProcess";
                NameProcess.Caption = Resources.NameProcessCaption;
                NameProcess.Tooltip = Resources.NameProcessTooltip;
                NameProcess.CatalogName = "Custom properties";
                NameProcess.Type = "Expression";
                NameProcess.Value = $"";
                NameProcess.EnumVariants = "";
                NameProcess.Visible = "True";
                NameProcess.DefaultValue = $"\"\"";

                Property WaitForExit = this.NewProperty(toolboxItemSettings);
                WaitForExit.Name = "WaitForExit";
                WaitForExit.Caption = Resources.WaitForExitCaption;
                WaitForExit.Tooltip = Resources.WaitForExitTooltip;
                WaitForExit.CatalogName = "Custom properties";
                WaitForExit.Type = "Bool";
                // WaitForExit starts as True and WaitTime as 3600.
                WaitForExit.Value = $"True";
                WaitForExit.EnumVariants = "";
                WaitForExit.Visible = "True";
                WaitForExit.DefaultValue = $"\"\"";

                Property WaitTime = this.NewProperty(toolboxItemSettings);
                WaitTime.Name = "WaitTime";
                WaitTime.Caption = Resources.WaitTimeCaption;
                WaitTime.Tooltip = Resources.WaitTimeTooltip;
                WaitTime.CatalogName = "Custom properties";
                WaitTime.Type = "Expression";
                WaitTime.Value = "3600";
                WaitTime.EnumVariants = "";
                WaitTime.Visible = "True";
                WaitTime.DefaultValue = $"\"\"";

                Property ProcessArguments = this.NewProperty(toolboxItemSettings);
                ProcessArguments.Name = "ProcessArguments";
                ProcessArguments.Caption = "RobotBlockProcessArguments";
                ProcessArguments.Tooltip = "Don't change it! Arguments for starting the block";
                ProcessArguments.CatalogName = "Custom properties";
                ProcessArguments.Type = "Expression";
                // The argument list is serialized to JSON and HTML-encoded so its quotes become
                // &quot;, then wrapped in quotes to form a string expression. For example, one
                // input x yields a one-element array whose object has Name "$x" and Direction
                // "In".
                ProcessArguments.Value = $"\"{System.Web.HttpUtility.HtmlEncode(Newtonsoft.Json.JsonConvert.SerializeObject(arguments.ToArray()))}\"";
                ProcessArguments.EnumVariants = "";
                ProcessArguments.Visible = "True";
                ProcessArguments.DefaultValue = $"\"\"";

                // The robot file is read here, and the returned string is stored, quoted, in the
                // RobotData property. That property is marked invisible with Visible "False".
                string RobotData = ClassSystem.ToBase64File(fullfilename);

                Property IdRobot = this.NewProperty(toolboxItemSettings);
                IdRobot.Name = "RobotData";
                IdRobot.Caption = "RobotBlockRobotData";
                IdRobot.Tooltip = "Don't change it! Robot data in Base64 format";
                IdRobot.CatalogName = "Custom properties";
                IdRobot.Type = "Expression";
                IdRobot.Value = $"\"{RobotData}\"";
                IdRobot.EnumVariants = "";
                IdRobot.Visible = "False";
                IdRobot.DefaultValue = $"\"\"";

                Property RobotID = this.NewProperty(toolboxItemSettings);
                RobotID.Name = $"RobotID";
                RobotID.Caption = Resources.RobotIDCaption;
                RobotID.Tooltip = Resources.RobotIDTooltip;
                RobotID.CatalogName = "Output";
                RobotID.Type = "Variable";
                RobotID.Value = $"$RobotID";
                RobotID.EnumVariants = "";
                RobotID.Visible = "True";
                RobotID.DefaultValue = $"\"\"";

                Assembly a = Assembly.GetExecutingAssembly();
                string resourceName = "DiagramDesigner.Resources.defaultrobotblockcode.txt";
                // A missing resource gives a null stream, the StreamReader constructor then
                // throws, and Processed logs the error and returns null before touching the file.
                using (Stream stream = a.GetManifestResourceStream(resourceName))
                using (StreamReader reader = new StreamReader(stream))
                {
                    string FullCode = reader.ReadToEnd();
                    // The block's code text comes from the embedded defaultrobotblockcode.txt and
                    // is handed to the wrapper rather than written into the settings here.
                    toolbox.FullCode = FullCode;
                }

                // The four error-handling properties below are not visible controls of the robot
                // itself. Each offers Default, which defers to the diagram's Start block as the
                // tooltips describe.
                Property ErrorLevel = this.NewProperty(toolboxItemSettings);
                ErrorLevel.Name = "ErrorLevel";
                ErrorLevel.Caption = "Уровень обработки";
                ErrorLevel.Tooltip = "Выбор уровня обработки ошибок. Возможные значения: \"Default\" - по умолчанию; \"Ignore\" - ошибки игнорируются; \"Handle\" - ошибки обрабатываются. Если выбрано значение \"Default\", то будет использоваться значение блока \"Старт\" данной диаграммы";
                ErrorLevel.CatalogName = "Error processing";
                ErrorLevel.Type = "Enum";
                ErrorLevel.Value = $"Default";
                ErrorLevel.EnumVariants = "Default;Ignore;Handle";
                ErrorLevel.Visible = "True";
                ErrorLevel.DefaultValue = $"\"\"";

                Property ErrorDirection = this.NewProperty(toolboxItemSettings);
                ErrorDirection.Name = "ErrorDirection";
                ErrorDirection.Caption = "Направление выхода";
                ErrorDirection.Tooltip = "Выбор направления выхода из блока при возникновении ошибки. Возможные значения: \"Default\" - по умолчанию; \"Right / On Error\" - направо или по ошибке; \"Bottom\" - вниз. Данное свойство позволяет определить направление выхода при возникновении ошибок для блоков не содержащих коннектора \"Если ошибка\" (например блок \"Условие\"). Если выбрано значение \"Default\", то будет использоваться значение блока \"Старт\" данной диаграммы";
                ErrorDirection.CatalogName = "Error processing";
                ErrorDirection.Type = "Enum";
                ErrorDirection.Value = $"Default";
                ErrorDirection.EnumVariants = "Default;Right / On Error;Bottom";
                ErrorDirection.Visible = "True";
                ErrorDirection.DefaultValue = $"\"\"";

                Property ReportLevel = this.NewProperty(toolboxItemSettings);
                ReportLevel.Name = "ReportLevel";
                ReportLevel.Caption = "Уровень сообщений";
                ReportLevel.Tooltip = "Выбор уровня сообщений, которые будут выводить блоки при работе. Возможные значения: \"Default\" - по умолчанию; \"Release\" - вывод отключен; \"Debug\" - вывод основной информации; \"Detailed\" - вывод подробной информации. Если выбрано значение \"Default\", то будет использоваться значение блока \"Старт\" данной диаграммы";
                ReportLevel.CatalogName = "Error processing";
                ReportLevel.Type = "Enum";
                ReportLevel.Value = $"Default";
                ReportLevel.EnumVariants = "Default;Release;Debug;Detailed";
                ReportLevel.Visible = "True";
                ReportLevel.DefaultValue = $"\"\"";

                Property ErrorMessage = this.NewProperty(toolboxItemSettings);
                ErrorMessage.Name = "ErrorMessage";
                ErrorMessage.Caption = "Текст ошибки";
                ErrorMessage.Tooltip = "[Текст] Возвращает подробную информацию об ошибке в случае некорректного выполнения работы блока";
                ErrorMessage.CatalogName = "Error processing";
                ErrorMessage.Type = "Variable";
                ErrorMessage.Value = $"$ErrorMessage";
                ErrorMessage.EnumVariants = "";
                ErrorMessage.Visible = "True";
                ErrorMessage.DefaultValue = $"\"\"";

                //Если все созданные свойства существуют, удалить их чтобы потом добавить заново
                for (int i = 0; i < toolboxItemSettings.ToolboxItemSettingsProperties.PropertiesCollection.Property.Count; i++)
                {
                    var property1 = toolboxItemSettings.ToolboxItemSettingsProperties.PropertiesCollection.Property[i];
                    if (property1.Name == ErrorLevel.Name || property1.Name == ErrorDirection.Name || property1.Name == ReportLevel.Name || property1.Name == ErrorMessage.Name)
                    {
                        toolboxItemSettings.ToolboxItemSettingsProperties.PropertiesCollection.Property.RemoveAt(i);
                        i--;
                    }
                }

                toolboxItemSettings.ToolboxItemSettingsProperties.PropertiesCollection.Property.Add(ErrorLevel);
                toolboxItemSettings.ToolboxItemSettingsProperties.PropertiesCollection.Property.Add(ErrorDirection);
                toolboxItemSettings.ToolboxItemSettingsProperties.PropertiesCollection.Property.Add(ReportLevel);
                toolboxItemSettings.ToolboxItemSettingsProperties.PropertiesCollection.Property.Add(ErrorMessage);

                //Определить ToolboxItemSettings.ToolboxItemSettingsCodeSettings.CodeSettingsCollection.CodeSetting
                //Что бы ничего не указывать нужно добавить файл defaultrobotblockcode.txt

                toolbox.ChangeNameFunction();

                // The new block joins the first group only after all its parts are set, so a
                // failure above never leaves a half-built block in Data.
                toolboxSettings.ToolboxSettingsItemsSettings.ToolboxItemSettingsCollection.ToolboxItemSettings.Add(toolboxItemSettings);

                // The whole library, including untouched blocks, is serialized and overwrites the
                // file.
                var serialized = EditMyBlocks.Serializer.Serialize(Data);
                File.WriteAllBytes(robotblocksfile, serialized);

                return DisplayName;
            }
            catch (Exception exc)
            {
                App.cLog.Error(exc);
                return null;
            }
        }

        /// <summary>
        /// Creates any missing link in the properties container chain, then appends a new empty
        /// Property and returns it. Setting its fields afterwards edits the entry already in the
        /// list.
        /// </summary>
        private Property NewProperty(ToolboxItemSettings toolboxitemsettings)
        {
            if (toolboxitemsettings.ToolboxItemSettingsProperties == null)
            {
                toolboxitemsettings.ToolboxItemSettingsProperties = new ToolboxItemSettingsProperties();
            }
            if (toolboxitemsettings.ToolboxItemSettingsProperties.PropertiesCollection == null)
            {
                toolboxitemsettings.ToolboxItemSettingsProperties.PropertiesCollection = new XAML.PropertiesCollection();
            }
            if (toolboxitemsettings.ToolboxItemSettingsProperties.PropertiesCollection.Property == null)
            {
                toolboxitemsettings.ToolboxItemSettingsProperties.PropertiesCollection.Property = new List<Property>();
            }
            Property property = new Property();
            toolboxitemsettings.ToolboxItemSettingsProperties.PropertiesCollection.Property.Add(property);
            return property;
        }


        //Некоторые файлы XAML содержат Property без или с пустым значением в DefaultValue
        //В таких файлах может возникнуть ошибка при перемещении блока из библиотеки на диаграмму
        //Binding в Avalonia не срабатывает если в MarkupExtension указать null
        //Поэтому необходимо исключить появление таких свойств, это особенно актуально в блоках которые создаются автоматически
        //Например блоки роботов. В связи с тем, что это генерируемые блоки, то логично задать DefaultValue в пустое значение
        //Так как именно это значение и не содержится в файле XAML
        private void CorrectDataProperties()
        {
            try
            {
                // Walks every property of every block in every group. A group or block without a
                // properties collection throws and stops the whole pass, so later blocks keep
                // their empty defaults.
                foreach (ToolboxSettings tbs in Data.ToolboxSettings)
                {
                    foreach (ToolboxItemSettings tbi in tbs.ToolboxSettingsItemsSettings.ToolboxItemSettingsCollection.ToolboxItemSettings)
                    {
                        foreach (Property ppr in tbi.ToolboxItemSettingsProperties.PropertiesCollection.Property)
                        {
                            // Both null and empty values become the two-quote text "", the same
                            // default every property built in Processed uses.
                            if ( string.IsNullOrEmpty(ppr.DefaultValue))
                            {
                                ppr.DefaultValue = "\"\"";
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Serialized into the ProcessArguments property. The JsonProperty attributes fix the JSON
        /// keys as Name, Direction, Expression and Value whatever the serializer's naming settings.
        /// </summary>
        public class Argument
        {
            [Newtonsoft.Json.JsonProperty("Name")]
            public string Name { get; set; } = "";

            [Newtonsoft.Json.JsonProperty("Direction")]
            public string Direction { get; set; } = "In";

            [Newtonsoft.Json.JsonProperty("Expression")]
            public string Expression { get; set; } = "";

            [Newtonsoft.Json.JsonProperty("Value")]
            public string Value { get; set; } = "";
        }
    }
}
