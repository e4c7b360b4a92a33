/*
 * Edits the process arguments of a toolbox item, stored in its ProcessArguments property as a
 * quoted, HTML-encoded JSON array of DiagramArgument. Initialize, awaited after construction,
 * fills the direction choices and the variables of the nested and current diagrams, decodes the
 * stored arguments and takes argument types from same-named nested variables. The editor then
 * changes Arguments by adding, deleting and importing rows, and Save encodes the list back the
 * same way and writes it to the item.
 */
using DiagramDesigner.Models;
using Helpers;
using MVVM_Framework;
using Newtonsoft.Json;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Web;
using System.Windows.Input;
using ToolboxDesigner.Core;

namespace DiagramDesigner.ViewModels
{
    public class ProcessEditArgumentViewModel : ViewModelBase
    {
        public ToolboxItemSettings ThisToolbox { get; set; }

        public ObservableCollection<DiagramArgument> Arguments { get; set; } = new ObservableCollection<DiagramArgument>();
        /// <summary>
        /// Variables of the nested diagram; they supply types for arguments and the rows added by
        /// ImportArguments.
        /// </summary>
        public ObservableCollection<VariableItem> ListNestedVariables { get; set; } = new ObservableCollection<VariableItem>();
        public ObservableCollection<string> ListCurrentVariables { get; set; } = new ObservableCollection<string>();
        public ObservableCollection<string> FilteredListCurrentVariables { get; set; } = new ObservableCollection<string>();


        public ObservableCollection<string> ListDirection { get; set; } = new ObservableCollection<string>();

        public ICommand AddRowCommand { get; }

        public ProcessEditArgumentViewModel(ToolboxItemSettings itemSettings)
        {
            this.AddRowCommand = ReactiveCommand.Create(this.OnAddRow);
            this.ThisToolbox=itemSettings;
        }

        public async System.Threading.Tasks.Task Initialize()
        {
            try
            {
                var processArgumentsProp = ThisToolbox.Properties.FirstOrDefault(p=>p.Name== "ProcessArguments");
                // Without the property nothing is loaded, not even the direction list.
                if (processArgumentsProp is null)
                    return;

                var processArguments = processArgumentsProp.Value;
                if (processArguments is null) processArguments = "";

                // Trim removes every leading and trailing quote, undoing the quotes Save wraps
                // around the value, before the HTML encoding is undone.
                processArguments = processArguments.Trim('"');
                processArguments = HttpUtility.HtmlDecode(processArguments);

                ListDirection.Add("In");
                ListDirection.Add("Out");
                ListDirection.Add("InOut");

                var currentVariables = await App.MainModel.GetAllVariablesNestedDiagram();
                foreach (var variableName in currentVariables)
                {
                    ListNestedVariables.Add(variableName);
                }

                currentVariables = await App.MainModel.GetAllVariables(true);
                foreach (var variableName in currentVariables)
                {
                    ListCurrentVariables.Add(variableName.Name);
                }

                var dataArguments = DeserializeProcessArguments(processArguments);
                foreach (var argument in dataArguments)
                {
                    Arguments.Add(argument);
                }

                CorrectArguments();

            }
            catch
            {

            }
        }

        private void OnAddRow()
        {
            var newArgument = new DiagramArgument();
            Arguments.Add(newArgument);
        }




        /// <summary>
        /// Text that is not a valid JSON array of arguments yields an empty array instead of an
        /// error.
        /// </summary>
        private DiagramArgument[] DeserializeProcessArguments(string processArguments)
        {
            try
            {

                var arguments = JsonConvert.DeserializeObject<DiagramArgument[]>(processArguments);
                return arguments;
            }
            catch
            {
                return new DiagramArgument[0];
            }
        }

        /// <summary>
        /// Reverses Initialize: the list is serialized to compact JSON, HTML-encoded and wrapped in
        /// quotes, then stored through SetPropertyValue, and whatever that returns is also put in
        /// DynamicProperties under ProcessArguments. Without the property nothing is saved.
        /// </summary>
        internal void Save()
        {
            try
            {
                var t = JsonConvert.SerializeObject(Arguments, Newtonsoft.Json.Formatting.None);
                var processArguments = HttpUtility.HtmlEncode(t);




                var processArgumentsProp = ThisToolbox.Properties.FirstOrDefault(p => p.Name == "ProcessArguments");

                if (processArgumentsProp is null)
                    return;

                string value = "\"" + processArguments + "\"";
                var valueChanged = ThisToolbox.SetPropertyValue(processArgumentsProp, value);
                ThisToolbox.DynamicProperties["ProcessArguments"] = valueChanged;





            }
            catch
            {

            }


        }

        /// <summary>
        /// Only DiagramArgument items are removed; anything else is ignored.
        /// </summary>
        internal void Delete(object item)
        {
            try
            {
                if (item is DiagramArgument toRemove)
                {
                    Arguments.Remove(toRemove);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Adds an argument for each nested variable whose name matches no existing argument
        /// exactly, case-sensitively, with the variable's type, an empty expression and a direction
        /// guessed from the name. Existing arguments are left as they are.
        /// </summary>
        internal void ImportArguments()
        {
            try
            {
                foreach (var item in ListNestedVariables)
                {
                    var existsArgument = false;
                    foreach (var argument in this.Arguments)
                    {
                        if (item.Name == argument.Name)
                        {
                            existsArgument = true;
                            break;
                        }
                    }

                    if (!existsArgument)
                        Arguments.Add(new DiagramArgument()
                        {
                            Name = item.Name,
                            Type = item.Type,
                            Expression = "",
                            Direction = CheckDirection(item.Name)

                        });
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Guesses the direction from the lower-cased name: an in_ prefix or _in suffix gives In,
        /// else an out_ prefix or _out suffix gives Out, else InOut. E.g. In_Count gives In,
        /// total_out gives Out and value gives InOut; in_x_out gives In because the In test comes
        /// first.
        /// </summary>
        private string CheckDirection(string name)
        {
            name = name.ToLower();
            if (name.StartsWith("in_") || name.EndsWith("_in"))
                return "In";
            else if (name.StartsWith("out_") || name.EndsWith("_out"))
                return "Out";
            return "InOut";
        }

        /// <summary>
        /// Overwrites the type of each argument whose name exactly matches a nested variable;
        /// arguments without a match keep their stored type.
        /// </summary>
        private void CorrectArguments()
        {
            try
            {
                //update typy zmiennych z diagramu na typy argumentów
                foreach (var childDiagramVariables in ListNestedVariables)
                {
                    foreach (var argument in Arguments)
                    {
                        if (childDiagramVariables.Name == argument.Name)
                        {
                            argument.Type = childDiagramVariables.Type;
                        }
                    }
                }
            }
            catch
            {

            }
        }
    }
}
