/*
 * Loads a XAML resource dictionary from a UTF-8 file or from the embedded default template, and
 * writes it back to disk, copying the existing file to a numbered backup first. ClassData owns the
 * deserialized tree in Data, and GetCategory wraps the first ToolboxSettings in that tree in a
 * ClassCategory. ClassCategory builds ClassToolbox wrappers over that section's item list and
 * adds, removes and reorders items in it. Both classes work on the same objects inside Data, so
 * any edit made through a category is written out by ClassData.SaveFile. Data must be loaded
 * before GetCategory returns anything but null. Most methods swallow exceptions silently; only
 * SaveFile(string) passes them on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using static EditMyBlocks.XAML;

namespace EditMyBlocks
{


    public class ClassData : INotifyPropertyChanged
    {
        /// <summary>
        /// Root of the loaded document; null until LoadFile or LoadDefaultData succeeds, which is
        /// what IsNull reports.
        /// </summary>
        public XAML.ResourceDictionary Data = null;

        /// <summary>
        /// Target path for SaveFile and SaveFileWithoutBackup; LoadFile sets it only after
        /// deserialization succeeds, so a failed load keeps the previous path.
        /// </summary>
        public string FileName = "";

        /// <summary>
        /// Supplies BackupPath to SaveBackup; if it is null, the resulting exception is swallowed
        /// and no backup is made.
        /// </summary>
        public ClassMain Program = null;

        /// <summary>
        /// Next backup suffix to try. It only grows and persists across saves, so each search
        /// resumes from the last number used instead of rescanning from 1.
        /// </summary>
        private int LastBackupIndex=1;

        public bool IsNull
        {
            get
            {
                return Data == null;
            }
        }

        public string Name
        {
            get { return Path.GetFileNameWithoutExtension(FileName); }
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Reads and deserializes the file, fills empty default values, and only then records the
        /// path. If reading or deserializing throws, Data and FileName keep their old values and
        /// the exception is returned inside the Error.
        /// </summary>
        public Error LoadFile(string fileName)
        {
            try
            {
                Data = Serializer.Deserialize<XAML.ResourceDictionary>(File.ReadAllText(fileName,System.Text.Encoding.UTF8));

                CorrectDataProperties();

                FileName=fileName; return new Error(false);
            }
            catch (Exception e)
            {
                return new Error(e);
            }
        }

        /// <summary>
        /// Walks every property of every item in every ToolboxSettings and replaces a null or empty
        /// DefaultValue with a pair of quote characters. A null collection anywhere ends the walk
        /// through the swallowed exception, leaving later properties unchanged.
        /// </summary>
        private void CorrectDataProperties()
        {
            try
            {
                foreach (XAML.ToolboxSettings toolboxsettings in Data.ToolboxSettings)
                {
                    foreach (ToolboxItemSettings toolboxitemsettings in toolboxsettings.ToolboxSettingsItemsSettings.ToolboxItemSettingsCollection.ToolboxItemSettings)
                    {
                        foreach (XAML.Property property in toolboxitemsettings.ToolboxItemSettingsProperties.PropertiesCollection.Property)
                        {
                            if (string.IsNullOrEmpty(property.DefaultValue))
                            {
                                property.DefaultValue = "\"\"";
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Replaces Data with the embedded template and adopts the given path, which may not exist
        /// yet. Unlike LoadFile it does not normalize default values. On failure Data and FileName
        /// are left as they were.
        /// </summary>
        public void LoadDefaultData(string fileName)
        {
            try
            {
                Data = Serializer.Deserialize<XAML.ResourceDictionary>(ClassSystem.ReadResource("defaulttemplate.xaml"));

                FileName = fileName;
            }
            catch { }
        }

        /// <summary>
        /// Merges another file into this one by appending the item list of its first
        /// ToolboxSettings to the current first ToolboxSettings. Other sections of the appended
        /// file are ignored. If the current data has no ToolboxSettings, nothing is merged. If the
        /// appended file has none, the null reference is swallowed. Every error is silent.
        /// </summary>
        internal void AppendFile(string fileName)
        {
            try
            {
                XAML.ResourceDictionary NewData = new XAML.ResourceDictionary();
                XAML.ResourceDictionary Data2;

                XAML.ToolboxSettings toolboxsettings1;
                XAML.ToolboxSettings toolboxsettings2;

                NewData = Serializer.Deserialize<XAML.ResourceDictionary>(File.ReadAllText(fileName,System.Text.Encoding.UTF8));
                Data2 = Data;

                toolboxsettings1 = NewData.ToolboxSettings.FirstOrDefault();
                toolboxsettings2 = Data2.ToolboxSettings.FirstOrDefault();
                if (toolboxsettings2 == null)
                {
                    return;
                }
                toolboxsettings2.ToolboxSettingsItemsSettings.ToolboxItemSettingsCollection.ToolboxItemSettings.AddRange(toolboxsettings1.ToolboxSettingsItemsSettings.ToolboxItemSettingsCollection.ToolboxItemSettings);

                // Appended items may reuse internal names already in the list, so clashes are
                // renamed right after the merge.
                CorrectDuplicateBlocks();
            }
            catch { }
        }
        /// <summary>
        /// Compares every pair (i, j) with i &lt; j and renames the later item of a clashing pair,
        /// so the first occurrence keeps its name. For example, with names A, B, A, the third item
        /// gets a generated name and its function name is updated through ChangeNameFunction. Does
        /// nothing when there is no category.
        /// </summary>
        public void CorrectDuplicateBlocks()
        {
            try
            {
                ClassCategory category = GetCategory();

                if (category == null)
                {
                    return;
                }

                // Wrappers share the underlying ToolboxItemSettings objects, so renaming through
                // them writes straight into Data.
                List<ClassToolbox> Toolbox = category.GetToolbox().ToList();

                for(int i = 0;i < Toolbox.Count;i++)
                {
                    ClassToolbox Toolbox1 = Toolbox[i];

                    for(int j = i + 1;j < Toolbox.Count();j++)
                    {
                        ClassToolbox Toolbox2 = Toolbox[j];

                        if (Toolbox1.ToolboxItemSettings.InternalName == Toolbox2.ToolboxItemSettings.InternalName)
                        {
                            Toolbox2.ToolboxItemSettings.InternalName = category.ToolboxSettings.ToolboxSettingsItemsSettings.ToolboxItemSettingsCollection.GenerateInternalName();
                            Toolbox2.ChangeNameFunction();
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Empties the item list of the first ToolboxSettings only; styles and any other sections
        /// are left intact.
        /// </summary>
        internal void Clear()
        {
            if(Data == null)
            {
                return;
            }
            try
            {
                XAML.ToolboxSettings NewSettings;
                NewSettings = Data.ToolboxSettings.FirstOrDefault();
                if (NewSettings == null)
                {
                    return;
                }

                NewSettings.ToolboxSettingsItemsSettings.ToolboxItemSettingsCollection.ToolboxItemSettings.Clear();
            }
            catch { }
        }

        /// <summary>
        /// Builds a new wrapper on every call instead of caching one. Returns null when Data is
        /// null or has no ToolboxSettings. The wrapper holds the same ToolboxSettings object, so
        /// its edits land in Data.
        /// </summary>
        public ClassCategory GetCategory()
        {
            ClassCategory newCategory = null;

            if (Data == null)
            {
                return newCategory;
            }

            try
            {
                XAML.ToolboxSettings NewSettings;
                NewSettings = Data.ToolboxSettings.FirstOrDefault();
                if (NewSettings == null)
                {
                    return newCategory;
                }

                newCategory = new ClassCategory(this);
                newCategory.ToolboxSettings = NewSettings;
            }
            catch { }

            return newCategory;
        }

        /// <summary>
        /// Collects the keys of styles that have BasedOn set, formatted as StaticResource
        /// references. The two nested tests together keep only "_DragThumb" keys when isDragThumb
        /// is true, and only other keys when it is false. For example, from "MyBlockRectangle" and
        /// "MyBlockRectangle_DragThumb", false yields the first and true the second. A null key
        /// throws, and the entries collected so far are returned.
        /// </summary>
        internal List<string> GetPathStyle(bool isDragThumb)
        {
            List<string> PathStyle = new List<string>();

            if (Data == null)
            {
                return PathStyle;
            }

            try
            {
                foreach (XAML.Style style in Data.Style)
                {
                    string Key = style.Key;

                    if (style.BasedOn != null)
                    {
                        if (!Key.Contains("_DragThumb") || isDragThumb)
                        {
                            if (!(!Key.Contains("_DragThumb") && isDragThumb))
                            {
                                PathStyle.Add("{StaticResource " + Key + "}");
                            }
                        }
                    }
                }
            }
            catch { }

            return PathStyle;
        }

        /// <summary>
        /// The backup has to run before the write, because it copies the file still on disk;
        /// reversing the order would back up the new content instead of the old.
        /// </summary>
        public void SaveFile()
        {
            SaveBackup();
            SaveFile(FileName);
        }

        /// <summary>
        /// Copies the current file to BackupPath as "&lt;name&gt; &lt;n&gt;.xaml", using the lowest
        /// free n at or above LastBackupIndex, and creates the folder if needed. It is skipped when
        /// the file does not exist yet or the path is empty. Errors are swallowed so the save
        /// itself still goes ahead.
        /// </summary>
        private void SaveBackup()
        {
            try
            {
                if (!File.Exists(FileName))
                {
                    return;
                }
                string BackupPath = Program.BackupPath;

                if (BackupPath.Length == 0)
                {
                    return;
                }

                if (!Directory.Exists(BackupPath))
                {
                    Directory.CreateDirectory(BackupPath);
                }
                string BackupFile = Path.Combine(BackupPath, Path.GetFileNameWithoutExtension(FileName) + " " + LastBackupIndex.ToString()+".xaml");
                
                // For example, if "Flow 1.xaml" and "Flow 2.xaml" already exist, the index
                // advances to 3 and "Flow 3.xaml" is written.
                while(File.Exists(BackupFile))
                {
                    LastBackupIndex++;
                    BackupFile = Path.Combine(BackupPath, Path.GetFileNameWithoutExtension(FileName) + " " + LastBackupIndex.ToString() + ".xaml");
                }
                
                File.Copy(FileName, BackupFile);
            }
            catch { }
        }

        /// <summary>
        /// Overwrites FileName without making a backup copy of the previous content.
        /// </summary>
        public void SaveFileWithoutBackup()
        {
            SaveFile(FileName);
        }

        /// <summary>
        /// Write errors are passed on to the caller.
        /// </summary>
        public void SaveFile(string fileName)
        {
            try
            {
                // Serializes the whole tree and overwrites the target file with the returned
                // bytes.
                byte[] fileData = Serializer.Serialize<XAML.ResourceDictionary>(Data);

                File.WriteAllBytes(fileName, fileData);
            }
            catch { throw; }
        }

        /// <summary>
        /// Creates any missing container on the path down to the property list, appends a blank
        /// Property and returns it. The list holds that same object, so the caller's later
        /// assignments show up in the saved data.
        /// </summary>
        internal XAML.Property NewProperty(XAML.ToolboxItemSettings toolboxitemsettings)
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
                toolboxitemsettings.ToolboxItemSettingsProperties.PropertiesCollection.Property = new List<XAML.Property>();
            }
            XAML.Property NewProperty = new XAML.Property();

            toolboxitemsettings.ToolboxItemSettingsProperties.PropertiesCollection.Property.Add(NewProperty);

            return NewProperty;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the given name; does nothing when there are no subscribers.
        /// </summary>
        internal void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

    }

    /// <summary>
    /// View over one ToolboxSettings section belonging to Parent; it holds no copy of the items and
    /// edits the list inside Parent.Data directly.
    /// </summary>
    public class ClassCategory
    {
        public readonly ClassData Parent;

        public string Caption { get; set; } = "";

        public string Version { get; set; } = "";

        /// <summary>
        /// Assigned by GetCategory after construction. While it is null, ToString and GetToolbox
        /// return empty results, and the other members throw.
        /// </summary>
        public XAML.ToolboxSettings ToolboxSettings;

        public ClassCategory(ClassData parent)
        {
            Parent = parent;
        }

        public string FileName
        {
            get
            {
                return Parent.FileName;
            }
        }

        public string Name
        {
            get {return Path.GetFileNameWithoutExtension( FileName); }
        }

        public override string ToString()
        {
            if(ToolboxSettings == null)
            {
                return "";
            }
            return ToolboxSettings.Name;
        }

        /// <summary>
        /// Returns fresh wrappers that share the stored item objects. It returns an empty list when
        /// ToolboxSettings is null, or when a null link in the chain makes the loop throw before
        /// any item is added.
        /// </summary>
        public IEnumerable<ClassToolbox> GetToolbox()
        {
            List< ClassToolbox> NewCategories = new List< ClassToolbox>();
            if(ToolboxSettings == null)
            {
                return NewCategories;
            }
            try
            {
                foreach (XAML.ToolboxItemSettings item in ToolboxSettings.ToolboxSettingsItemsSettings.ToolboxItemSettingsCollection.ToolboxItemSettings)
                {
                    NewCategories.Add(new ClassToolbox(this) { ToolboxItemSettings = item });
                }
            }
            catch { }

            return NewCategories;
        }

        /// <summary>
        /// Builds a complete new block and appends it. index is the current count plus one, so with
        /// 3 items the new block is named "My block 4".
        /// </summary>
        internal void AddToolbox()
        {
            int index = ToolboxSettings.ToolboxSettingsItemsSettings.ToolboxItemSettingsCollection.ToolboxItemSettings.Count+1;

            ToolboxItemSettings newToolboxItemSettings = new ToolboxItemSettings();
            ClassToolbox toolbox = new ClassToolbox(this) { ToolboxItemSettings = newToolboxItemSettings };

            ClassAttributes attributes=toolbox.GetAttributes();

            attributes.DisplayName = "My block " + index.ToString();
            attributes.FriendlyName = "My block " + index.ToString();
            attributes.Width = 200;
            attributes.Height = 75;
            attributes.Version = 1;

            // Generated from the collection before the new item is added, so the name is checked
            // against the existing items only.
            toolbox.ToolboxItemSettings.InternalName = ToolboxSettings.ToolboxSettingsItemsSettings.ToolboxItemSettingsCollection.GenerateInternalName();
            toolbox.ToolboxItemSettings.Invisible="False";
            toolbox.ToolboxItemSettings.NoDelete = "False";
            toolbox.ToolboxItemSettings.PathStyle = "{StaticResource MyBlockRectangle}";
            toolbox.ToolboxItemSettings.PathStyle_DragThumb = "{StaticResource MyBlockRectangle_DragThumb}";
            toolbox.ToolboxItemSettings.PathToImage = @"ExternalToolboxes\Image\icon_MyBlocks.png";
            toolbox.ToolboxItemSettings.PathToToolboxImage = @"ExternalToolboxes\Image\icon_MyBlocks.png";
            toolbox.ToolboxItemSettings.ImageType="LeftImage";
            toolbox.ToolboxItemSettings.Proportional="False";
            toolbox.ToolboxItemSettings.TextColor="#FF000000";
            toolbox.FullCode = ClassSystem.ReadResource("defaultcode.txt");


            // The connector list is created here, before AddFiveConnection is called on the
            // wrapper.
            newToolboxItemSettings.ToolboxItemSettingsConnectorsSettings =new ToolboxItemSettingsConnectorsSettings();
            newToolboxItemSettings.ToolboxItemSettingsConnectorsSettings.ConnectorsSettingsCollection = new ConnectorsSettingsCollection();
            newToolboxItemSettings.ToolboxItemSettingsConnectorsSettings.ConnectorsSettingsCollection.ConnectorSettings=new List<ConnectorSettings>();

            toolbox.AddFiveConnection();

            // The property list is set up empty so AddErrorsProperties starts from a known state.
            newToolboxItemSettings.ToolboxItemSettingsProperties = new ToolboxItemSettingsProperties();
            newToolboxItemSettings.ToolboxItemSettingsProperties.PropertiesCollection = new XAML.PropertiesCollection();
            newToolboxItemSettings.ToolboxItemSettingsProperties.PropertiesCollection.Property = new List<XAML.Property>();

            AddErrorsProperties(newToolboxItemSettings);

            toolbox.ChangeNameFunction();

            // Added last, so the count-based index and the generated name above are worked out
            // from the list without this block.
            ToolboxSettings.ToolboxSettingsItemsSettings.ToolboxItemSettingsCollection.ToolboxItemSettings.Add(newToolboxItemSettings);
        }

        /// <summary>
        /// Same as ClassData.NewProperty: creates missing containers, appends a blank Property and
        /// returns it for the caller to fill.
        /// </summary>
        internal XAML.Property NewProperty(XAML.ToolboxItemSettings toolboxitemsettings)
        {
            if(toolboxitemsettings.ToolboxItemSettingsProperties==null)
            {
                toolboxitemsettings.ToolboxItemSettingsProperties=new ToolboxItemSettingsProperties();
            }
            if (toolboxitemsettings.ToolboxItemSettingsProperties.PropertiesCollection == null)
            {
                toolboxitemsettings.ToolboxItemSettingsProperties.PropertiesCollection = new XAML.PropertiesCollection();
            }
            if (toolboxitemsettings.ToolboxItemSettingsProperties.PropertiesCollection.Property == null)
            {
                toolboxitemsettings.ToolboxItemSettingsProperties.PropertiesCollection.Property = new List<XAML.Property>();
            }
            XAML.Property NewProperty = new XAML.Property();

            toolboxitemsettings.ToolboxItemSettingsProperties.PropertiesCollection.Property.Add(NewProperty);

            return NewProperty;
        }

        /// <summary>
        /// Gives a block the four "Error processing" properties. Each NewProperty call already
        /// appends its property, and the loop below then removes every property with one of the
        /// four names, both the new ones and any older copies. Re-adding them at the end leaves
        /// exactly one of each, last in the list. For example, [X, old ErrorLevel] becomes [X, old,
        /// E1..E4], then [X], then [X, E1, E2, E3, E4].
        /// </summary>
        private void AddErrorsProperties(ToolboxItemSettings toolboxitemsettings)
        {
            XAML.Property errors_property1 = NewProperty(toolboxitemsettings);
            errors_property1.Name = "ErrorLevel";
            errors_property1.Caption = "Уровень обработки";
            errors_property1.Tooltip = "Выбор уровня обработки ошибок. Возможные значения: \"Default\" - по умолчанию; \"Ignore\" - ошибки игнорируются; \"Handle\" - ошибки обрабатываются. Если выбрано значение \"Default\", то будет использоваться значение блока \"Старт\" данной диаграммы";
            errors_property1.CatalogName = "Error processing";
            errors_property1.Type = "Enum";
            errors_property1.Value = "Default";
            // EnumVariants is a semicolon-separated list of choices; Value "Default" is the first
            // of them.
            errors_property1.EnumVariants = "Default;Ignore;Handle";
            errors_property1.Visible="True";
            errors_property1.DefaultValue = "\"\"";

            XAML.Property errors_property2 = NewProperty(toolboxitemsettings);
            errors_property2.Name = "ErrorDirection";
            errors_property2.Caption = "Направление выхода";
            errors_property2.Tooltip = "Выбор направления выхода из блока при возникновении ошибки. Возможные значения: \"Default\" - по умолчанию; \"Right / On Error\" - направо или по ошибке; \"Bottom\" - вниз. Данное свойство позволяет определить направление выхода при возникновении ошибок для блоков не содержащих коннектора \"Если ошибка\" (например блок \"Условие\"). Если выбрано значение \"Default\", то будет использоваться значение блока \"Старт\" данной диаграммы";
            errors_property2.CatalogName = "Error processing";
            errors_property2.Type = "Enum";
            errors_property2.Value = "Default";
            errors_property2.EnumVariants = "Default;Right / On Error;Bottom";
            errors_property2.Visible = "True";
            errors_property2.DefaultValue = "\"\"";

            XAML.Property errors_property3 = NewProperty(toolboxitemsettings);
            errors_property3.Name = "ReportLevel";
            errors_property3.Caption = "Уровень сообщений";
            errors_property3.Tooltip = "Выбор уровня сообщений, которые будут выводить блоки при работе. Возможные значения: \"Default\" - по умолчанию; \"Release\" - вывод отключен; \"Debug\" - вывод основной информации; \"Detailed\" - вывод подробной информации. Если выбрано значение \"Default\", то будет использоваться значение блока \"Старт\" данной диаграммы";
            errors_property3.CatalogName = "Error processing";
            errors_property3.Type = "Enum";
            errors_property3.Value = "Default";
            errors_property3.EnumVariants = "Default;Release;Debug;Detailed";
            errors_property3.Visible = "True";
            errors_property3.DefaultValue = "\"\"";

            XAML.Property errors_property4 = NewProperty(toolboxitemsettings);
            errors_property4.Name = "ErrorMessage";
            errors_property4.Caption = "Текст ошибки";
            errors_property4.Tooltip = "[Текст] Возвращает подробную информацию об ошибке в случае некорректного выполнения работы блока";
            errors_property4.CatalogName = "Error processing";
            // Unlike the three enum properties, this one has no variants; its value is the text
            // "$ErrorMessage".
            errors_property4.Type = "Variable";
            errors_property4.Value = "$ErrorMessage";
            errors_property4.EnumVariants = "";
            errors_property4.Visible = "True";
            errors_property4.DefaultValue = "\"\"";

            for (int j = 0; j < toolboxitemsettings.ToolboxItemSettingsProperties.PropertiesCollection.Property.Count; j++)
            {
                XAML.Property prop = toolboxitemsettings.ToolboxItemSettingsProperties.PropertiesCollection.Property[j];

                if (prop.Name == errors_property1.Name || prop.Name == errors_property2.Name || prop.Name == errors_property3.Name || prop.Name == errors_property4.Name)
                {
                    // Decrementing j after RemoveAt makes the loop check the element that shifted
                    // into slot j; without it, adjacent matches would be skipped.
                    toolboxitemsettings.ToolboxItemSettingsProperties.PropertiesCollection.Property.RemoveAt(j);
                    j--;
                }
            }

            toolboxitemsettings.ToolboxItemSettingsProperties.PropertiesCollection.Property.Add(errors_property1);
            toolboxitemsettings.ToolboxItemSettingsProperties.PropertiesCollection.Property.Add(errors_property2);
            toolboxitemsettings.ToolboxItemSettingsProperties.PropertiesCollection.Property.Add(errors_property3);
            toolboxitemsettings.ToolboxItemSettingsProperties.PropertiesCollection.Property.Add(errors_property4);
        }

        /// <summary>
        /// Attaches an existing wrapper to this category and appends its settings. With
        /// checkExists, it returns without adding if any item already has identical code InnerText.
        /// Internal names are not checked here.
        /// </summary>
        public void AddToolbox(ClassToolbox newtoolbox,bool checkExists=false)
        {
            // The if has no braces, so it guards only the foreach; SetParent and Add below run
            // whenever no match was found.
            if(checkExists)
            foreach(ToolboxItemSettings item in ToolboxSettings.ToolboxSettingsItemsSettings.ToolboxItemSettingsCollection.ToolboxItemSettings)
                {
                    if(item.ToolboxItemSettingsCode.InnerText == newtoolbox.ToolboxItemSettings.ToolboxItemSettingsCode.InnerText)
                    {
                        return;
                    }
                }

            newtoolbox.SetParent(this);
            ToolboxSettings.ToolboxSettingsItemsSettings.ToolboxItemSettingsCollection.ToolboxItemSettings.Add(newtoolbox.ToolboxItemSettings);
        }

        /// <summary>
        /// Adds every wrapper in order, without the duplicate-code check of the single-item
        /// overload.
        /// </summary>
        public void AddToolbox(ClassToolbox[] listtoolbox)
        {
            foreach (ClassToolbox newtoolbox in listtoolbox)
            {
                newtoolbox.SetParent(this);
                ToolboxSettings.ToolboxSettingsItemsSettings.ToolboxItemSettingsCollection.ToolboxItemSettings.Add(newtoolbox.ToolboxItemSettings);
            }
        }

        /// <summary>
        /// Removes by object reference; an item not in the list leaves the list unchanged.
        /// </summary>
        public void DeleteToolbox(ClassToolbox toolbox)
        {
            ToolboxSettings.ToolboxSettingsItemsSettings.ToolboxItemSettingsCollection.ToolboxItemSettings.Remove(toolbox.ToolboxItemSettings);
        }

        internal void Swap(int ind1, int ind2)
        {
            ToolboxSettings.ToolboxSettingsItemsSettings.ToolboxItemSettingsCollection.ToolboxItemSettings.Swap(ind1, ind2);
        }
    }
}
