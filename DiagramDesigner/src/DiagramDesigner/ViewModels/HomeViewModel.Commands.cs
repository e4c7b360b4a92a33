/*
 * Holds part of the home view model: publishing the project as a robot block, opening the package
 * manager, and opening C#, Python, JavaScript or VB editors for a block's Configuration property.
 * Each editor method calls SaveAll(false), reads Configuration, strips its double quotes, and
 * hands the text to ClassInvokeCode together with the joined variable list and the project folder.
 * The edited text is then wrapped in quotes, written back through SetPropertyValue and
 * DynamicProperties, and the selected designer item is refreshed. The rest is bindable state
 * (zoom, title, tabs, project, solution, language, theme, toolbar tab, project version), mostly
 * set through SetProperty, whose true result gates side effects such as NeedRestart or saving
 * settings. It also declares the command properties and the CanXxx flags that route through
 * CanExecuteCommands.
 */
using Avalonia.Media;
using DiagramDesigner.Controls;
using DiagramDesigner.Infrastructure;
using DiagramDesigner.Models;
using DiagramDesigner.Services;
using DiagramDesigner.Windows;
using MVVM_Framework;
using PowerShellHost;
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Net.Mail;
using System.Net.Sockets;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using System.Xml.Serialization;
using Avalonia.Threading;
using Avalonia.Controls;
using System.Web;
using ToolboxDesigner.Core;
using System.ServiceModel;
using System.Diagnostics.CodeAnalysis;
using DiagramDesigner.Functionality;
using System.Diagnostics.Contracts;
using DiagramDesigner.Properties;
using TabItem = DiagramDesigner.Models.TabItem;

namespace DiagramDesigner.ViewModels
{
    /// <summary>
    /// HomeViewModel
    /// </summary>
    internal partial class HomeViewModel : ViewModelBase
    {
        #region Code for ListBlockControl

        /// <summary>
        /// PublishAsRobotBlock
        /// </summary>
        public async void PublishAsRobotBlock()
        {
            // The whole body sits in one try because an async void method has no caller to receive
            // exceptions. Anything thrown on the way, from the template copy to the registration,
            // is logged through App.cLog.Error at the catch.
            try
            {
                // Publish(true) runs first. When it yields false the method stops here, before the
                // robot block file is touched, so nothing is registered for a project that did not
                // publish.
                if (!await Publish(true))
                {
                    return;
                }

                // The check stops only when both fields are empty; a project with just a robot
                // name or just a description goes on to registration.
                if (Project.Properties.RobotName.IsEmpty() && Project.Properties.Description.IsEmpty())
                {
                    // This case is reported through AddLogError, while the later failure and
                    // success messages go through AddPublishLog.
                    AddLogError(Languages.Properties.Resources.NeedFillProjectDescription);
                    App.DoEvents(10);
                    return;
                }

                // All robot blocks share the single file RobotBlocks.xaml in the my-blocks folder.
                // It is created once from a template, and every later publish hands the same file
                // to ClassCreateRobotBlock.
                var fileName = Path.Combine(MainHelpers.Paths.PathMyBlocks, "RobotBlocks.xaml");
                if (!File.Exists(fileName))
                {//необходимо создать файл из шаблона

                    Assembly assem = Assembly.GetExecutingAssembly();
                    // The embedded resource name is namespace-qualified. If no resource matches,
                    // GetManifestResourceStream gives null and the StreamReader constructor
                    // throws, which ends in the outer catch without creating the file.
                    string filename = @"DiagramDesigner.Resources.RobotBlocksTemplate.xaml";
                    // The stacked using statements dispose both the reader and the stream, even
                    // when ReadToEnd or the write below throws.
                    using (Stream stream = assem.GetManifestResourceStream(filename))
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        string contentFile = reader.ReadToEnd();
                        // Only the exact culture name ru-RU gets the Russian display name. Every
                        // other setting, for example en-US or pt-BR, falls through to the English
                        // one.
                        if (Infrastructure.Settings.Instance.Language == "ru-RU")
                        {
                            contentFile = contentFile.Replace("[[NAME]]", "Блоки роботов");
                        }
                        else
                        {
                            contentFile = contentFile.Replace("[[NAME]]", "Robot Blocks");
                        }
                        // This runs only when the file was absent, so an existing RobotBlocks.xaml
                        // is never overwritten by this branch.
                        File.WriteAllText(fileName, contentFile);
                    }
                }

                // The using block disposes ClassCreateRobotBlock whether processing returns
                // normally, returns early on an empty name, or throws.
                using (var classToolbox = new ClassCreateRobotBlock())
                {
                    // Processed receives the shared file and the current project and returns the
                    // name under which the block was registered. An empty result is the failure
                    // signal checked next, and it skips the toolbox reload.
                    string registerName = classToolbox.Processed(fileName, Project);

                    if (registerName.IsEmpty())
                    {
                        AddPublishLog(Languages.Properties.Resources.PublishError);
                        App.DoEvents(10);
                        return;
                    }

                    //обновляем в приложении Toolbox, чтобы можно было сразу увидеть результаты
                    Toolbox.UpdateToolboxList();

                    //вывод в лог
                    AddPublishLog(string.Format(Languages.Properties.Resources.PublishAsRobotBlockLog, registerName));
                    App.DoEvents(10);

                }
            }
            catch (Exception ex)
            {
                App.cLog.Error(ex);
            }
        }


