/*
 * Holds one editor diagram: its names, its generated class code, the blocks built from it, its
 * private variables and the deserialized Root. The lookup methods scan Blocks or PrivateVariables
 * in list order and return the first match. BlockInformation.GetConnectedItem reads Root to follow
 * connections and then resolves the target block through GetBlock2ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ProcessAgent.FileRobot
{
	public class DiagramInformation
	{
		/// <summary>
		/// Заголовок блока иллюстрации редактора
		/// </summary>
		public string Name { get; set; } = "";
		/// <summary>
		/// Уникальное имя класса
		/// </summary>
		public string ClassName { get; set; } = "";
		/// <summary>
		/// Сформированный код класса
		/// </summary>
		public string ClassCode { get; set; } = "";

		/// <summary>
		/// Order matters: when several blocks match a lookup, the earliest one wins.
		/// </summary>
		public List<BlockInformation> Blocks = new List<BlockInformation>();
		public List<RobotClasses.DiagramProperty> PrivateVariables = new List<RobotClasses.DiagramProperty>();
		public RobotClasses.Root Root;

		public override string ToString()
		{
			return Name;
		}

		internal string GetBlockStart()
		{
			// Returns the FunctionName of the first Start block, or an empty string if there is
			// none.
			foreach (var block in Blocks) if (block.InternalName == "Start") return block.FunctionName;
			return "";
		}


		internal string GetBlocksEnd()
		{
			StringBuilder sb = new StringBuilder();
			// Two ReturnOrStop blocks named F1 and F2 give "F1";"F2", quotes included. With no
			// such blocks the result is empty.
			foreach (var block in Blocks) if (block.InternalName == "ReturnOrStop") { 
					if(sb.Length > 0) sb.Append(";");
					sb.Append("\"" + block.FunctionName + "\"");
				}
			return sb.ToString();
		}


		internal BlockInformation GetBlock(string internalName)
		{
			internalName = internalName ?? "";
			internalName = internalName.ToLower();
			// Matching ignores case and a null name is treated as empty. Only the isEnabled field
			// is checked, so a PointConnector block can still be returned.
			foreach (var block in Blocks) if (block.InternalName.ToLower() == internalName && block.isEnabled) return block;
			return null;
		}



		internal BlockInformation GetBlock2ID(string id)
		{
			id = id ?? "";
			id = id.ToLower();
			// Disabled blocks match here as well.
			foreach (var block in Blocks) if (block.block_native_id.ToLower() == id) return block;
			return null;
		}



		internal RobotClasses.DiagramProperty GetPrivateVariable(string origvariable)
		{
			var variable = origvariable ?? "";
			variable = variable.ToLower();
			foreach (var v in PrivateVariables)
			{
				if (v.Name.ToLower() == variable) return v;
				// A braced reference also matches: "{Count}" finds the variable Count.
				if("{" + v.Name.ToLower() + "}" == variable) return v;
			}

			// On a miss, an object-typed, non-global entry is appended with the original spelling,
			// so later calls with the same name find this entry.
			var item = new RobotClasses.DiagramProperty { Name = origvariable, Type = "object", DefaultValue = "", IsGlobal = "false" };
			PrivateVariables.Add(item);
			return item;
		}


		internal void AddPrivateVariable(RobotClasses.DiagramProperty item)
		{
			var variable = item.Name ?? "";
			variable = variable.ToLower();
			// A name already present, in any case, is ignored, so the first item added keeps its
			// settings.
			foreach (var v in PrivateVariables) if (v.Name.ToLower() == variable) return;

			PrivateVariables.Add(item);
		}

	}
}
