/*
 * Edits the ProcessArguments property of a toolbox item as a list of DiagramArgument rows. The
 * constructor only stores the item settings and creates the add-row command. Initialize must then
 * be awaited to decode the stored value into Arguments and to fill in the direction choices and
 * the names of the current diagram's variables. Save encodes Arguments back into the same property
 * and its DynamicProperties entry, reversing the decoding steps.
 */
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Threading;
using DiagramDesigner;
using DiagramDesigner.Infrastructure;
using DiagramDesigner.Models;
using MainHelpers;
using Material.Icons;
using MVVM_Framework;
using Newtonsoft.Json;
using PropertyModels.Extensions;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.WebSockets;
using System.Threading.Tasks;
using System.Web;

namespace DiagramDesigner.ViewModels
{
    public class RobotEditArgumentViewModel : BindableBase
    {
        public ToolboxDesigner.Core.ToolboxItemSettings ThisToolbox { get; set; }
        public ObservableCollection<Models.DiagramArgument> Arguments { get; set; } = new ObservableCollection<Models.DiagramArgument>();
        public ObservableCollection<string> ListCurrentVariables { get; set; } = new ObservableCollection<string>();
        public ObservableCollection<string> FilteredListCurrentVariables { get; set; } = new ObservableCollection<string>();
        public ObservableCollection<string> ListDirection { get; set; } = new ObservableCollection<string>();
        public System.Windows.Input.ICommand AddRowCommand { get; }
        public RobotEditArgumentViewModel(ToolboxDesigner.Core.ToolboxItemSettings itemSettings)
        {
            AddRowCommand = ReactiveCommand.Create(OnAddRow);
            ThisToolbox = itemSettings;
        }
        /// <summary>
        /// Appends to the collections without clearing them first, so it is meant to run once per
        /// instance; if the item has no ProcessArguments property, every collection stays empty.
        /// </summary>
        public async Task Initialize()
        {
            try
            {
                var p = ThisToolbox.Properties.FirstOrDefault(p => p.Name == "ProcessArguments");
                if (p == null) return;
                string processargs = p.Value ?? "";
                // Decoding reverses Save: the wrapping quotes are stripped, the text is
                // HTML-decoded, and then the JSON array is parsed.
                processargs = processargs.Trim('"');
                processargs = HttpUtility.HtmlDecode(processargs);
                ListDirection.Add("In");
                ListDirection.Add("Out");
                ListDirection.Add("InOut");
                // Only variables of the current diagram are offered as choices.
                var list = await App.MainModel.GetAllVariables(onlyCurrentDiagram: true);
                foreach (var item in list)
                {
                    ListCurrentVariables.Add(item.Name);
                }
                var items = DeserializeProcessArguments(processargs);
                foreach (var item in items)
                {
                    Arguments.Add(item);
                }
            }
            catch
            {

            }
        }
        void OnAddRow()
        {
            Models.DiagramArgument a = new DiagramArgument();
            Arguments.Add(a);
        }
        Models.DiagramArgument[] DeserializeProcessArguments(string processArguments)
        {
            try
            {
                // Malformed JSON yields an empty array instead of an exception.
                return JsonConvert.DeserializeObject<Models.DiagramArgument[]>(processArguments);
            }
            catch
            {
                return [];
            }
        }

        internal void Save()
        {
            try
            {
                // HTML encoding turns each double quote in the JSON into &quot;, so the quotes
                // added below are the only raw ones, and Trim('"') in Initialize removes just
                // those.
                string ss = HttpUtility.HtmlEncode(JsonConvert.SerializeObject(Arguments));
                var p = ThisToolbox.Properties.FirstOrDefault(p => p.Name == "ProcessArguments");
                if (p == null) return;
                string value = $"\"{ss}\"";
                var dynamicvalue = ThisToolbox.SetPropertyValue(p, value);
                // The value returned by SetPropertyValue is also stored under the same key in
                // DynamicProperties.
                ThisToolbox.DynamicProperties["ProcessArguments"] = dynamicvalue;
            }
            catch
            {

            }
        }

        internal void Delete(object item)
        {
            try
            {
                // Items of any other type are ignored.
                if (item is Models.DiagramArgument p)
                {
                    Arguments.Remove(p);
                }
            }
            catch
            {

            }
        }
    }
}