        /// <summary>
        /// Manager package
        /// </summary>
        private async void OnManagerPackage()
        {
            // The empty catch discards every exception from creating or showing the package
            // window, so a failure leaves the toolbox as it was.
            try
            {
                ManagerPackageWindow window = new ManagerPackageWindow();
                // The dialog is awaited, so the IsChangedLocalPackages check below runs only
                // after the user has closed the window.
                var dialogTask = window.ShowDialog(App.ThisMainWindow);
                // ShowDialog has already started and handed back its task, so Activate runs while
                // the dialog is open and brings it forward. Placing the await before Activate
                // would delay this call until the window had closed.
                window.Activate();
                await dialogTask;

                //при любых изменениях перегружаем Toolbox
                if (window.IsChangedLocalPackages)
                {
                    // The toolbox is reloaded only when the window reports changed local packages,
                    // so closing the manager without changes costs no rebuild.
                    Toolbox.UpdateToolboxList();
                }
            }
            catch
            {

            }
        }

        #endregion

        #region HomeViewModel InvokeCode

        /// <summary>
        /// OnOpenInvokeCSharpCode
        /// </summary>
        /// <param name="item"></param>
        internal async void OnOpenInvokeCSharpCode(DesignerItem item)
        {
            // The C#, Python, JavaScript and VB editors follow one path: resolve the block, save,
            // read Configuration, strip quotes, open the editor, then write the quoted result
            // back. Only C# and VB add default references to the text before the editor opens.
            try
            {
                // Only blocks whose Content is a ToolboxItemSettings carry editable properties.
                // Any other content ends the method before anything is saved.
                ToolboxItemSettings toolbox = item.Content as ToolboxItemSettings;
                if (toolbox == null)
                {
                    return;
                }

                //в слой получения переменных попали пользовательские объекты - поэтому сохраняем на всякий случай вдруг есть изменения
                //корректно сохраняем все, а не только текущую диаграмму
                await SaveAll(false);

                // The code lives in the property named exactly Configuration. A block without one
                // returns here after SaveAll has already run.
                Property property = toolbox.Properties.FirstOrDefault(p => p.Name == "Configuration");
                if (property == null)
                {
                    return;
                }

                string jsonConf = property.Value;
                // A null value is treated as empty text, so the StartsWith and Replace calls below
                // always have a string to work on.
                if (jsonConf == null) jsonConf = "";

                // A value starting with $ is not edited here. The user gets an information
                // message, and the property stays as it is.
                if (jsonConf.StartsWith("$"))
                {
                    await MessageBox.MessageInformation(Languages.Properties.Resources.ContainerNotWorkOpenInvokeMessage, Languages.Properties.Resources.ContainerNotWorkOpenInvokeTitle);
                    return;
                }
                //Дополним наборами библиотек, чтобы сразу можно было писать
                jsonConf = jsonConf.Replace("\"", "");
                // AddReferencesCSharp takes the text by ref, so the editor opens on the stripped
                // value as that call leaves it, not on the raw property value.
                Project.AddReferencesCSharp(ref jsonConf);

                VariableItemCollection varList = await GetAllVariables(true);
                // string.Join uses each item's ToString, so two variables a and b reach the editor
                // as a|b. An empty collection gives an empty string.
                string varString = string.Join("|", varList);
                string dirProject = Project.ProjectFile.DirectoryName;

                string result = await ClassInvokeCode.ShowEditorCSharp(jsonConf,varString, dirProject);

                // An empty string from the editor means cancel and leaves the property untouched.
                // Otherwise the text is wrapped in double quotes to match the stored form: a
                // stored "x = 1" reaches the editor as x = 1, and an edited x = 2 is written back
                // as "x = 2". The Replace above removes every double quote, not only the outer
                // pair.
                if (result.Length == 0)
                {
                    //отмена
                    return;
                }

                //делаем строку для записи свойстава
                string newValue = "\"" + result + "\"";

                //установка свойства
                var dynamicProps = toolbox.SetPropertyValue(property, newValue);

                //обновляем динамические свойства, чтобы применились в диаграмме
                toolbox.DynamicProperties["Configuration"] = dynamicProps;
                // The null-conditional chain skips the refresh when no tab is selected or the tab
                // has no content. The new value is already stored on the block either way.
                CurrentTabItem?.Content?.UpdateSelectedDesignerItem();
            }
            catch (Exception ex)
            {
                // Errors here are logged at Information level as the full exception text, whereas
                // PublishAsRobotBlock logs through Error.
                App.cLog.Information(ex.ToString());
            }
        }

