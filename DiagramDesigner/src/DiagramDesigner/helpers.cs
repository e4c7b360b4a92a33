/*
 * Keeps a list of named, typed diagram variables and turns each variable's type label into a
 * type-name string. VariableItemCollection is a List<VariableItem> with extra helpers: GetVariable
 * looks a name up, InternalDistinct folds duplicate names together, InternalRemove drops names,
 * and ToStrings lists the names. VariableItem holds a variable's name, type label, diagram name
 * and its global and ignore flags. GetFullType maps the type label to a type-name string, falling
 * back to "object".
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DiagramDesigner
{
    /// <summary>
    /// Name matching is case-insensitive in GetVariable but exact-case in InternalDistinct,
    /// InternalRemove and VariableItem.Equals.
    /// </summary>
    internal class VariableItemCollection : List<VariableItem>
    {
        public string CurrentClassName { get; set; } = "";

        internal void Add(string name, string type, string diagramName,bool isglobal)
        {

            base.Add(new VariableItem(name, type, diagramName,isglobal));
        }

        /// <summary>
        /// Never returns null, and an unknown name is not added to the list.
        /// </summary>
        internal VariableItem GetVariable(string variable)
        {
            // A null name becomes "", and the lowercased name is also what any newly built item
            // carries, so GetVariable("__Tmp") yields an item named "__tmp".
            variable = (variable ?? "").ToLower();
            foreach (var variableItem in this)
            {
                
                if (variableItem.Name.ToLower() == variable)
                {
                    return variableItem;
                }
            }
            
            // A name with no match that starts with "__" gets a fresh "object" item with IsIgnore
            // set.
            if(variable.StartsWith("__"))
            {
                return new VariableItem(variable, "object", "", false) { IsIgnore = true };
            }

            

            // Any other name with no match gets a fresh non-global "object" item with no diagram
            // name.
            return new VariableItem(variable, "object", "", false);
        }

        /// <summary>
        /// Keeps the first item of each exact-case name and removes the later ones. For example,
        /// [a(IsGlobal false), b, a(IsGlobal true)] becomes [a(IsGlobal true), b].
        /// </summary>
        internal void InternalDistinct()
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (i + 1 >= this.Count) break;
                VariableItem variableItemI = this[i];

                for (int j = i + 1; j < this.Count; j++)
                {
                    VariableItem variableItemJ = this[j];

                    if (variableItemI.Name == variableItemJ.Name)
                    {
                        // Flags from each removed duplicate are ORed into the kept item, so a set
                        // flag is never lost.
                        if (variableItemJ.IsGlobal)
                            variableItemI.IsGlobal = true;

                        if(variableItemJ.IsIgnore)
                            variableItemI.IsIgnore = true;
                        // Decrementing j after the removal rechecks the item that shifted into
                        // slot j.
                        this.RemoveAt(j); j--;
                    }
                }
            }
        }

        internal void InternalRemove(string name)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].Name == name)
                {
                    // Stepping i back after the removal makes sure the shifted-in neighbour is
                    // also tested, so every match is removed.
                    this.RemoveAt(i); i--;
                }
            }
        }
        /// <summary>
        /// Returns the names in list order, duplicates included unless InternalDistinct ran first.
        /// </summary>
        internal List<string> ToStrings()
        {
            List<string> result = new List<string>();
            for (int i = 0; i < this.Count; i++)
            {
                result.Add(this[i].Name);
            }
            return result;
        }

    }

    public class VariableItem
    {

        public bool IsGlobal { get; set; }
        public bool IsIgnore { get; set; }

        public string Name { get; set; } = "";
        public string Type { get; set; } = "";
        public string DiagramName { get; set; } = "";

        public VariableItem(string name, string type, string diagramName, bool isglobal)
        {
            Name = name;
            Type = type;
            DiagramName = diagramName;
            IsGlobal = isglobal;
        }

        public VariableItem(VariableItem variableItem)
        {
            Name = variableItem.Name;
            Type = variableItem.Type;
            DiagramName = variableItem.DiagramName;
        }

        public override string ToString()
        {
            return this.Name;
        }

        /// <summary>
        /// Two items are equal only when their names match exactly. The type, diagram and flags are
        /// ignored.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is VariableItem o)
            {
                return this.Name == o.Name;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        /// <summary>
        /// English and Cyrillic type labels can map to the same type-name string. For example,
        /// "Number" gives "double", as does one of the Cyrillic labels.
        /// </summary>
        internal string GetFullType()
        {
            try
            {
                switch (this.Type)
                {                   
                    case "DataTable":
                        return "System.Data.DataTable";
                    case "List":
                        return "System.Collections.Generic.List[object]";
                    case "Number":
                        return "double";
                    case "Hashtable":
                        return "System.Collections.Hashtable";
                    case "Dictionary":
                        return "System.Collections.Generic.Dictionary[[object],[object]]";
                    case "Text":
                        return "string";
                    case "Money":
                        return "decimal";
                    case "SecureString":
                        return "System.Security.SecureString";
                    case "Logical":
                        return "bool";
                    case "DateTime":
                        return "DateTime";
                    case "Object":
                        return "object";
                    case "Текст":
                        return "string";
                    case "Число":
                        return "double";
                    case "MailMessage":
                        return "MailHelpers.MailMessage";
                    case "List<MailMessage>":
                        return "Collections.Generic.List[MailHelpers.MailMessage]";
                    case "Список":
                        return "Collections.Generic.List[object]";
                    case "RobotID":
                        return "MainHelpers.ProcessID";
                    case "NewProcessID":
                        return "MainHelpers.ProcessID";
                    case "ProcessID":
                        return "MainHelpers.ProcessID";
                    case "Словарь":
                        return "System.Collections.Generic.Dictionary[[object],[object]]";
                    case "Таблица Данных":
                        return "System.Data.DataTable";
                    case "Список Таблиц Данных":
                        return "Collections.Generic.List[System.Data.DataTable]";
                    case "SAPConnection":
                        return "SAPhelpers.SAPConnection";
                    case "WindowObject":
                        return "WindowEditor.ClassWindowEditorObject";
                    case "TerminalConnection":
                        return "TerminalHelpers.ClassMain";
                    // An unknown or null Type label falls through to "object".
                    default:
                        return "object";

                }
            }
            catch { }
            return "object";
        }

        /// <summary>
        /// Builds the new item through the copy constructor, which copies Name, Type and
        /// DiagramName.
        /// </summary>
        internal VariableItem Clone()
        {
            return new VariableItem(this);
        }
    }


    

}