        /// <summary>
        /// OnOpenInvokePythonCode
        /// </summary>
        /// <param name="item"></param>
        internal async void OnOpenInvokePythonCode(DesignerItem item)
        {
            try
            {

                ToolboxItemSettings toolbox = item.Content as ToolboxItemSettings;
                if (toolbox == null)
                {
                    return;
                }
                // As in the C# editor, SaveAll runs before Configuration is read and before the
                // variables are collected, so they reflect the saved state.
                await SaveAll(false);
                Property property = toolbox.Properties.FirstOrDefault(p => p.Name == "Configuration");
                if (property == null)
                {
                    return;
                }

                string jsonConf = property.Value;
                if (jsonConf == null) jsonConf = "";

                if (jsonConf.StartsWith("$"))
                {
                    await MessageBox.MessageInformation(Languages.Properties.Resources.ContainerNotWorkOpenInvokeMessage, Languages.Properties.Resources.ContainerNotWorkOpenInvokeTitle);
                    return;
                }
                // Python skips the reference step: the stripped Configuration text goes straight
                // to ShowEditorPython with the variable list and project folder.
                jsonConf = jsonConf.Replace("\"", "");

                VariableItemCollection varList = await GetAllVariables(true);
                string varString = string.Join("|", varList);
                string dirProject = Project.ProjectFile.DirectoryName;

                string result = await ClassInvokeCode.ShowEditorPython(jsonConf, varString, dirProject);
                // An empty return means the user cancelled, and the stored Configuration value is
                // left unchanged.
                if (result.Length == 0)
                {
                    //отмена
                    return;
                }

                //делаем строку для записи свойстава
                string newValue = "\"" + result + "\"";

                //установка свойства
                var dynamicProps = toolbox.SetPropertyValue(property, newValue);

                //обновляем динамические свойства, чтобы применились в диаграмме
                toolbox.DynamicProperties["Configuration"] = dynamicProps;
                CurrentTabItem?.Content?.UpdateSelectedDesignerItem();
            }
            catch (Exception ex)
            {
                App.cLog.Information(ex.ToString());
            }
        }

        /// <summary>
        /// OnOpenInvokeJavaScriptCode
        /// </summary>
        /// <param name="item"></param>
        internal async void OnOpenInvokeJavaScriptCode(DesignerItem item)
        {
            try
            {

                ToolboxItemSettings toolbox = item.Content as ToolboxItemSettings;
                if (toolbox == null)
                {
                    return;
                }
                await SaveAll(false);
                Property property = toolbox.Properties.FirstOrDefault(p => p.Name == "Configuration");
                if (property == null)
                {
                    return;
                }

                string jsonConf = property.Value;
                if (jsonConf == null) jsonConf = "";

                if (jsonConf.StartsWith("$"))
                {
                    await MessageBox.MessageInformation(Languages.Properties.Resources.ContainerNotWorkOpenInvokeMessage, Languages.Properties.Resources.ContainerNotWorkOpenInvokeTitle);
                    return;
                }
                // JavaScript takes the same path as Python, and no references are added to the
                // stripped text before ShowEditorJavaScript.
                jsonConf = jsonConf.Replace("\"", "");

                VariableItemCollection varList = await GetAllVariables(true);
                string varString = string.Join("|", varList);
                string dirProject = Project.ProjectFile.DirectoryName;

                string result = await ClassInvokeCode.ShowEditorJavaScript(jsonConf, varString, dirProject);

                if (result.Length == 0)
                {
                    //отмена
                    return;
                }

                //делаем строку для записи свойстава
                string newValue = "\"" + result + "\"";

                //установка свойства
                var dynamicProps = toolbox.SetPropertyValue(property, newValue);

                //обновляем динамические свойства, чтобы применились в диаграмме
                toolbox.DynamicProperties["Configuration"] = dynamicProps;
                // The refresh lets the diagram show the new Configuration at once. It is skipped
                // silently when there is no current tab or content.
                CurrentTabItem?.Content?.UpdateSelectedDesignerItem();
            }
            catch (Exception ex)
            {
                App.cLog.Information(ex.ToString());
            }
        }

        /// <summary>
        /// OnOpenInvokeVBCode
        /// </summary>
        /// <param name="item"></param>
        internal async void OnOpenInvokeVBCode(DesignerItem item)
        {
            try
            {
                ToolboxItemSettings toolbox = item.Content as ToolboxItemSettings;
                if (toolbox == null)
                {
                    return;
                }

                //в слой получения переменных попали пользовательские объекты - поэтому сохраняем на всякий случай вдруг есть изменения
                //корректно сохраняем все, а не только текущую диаграмму
                await SaveAll(false);

                Property property = toolbox.Properties.FirstOrDefault(p => p.Name == "Configuration");
                if (property == null)
                {
                    return;
                }

                string jsonConf = property.Value;
                if (jsonConf == null) jsonConf = "";

                if (jsonConf.StartsWith("$"))
                {
                    await MessageBox.MessageInformation(Languages.Properties.Resources.ContainerNotWorkOpenInvokeMessage, Languages.Properties.Resources.ContainerNotWorkOpenInvokeTitle);
                    return;
                }
                //Дополним наборами библиотек, чтобы сразу можно было писать
                jsonConf = jsonConf.Replace("\"", "");
                // VB mirrors the C# path but extends the text through AddReferencesVB, again in
                // place through ref, before the variables are gathered.
                Project.AddReferencesVB(ref jsonConf);
                VariableItemCollection varList = await GetAllVariables(true);
                string varString = string.Join("|", varList);
                string dirProject = Project.ProjectFile.DirectoryName;

                string result = await ClassInvokeCode.ShowEditorVB(jsonConf, varString, dirProject);

                // As in the other editors, an empty result is treated as cancel and nothing is
                // written back.
                if (result.Length == 0)
                {
                    //отмена
                    return;
                }

                //делаем строку для записи свойстава
                string newValue = "\"" + result + "\"";

                //установка свойства
                var dynamicProps = toolbox.SetPropertyValue(property, newValue);

                //обновляем динамические свойства, чтобы применились в диаграмме
                toolbox.DynamicProperties["Configuration"] = dynamicProps;
                CurrentTabItem?.Content?.UpdateSelectedDesignerItem();
            }
            catch (Exception ex)
            {
                App.cLog.Information(ex.ToString());
            }
        }

        #endregion


        /// <summary>
        /// ExtractByTemplate
        /// </summary>
        private void ExtractByTemplate()
        {
            try
            {
                // Process.Start is given the configured file path. Any start failure, such as a
                // missing file, is swallowed, so the command quietly does nothing.
                Process.Start(MainHelpers.Paths.FilePatternGenerator);
            }
            catch
            {

            }
        }

        #region HomeViewModel capture screen




        /// <summary>
        /// IsNeedClosing
        /// </summary>
        public bool IsNeedClosing { get; set; }


        /// <summary>
        /// StartCaptureCommandString
        /// </summary>
        public string StartCaptureCommandString => Project.ProjectFile?.FullName ?? Path.GetTempPath();

        #endregion

        #region DiagramViewModel main

        /// <summary>
        /// SelectCenterDownPanel event
        /// </summary>
        public event EventHandler<int> SelectCenterDownPanel;

        /// <summary>
        /// SelectLeftTabControlIndex
        /// </summary>
        public event EventHandler<int> SelectLeftTabControlIndex;
        #endregion

        #region DiagramPanel properties


        /// <summary>
        /// DiagramZoom
        /// </summary>
        public int DiagramZoom
        {
            // DiagramZoom and DiagramZoomText are separate fields, and setting one does not update
            // the other here.
            get => _diagramZoom;
            set => SetProperty(ref _diagramZoom, value);
        }


        /// <summary>
        /// DiagramZoomText
        /// </summary>
        public string DiagramZoomText
        {
            get => _diagramZoomText;
            set => SetProperty(ref _diagramZoomText, value);
        }

        /// <summary>
        /// Holds the project statistics text. The SelectedTabIndex setter refreshes it through
        /// UpdateStatProject on every assignment.
        /// </summary>
        public string StatProject
        {
            get => _statProject;
            set => SetProperty(ref _statProject, value);
        }


        /// <summary>
        /// CurrentTabItem
        /// </summary>
        public TabItem CurrentTabItem
        {
            get
            {
                // Both ends are guarded. An index of -1 (no selection), or one equal to the count,
                // for example 3 with three tabs open, returns null instead of throwing.
                if (SelectedTabIndex < 0 || SelectedTabIndex >= TabItemList.Count)
                {
                    return null;
                }
                return TabItemList[SelectedTabIndex];
            }
        }



        /// <summary>
        /// Project
        /// </summary>
        public ProjectViewModel Project
        {
            // The getter goes through ResolveProjectContext rather than reading _project, so what
            // it returns is decided by that resolver, not simply by the last value assigned.
            get => ResolveProjectContext();
            set
            {
                // AttachToProject and the CurrentProject notice run only when SetProperty reports
                // a change. Assigning null over a project still raises CurrentProject, while the
                // ?. skips the attach.
                if (SetProperty(ref _project, value))
                {
                    _project?.AttachToProject(_project);
                    OnPropertyChanged("CurrentProject");
                }
            }
        }

        /// <summary>
        /// Solution
        /// </summary>
        public SolutionViewModel Solution
        {
            get => _solution;
            set
            {
                // A change of solution also raises Project and CurrentProject, since both getters
                // resolve through ResolveProjectContext.
                if (SetProperty(ref _solution, value))
                {
                    OnPropertyChanged("CurrentProject");
                    OnPropertyChanged("Project");
                }
            }
        }

        /// <summary>
        /// CurrentProject
        /// </summary>
        public ProjectViewModel CurrentProject => ResolveProjectContext();

        /// <summary>
        /// Library
        /// </summary>
        public LibraryViewModel Library
        {
            get => _library;
            set => SetProperty(ref _library, value);
        }

        /// <summary>
        /// These build settings-folder paths to the per-language default .process files for ru, en
        /// and pt. The path is rebuilt from PathSettingsConst on every access.
        /// </summary>
        private string _defaultFileInfoRu => Path.Combine(
       Infrastructure.Settings.PathSettingsConst,
       "default-ru.process"
   );
        private string _defaultFileInfoEn => Path.Combine(
      Infrastructure.Settings.PathSettingsConst,
      "default-en.process"
  );
        private string _defaultFileInfoPt => Path.Combine(
      Infrastructure.Settings.PathSettingsConst,
      "default-pt.process"
  );


        #endregion

        #region TabControl

        /// <summary>
        /// TitleDiagramDesigner
        /// </summary>
        public string TitleDiagramDesigner => GetTitleDiagramDesigner();

        /// <summary>
        /// SelectedTabIndex
        /// </summary>
        public int SelectedTabIndex
        {
            get => _tabSelectedIndex;
            set
            {
                // There is no change check here: UpdateStatProject runs on every assignment, even
                // when the index is set to its current value.
                SetProperty(ref _tabSelectedIndex, value);

                //обновляем статистику для проекта
                UpdateStatProject();
            }
        }

        /// <summary>
        /// SelectedItem
        /// </summary>
        public TabItem SelectedItem
        {
            get => _selectedItem;
            set
            {
                try
                {
                    // Title is recomputed after the field is stored. Null gives the bare designer
                    // title; a diagram gives the title, a dash and its InnerHeader, for example T
                    // – Main for base title T; any other content leaves Title unchanged.
                    SetProperty(ref _selectedItem, value);

                    if (value == null)
                    {
                        Title = TitleDiagramDesigner;
                    }
                    else
                    {
                        var diagram = value.Content as DiagramViewModel;
                        if (diagram != null)
                        {
                            Title = TitleDiagramDesigner + " – " + diagram.InnerHeader;
                        }
                    }
                }
                catch { }
            }
        }
        /// <summary>
        /// EnableAlwaysShowToolTip
        /// </summary>
        public bool EnableAlwaysShowToolTip
        {
            get => _EnableAlwaysShowToolTip;
            set
            {
                if (SetProperty(ref _EnableAlwaysShowToolTip, value))
                {
                    // When no tab is selected, CurrentTabItem is null and the resulting exception
                    // is caught. In that case the flag is stored but applied to no diagram.
                    try
                    {
                        if (CurrentTabItem.IsDiagram)
                        {
                            // Only diagram tabs receive the flag. AlwaysShowToolTip is set before
                            // OnAlwaysShowToolTip, so that call sees the new value.
                            CurrentTabItem.Content.AlwaysShowToolTip = _EnableAlwaysShowToolTip;
                            CurrentTabItem.Content.OnAlwaysShowToolTip();
                        }
                    }
                    catch { }
                }
            }
        }
        #endregion



        #region Показ Процесса при предварительном просмотре и навигации с события.

        /// <summary>
        /// AddBlocks
        /// </summary>
        /// <param name="xml"></param>
        internal void AddBlocks(string xml)
        {
            try
            {
                // XElement.Parse throws on malformed XML, and the empty catch discards that. An
                // element that FromXElement does not turn into a BlockList is also ignored, so
                // only a valid block list reaches ProcessBlockList.
                var doc = XElement.Parse(xml);
                var blockList = doc.FromXElement() as BlockList;
                if (blockList != null)
                {
                    ProcessBlockList(blockList);
                }

            }
            catch { };
        }


        #endregion

        #region HomeViewModel Language and Theme and other

        /// <summary>
        /// SelectedLanguage
        /// </summary>
        public CultureInfo SelectedLanguage
        {
            get => _selectedLanguage;
            set
            {
                // NeedRestart is called only on an actual change, so reassigning the current
                // culture does not trigger it. SelectedTheme follows the same rule.
                if (SetProperty(ref _selectedLanguage, value))
                {
                    NeedRestart();
                }
            }
        }


        /// <summary>
        /// SelectedTheme
        /// </summary>
        public string SelectedTheme
        {
            get => _selectedTheme;
            set
            {
                if (SetProperty(ref _selectedTheme, value))
                {
                    NeedRestart();
                }
            }
        }
        /// <summary>
        /// EnableAutoScrollLog
        /// </summary>
        public bool EnableAutoScrollLog
        {
            get => _EnableAutoScrollLog;
            set
            {
                // A real change is copied to the shared Settings instance and saved at once, so
                // the choice persists without a separate save step.
                if (SetProperty(ref _EnableAutoScrollLog, value))
                {
                    Infrastructure.Settings.Instance.EnableAutoScrollLog = value;
                    Infrastructure.Settings.Instance.Save();
                }
            }
        }


        #endregion
        #region HomeViewModel Toolbar Application

        /// <summary>
        /// Title
        /// </summary>
        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        /// <summary>
        /// IsApplicationToolbar1
        /// </summary>
        public bool IsApplicationToolbar1
        {
            // Both flags read one string field. A field value other than 1 or 2 makes both false
            // until one of them is set.
            get => _applicationToolbarTab == "1";
            set
            {
                // Because they share that field, the flags stay mutually exclusive: setting
                // IsApplicationToolbar1 to false selects tab 2, and setting IsApplicationToolbar2
                // to false selects tab 1.
                _applicationToolbarTab = (value ? "1" : "2");
                // Both notices are raised on every set, even without a change, since a write to
                // one flag can change the other's value.
                OnPropertyChanged("IsApplicationToolbar1");
                OnPropertyChanged("IsApplicationToolbar2");
            }
        }
        /// <summary>
        /// IsApplicationToolbar2
        /// </summary>
        public bool IsApplicationToolbar2
        {
            get => _applicationToolbarTab == "2";
            set
            {
                _applicationToolbarTab = (value ? "2" : "1");

                OnPropertyChanged("IsApplicationToolbar1");
                OnPropertyChanged("IsApplicationToolbar2");
            }
        }

        /// <summary>
        /// LogExpanded
        /// </summary>
        public bool LogExpanded
        {
            get => _LogExpanded;
            set => SetProperty(ref _LogExpanded, value);
        }





        #endregion


        /// <summary>
        /// IsProjectVersion100
        /// </summary>
        public bool IsProjectVersion100 => Infrastructure.Settings.Instance.ProjectVersion == "1.00";

        /// <summary>
        /// IsProjectVersion125
        /// </summary>
        public bool IsProjectVersion125 => Infrastructure.Settings.Instance.ProjectVersion == "1.25";

        /// <summary>
        /// IndexProjectVersion
        /// </summary>
        public int IndexProjectVersion
        {
            get => _IndexProjectVersion;
            set
            {
                // SetProjectVersion receives the new index only when it differs from the stored
                // one.
                if (SetProperty(ref _IndexProjectVersion, value))
                {
                    SetProjectVersion(_IndexProjectVersion);
                }
            }
        }

        /// <summary>
        /// SwitchProjectVersion125
        /// </summary>
        public bool SwitchProjectVersion125
        {
            get => _SwitchProjectVersion125;
            set
            {
                if (SetProperty(ref _SwitchProjectVersion125, value))
                {
                    // SetSwitchProjectVersion takes no argument, so it runs after
                    // _SwitchProjectVersion125 already holds the new value and only on a real
                    // change.
                    SetSwitchProjectVersion();
                }
            }
        }


        #region HomeViewModel Commands

        /// <summary>
        /// StartValvaRioCommand
        /// </summary>
        public ICommand StartValvaRioCommand { get; }

        /// <summary>
        /// StartSherpaRegexCommand
        /// </summary>
        public ICommand StartSherpaRegexCommand { get; }

        /// <summary>
        /// StartRequestConstructorCommand
        /// </summary>
        public ICommand StartRequestConstructorCommand { get; }

        /// <summary>
        /// HelpItem1Command
        /// </summary>
        public ICommand HelpItem1Command { get; }

        /// <summary>
        /// HelpItem2Command
        /// </summary>
        public ICommand HelpItem2Command { get; }

        /// <summary>
        /// HelpItem3Command
        /// </summary>
        public ICommand HelpItem3Command { get; }

        /// <summary>
        /// HelpAboutCommand
        /// </summary>
        public ICommand HelpAboutCommand { get; }

        /// <summary>
        /// CaptureCommand
        /// </summary>
        public ICommand CaptureCommand { get; }

        /// <summary>
        /// CanCaptureCommand: the capture commands are enabled in the same run modes
        /// </summary>
        public bool CanCaptureCommand => CanExecuteCommands("CaptureCommand");

        #region CaptureImageCommand

        /// <summary>
        /// CaptureImageCommand
        /// </summary>
        public ICommand CaptureImageCommand { get; }

        #endregion

        #region CaptureImageScreenThumbCommand

        /// <summary>
        /// CaptureImageScreenThumbCommand
        /// </summary>
        public ICommand CaptureImageScreenThumbCommand { get; }

        #endregion

        /// <summary>
        /// RunActiveDiagramCommand
        /// </summary>
        public ICommand RunActiveDiagramCommand { get; }

        /// <summary>
        /// CaptureOcrCommand
        /// </summary>
        public ICommand CaptureOcrCommand { get; }

        #region RunCommand
        /// <summary>
        /// RunCommand
        /// </summary>
        public ICommand RunCommand { get; }

        /// <summary>
        /// CanRunCommand
        /// </summary>
        public bool CanRunCommand => CanExecuteCommands("RunCommand");
        #endregion

        #region PauseCommand
        /// <summary>
        /// PauseCommand
        /// </summary>
        public ICommand PauseCommand { get; }

        /// <summary>
        /// CanPauseCommand
        /// </summary>
        public bool CanPauseCommand => CanExecuteCommands("PauseCommand");
        #endregion

        #region StopCommand
        /// <summary>
        /// StopCommand
        /// </summary>
        public ICommand StopCommand { get; }

        /// <summary>
        /// CanStopCommand
        /// </summary>
        public bool CanStopCommand => CanExecuteCommands("StopCommand");
        #endregion

        #region StepIntoCommand
        /// <summary>
        /// StepIntoCommand
        /// </summary>
        public ICommand StepIntoCommand { get; }

        /// <summary>
        /// CanStepIntoCommand
        /// </summary>
        public bool CanStepIntoCommand => CanExecuteCommands("StepIntoCommand");
        #endregion

        #region StepOverCommand
        /// <summary>
        /// StepOverCommand
        /// </summary>
        public ICommand StepOverCommand { get; }

        /// <summary>
        /// CanStepOverCommand
        /// </summary>
        public bool CanStepOverCommand => CanExecuteCommands("StepOverCommand");
        #endregion

        #region DebugCommand
        /// <summary>
        /// DebugCommand
        /// </summary>
        public ICommand DebugCommand { get; }

        /// <summary>
        /// CanDebugCommand
        /// </summary>
        public bool CanDebugCommand => CanExecuteCommands("DebugCommand");
        #endregion

        /// <summary>
        /// DebugActiveDiagramCommand
        /// </summary>
        public ICommand DebugActiveDiagramCommand { get; }

        /// <summary>
        /// DebugActiveBlockCommand
        /// </summary>
        public ICommand DebugActiveBlockCommand { get; }

        /// <summary>
        /// DebuggingSettingsCommand
        /// </summary>
        public ICommand DebuggingSettingsCommand { get; }

        /// <summary>
        /// BreakpointCommand
        /// </summary>
        public ICommand BreakpointCommand { get; }

        /// <summary>
        /// DeleteAllBreakpointsCommand
        /// </summary>
        public ICommand DeleteAllBreakpointsCommand { get; }

        /// <summary>
        /// ProjectPropertiesCommand
        /// </summary>
        public ICommand ProjectPropertiesCommand { get; }

        /// <summary>
        /// ExtractByTemplateCommand
        /// </summary>
        public ICommand ExtractByTemplateCommand { get; }

        /// <summary>
        /// RunAlternateActiveDiagramCommand
        /// </summary>
        public ICommand RunAlternateActiveDiagramCommand { get; }

        /// <summary>
        /// ApplicationToolbarTabCommand
        /// </summary>
        public ICommand ApplicationToolbarTabCommand { get; }

        /// <summary>
        /// NewDiagramCommand
        /// </summary>
        public ICommand NewDiagramCommand { get; }

        /// <summary>
        /// NewProjectCommand
        /// </summary>
        public ICommand NewProjectCommand { get; }

        /// <summary>
        /// NewSolutionCommand
        /// </summary>
        public ICommand NewSolutionCommand { get; }

        /// <summary>
        /// OpenCommand
        /// </summary>
        public ICommand OpenCommand { get; }

        /// <summary>
        /// OpenProjectCommand
        /// </summary>
        public ICommand OpenProjectCommand { get; }

        /// <summary>
        /// OpenSolutionCommand
        /// </summary>
        public ICommand OpenSolutionCommand { get; }

        /// <summary>
        /// AddProjectToSolutionCommand
        /// </summary>
        public ICommand AddProjectToSolutionCommand { get; }

        /// <summary>
        /// EnabledCommand
        /// </summary>
        public ICommand EnabledCommand { get; }

        /// <summary>
        /// EditDescriptionCommand
        /// </summary>
        public ICommand EditDescriptionCommand { get; }

        /// <summary>
        /// ToggleOutputCommand
        /// </summary>
        public ICommand ToggleOutputCommand { get; }

        /// <summary>
        /// ExpressionOnPauseCommand
        /// </summary>
        public ICommand ExpressionOnPauseCommand { get; }

        /// <summary>
        /// ExpressionOnPauseCommandEdit
        /// </summary>
        public ICommand ExpressionOnPauseCommandEdit { get; }

        /// <summary>
        /// UpdateBlocksCommand
        /// </summary>
        public ICommand UpdateBlocksCommand { get; }

        /// <summary>
        /// UpdateDiagramForcedCommand
        /// </summary>
        public ICommand UpdateDiagramForcedCommand { get; }

        /// <summary>
        /// ZoomAddCommand
        /// </summary>
        public ICommand ZoomAddCommand { get; }

        /// <summary>
        /// ZoomSubtractCommand
        /// </summary>
        public ICommand ZoomSubtractCommand { get; }

        /// <summary>
        /// NavigationMoveBackCommand
        /// </summary>
        public ICommand NavigationMoveBackCommand { get; }

        /// <summary>
        /// NavigationMoveForwardCommand
        /// </summary>
        public ICommand NavigationMoveForwardCommand { get; }

        #region SaveAllCommand
        /// <summary>
        /// SaveAllCommand
        /// </summary>
        public ICommand SaveAllCommand { get; }
        #endregion

        /// <summary>
        /// SaveForcedDiagramCommand
        /// </summary>
        public ICommand SaveForcedDiagramCommand { get; }

        /// <summary>
        /// SaveAsDiagramCommand
        /// </summary>
        public ICommand SaveAsDiagramCommand { get; }

        /// <summary>
        /// SaveAsProjectCommand
        /// </summary>
        public ICommand SaveAsProjectCommand { get; }



        /// <summary>
        /// SaveAllForcedCommand
        /// </summary>
        public ICommand SaveAllForcedCommand { get; }

        /// <summary>
        /// SaveAndCloseCommand
        /// </summary>
        public ICommand SaveAndCloseCommand { get; }


        #region ButPanelViewClearCommand

        /// <summary>
        /// ButPanelViewClearCommand
        /// </summary>
        public ICommand ButPanelViewClearCommand { get; }

        #endregion

        #region ButPanelViewSaveToFileCommand

        /// <summary>
        /// ButPanelViewSaveToFileCommand
        /// </summary>
        public ICommand ButPanelViewSaveToFileCommand { get; }

        #endregion

        #region ButPanelViewCopyToClipboardCommand

        /// <summary>
        /// ButPanelViewCopyToClipboardCommand
        /// </summary>
        public ICommand ButPanelViewCopyToClipboardCommand { get; }

        #endregion

        #region ButPanelViewOpenLogsFolderCommand

        /// <summary>
        /// ButPanelViewOpenLogsFolderCommand
        /// </summary>
        public ICommand ButPanelViewOpenLogsFolderCommand { get; }

        #endregion

        #region ButPanelViewOpenProjectFolderCommand

        /// <summary>
        /// ButPanelViewOpenProjectFolderCommand
        /// </summary>
        public ICommand ButPanelViewOpenProjectFolderCommand { get; }

        #endregion

        #region ButPanelViewReloadLocalConsoleCommand

        /// <summary>
        /// ButPanelViewReloadLocalConsoleCommand
        /// </summary>
        public ICommand ButPanelViewReloadLocalConsoleCommand { get; }

        #endregion

        #region PublishCommand
        /// <summary>
        /// PublishCommand
        /// </summary>
        public ICommand PublishCommand { get; }
        #endregion


        #region PublishAsOrkestrCommand

        /// <summary>
        /// PublishAsOrkestrCommand
        /// </summary>
        public ICommand PublishAsOrkestrCommand { get; }
        #endregion

        #region PublishAsProjectCommand
        /// <summary>
        /// PublishAsProjectCommand
        /// </summary>
        public ICommand PublishAsProjectCommand { get; }
        #endregion

        #region PublishAsMyRobotsCommand
        /// <summary>
        /// PublishAsMyRobotsCommand
        /// </summary>
        public ICommand PublishAsMyRobotsCommand { get; }
        #endregion

        #region PublishAsDesktopCommand
        /// <summary>
        /// PublishAsDesktopCommand
        /// </summary>
        public ICommand PublishAsDesktopCommand { get; }
        #endregion

        #region PublishAsRobotBlockCommand
        /// <summary>
        /// PublishAsRobotBlockCommand
        /// </summary>
        public ICommand PublishAsRobotBlockCommand { get; }
        #endregion

        #region FindCommand

        /// <summary>
        /// FindCommand
        /// </summary>
        public ICommand FindCommand { get; }

        #endregion

        #region FindNextCommand

        /// <summary>
        /// FindNextCommand
        /// </summary>
        public ICommand FindNextCommand { get; }

        #endregion

        #region ReplaceCommand

        /// <summary>
        /// ReplaceCommand
        /// </summary>
        public ICommand ReplaceCommand { get; }

        #endregion

        #region ManagerPackageCommand

        /// <summary>
        /// ManagerPackageCommand
        /// </summary>
        public ICommand ManagerPackageCommand { get; }

        #endregion

        #region SettingAppCommand

        /// <summary>
        /// SettingAppCommand
        /// </summary>
        public ICommand SettingAppCommand { get; }
        #endregion

        #region SaveDiagramCommand
        /// <summary>
        /// SaveDiagramCommand
        /// </summary>
        public ICommand SaveDiagramCommand { get; }
        #endregion


        #endregion


    }
}
