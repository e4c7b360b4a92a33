using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace ProcessAgent.FileRobot
{
	public class BlockInformation
	{
		/// <summary>
		/// ParentID вместо номера блока
		/// </summary>
		public string block_native_id { get; set; } = "";
		/// <summary>
		/// Removes every hyphen from the native id, so "a-b-c" gives "abc"; lookups by id use
		/// block_native_id, not this value.
		/// </summary>
		public string block_id { get { return block_native_id.Replace("-", ""); } }

		public string InternalName { get; set; } = "";

		public string Name { get; set; } = "";

		//Задано в DesignerItem.Content
		public string FunctionName { get; set; } = "";

		//Признак отключения блока, блок явно отключен
		public bool isEnabled = true;
		//Блок включен и не является точечным разрывом
		public bool IsEnabled { get { return isEnabled && !IsPointConnector; } }

		public DiagramInformation Diagram;
		public RobotClasses.ToolboxItemSettings ItemCode;

		public BlockInformation(DiagramInformation diagram)
		{
			Diagram = diagram;
		}

		//Точки разрыва соединений заменяем на объект соединения вида InOut
		public bool IsPointConnector { get { return InternalName == "PointConnector"; } }

		/// <summary>
		/// Per-connector counters used by GetEnabledConnectedItem to pick the least-used branch;
		/// 1000 marks a connector with no link.
		/// </summary>
		public int EnabledConnectedNext = 0;
		public int EnabledConnectedYes = 0;
		public int EnabledConnectedOut = 0;
		public int EnabledConnectedError = 0;

		public bool IsEnabledConnectedZero
		{
			get { return EnabledConnectedNext == 0 && EnabledConnectedYes == 0 && EnabledConnectedOut == 0 && EnabledConnectedError == 0; }
			// Setting true resets only counters below 1000, so connectors already marked as
			// missing stay out of the rotation; setting false does nothing.
			set
			{
				if (value)
				{
					if (EnabledConnectedNext < 1000) EnabledConnectedNext = 0;
					if (EnabledConnectedYes < 1000) EnabledConnectedYes = 0;
					if (EnabledConnectedOut < 1000) EnabledConnectedOut = 0;
					if (EnabledConnectedError < 1000) EnabledConnectedError = 0;
				}
			}
		}

		/// <summary>
		/// True when Next is not above any other counter; ties count as minimum, so several of
		/// these can be true at once.
		/// </summary>
		public bool IsMinEnabledConnectedNext
		{
			get
			{
				if (EnabledConnectedNext > EnabledConnectedYes) return false;
				if (EnabledConnectedNext > EnabledConnectedOut) return false;
				if (EnabledConnectedNext > EnabledConnectedError) return false;
				return true;
			}
		}
		public bool IsMinEnabledConnectedYes
		{
			get
			{
				if (EnabledConnectedYes > EnabledConnectedNext) return false;
				if (EnabledConnectedYes > EnabledConnectedOut) return false;
				if (EnabledConnectedYes > EnabledConnectedError) return false;
				return true;
			}
		}
		public bool IsMinEnabledConnectedOut
		{
			get
			{
				if (EnabledConnectedOut > EnabledConnectedYes) return false;
				if (EnabledConnectedOut > EnabledConnectedNext) return false;
				if (EnabledConnectedOut > EnabledConnectedError) return false;
				return true;
			}
		}
		public bool IsMinEnabledConnectedError
		{
			get
			{
				if (EnabledConnectedError > EnabledConnectedYes) return false;
				if (EnabledConnectedError > EnabledConnectedOut) return false;
				if (EnabledConnectedError > EnabledConnectedNext) return false;
				return true;
			}
		}

		public void ClearEnabledConnected()
		{
			EnabledConnectedNext = 0;
			EnabledConnectedYes = 0;
			EnabledConnectedOut = 0;
			EnabledConnectedError = 0;
		}


		public override string ToString()
		{
			return $"{Diagram.Name} -> {Name}({block_native_id})";
		}

		/// <summary>
		/// Returns the block linked from this block's named connector, or null when there is no
		/// link, the sink is not a designer item, or any lookup throws.
		/// </summary>
		internal BlockInformation GetConnectedItem(string sourceConnectorName)
		{
			try
			{
				var srcid = block_native_id;
				foreach (var c in Diagram.Root.Connections.Connection)
				{
					if (c.SourceID == srcid && c.SourceConnectorName == sourceConnectorName)
					{
						foreach (var t in Diagram.Root.DesignerItems.DesignerItem)
						{
							if (t.ID == c.SinkID)
							{
								return Diagram.GetBlock2ID(t.ID);
							}
						}
					}
				}
				return null;
			}
			catch { return null; }
		}

		/// <summary>
		/// Builds this block's code from its toolbox template, replacing each connector placeholder
		/// with the function name of the next enabled block, or removing it.
		/// </summary>
		internal string GetCode()
		{
			try
			{
				string code = ItemCode.Code;

				//Заменяем шаблоны в коде из RideDiagram на шаблоны для подстановки кода из редактора RobotProcessDesigner
				foreach (var connectorSettings in ItemCode.ToolboxItemSettingsConnectorsSettings.ConnectorsSettingsCollection.ConnectorSettings)
				{
					// Orientation placeholders such as {{{connectorRight}}} are renamed to the
					// connector's own name so the loop below can resolve them by name.
					string oldVar = "{{{connector" + connectorSettings.Orientation + "}}}";
					if (code.Contains(oldVar))
					{
						code = code.Replace(oldVar, "{{{connector-" + connectorSettings.Name + "}}}");
					}
				}

				// Orientation placeholders with no matching connector setting would otherwise stay
				// in the output, so they are dropped.
				code = code.Replace("{{{connectorLeft}}}", "");
				code = code.Replace("{{{connectorTop}}}", "");
				code = code.Replace("{{{connectorRight}}}", "");
				code = code.Replace("{{{connectorBottom}}}", "");

				// Each pass replaces every copy of one placeholder, so the loop ends once none
				// remain; a placeholder that resolves to itself would never end it.
				while (true)
				{
					//Ищем подключения к блоку в шаблоне 
					string connectorName = ClassSystem.GetSubString(code, "{{{connector-", "}}}");
					if (connectorName.Length == 0) break;

					string connectorOldName = "{{{connector-" + connectorName + "}}}";

					//Блок подключений в нашем блоке
					BlockInformation connectedItem = GetConnectedItem(connectorName);
					if (connectedItem == null)
                    {
                        //Блок подключений пуст
                        code = code.Replace(connectorOldName, "");
                        continue;
                    }

					//Первый запрос блоков, подключенных к текущему, с отключенным учетом игнорируемых при редактировании блоков
					if (IsEnabledConnectedZero) connectedItem.IsEnabledConnectedZero = true;

					//Оставляем только блоки, которые не игнорируются при редактировании
					while (connectedItem != null && !connectedItem.IsEnabled) connectedItem = GetEnabledConnectedItem(connectedItem);

					if (connectedItem == null)
					{
						//Сразу закончились варианты, продолжения нет
						code = code.Replace(connectorOldName, "");
						continue;
					}

					//Вариантов больше не осталось, пишем последующие блоки в код заменой имени функции для подключенного блока
					code = code.Replace(connectorOldName, connectedItem.FunctionName);
				}

				// User blocks get their body wrapped in error handling after all placeholders are
				// resolved, so the inserted text is never scanned for connectors.
				if (InternalName.StartsWith("MyBlock")) CorrectMyBlockCode(ref code);

				return code;
			}
			catch { }
			// Any failure while building gives empty code instead of throwing.
			return "";
		}

		/// <summary>
		/// Выдает раскрытый по блоку Parent блок для минимального назначенного подключения, если он есть
		/// </summary>
		/// <returns></returns>
		public BlockInformation GetEnabledConnectedItem()
		{
			return GetEnabledConnectedItem(this);
		}

		/// <summary>
		/// Picks the connector of mainItem with the lowest use counter, in the order Next, Yes,
		/// Out, Error, increments it and returns the linked block, which may be null.
		/// </summary>
		public BlockInformation GetEnabledConnectedItem(BlockInformation mainItem)
		{
			try
			{
				//Запрашиваем доступные блоки и текущие подключения
				var itemNext = mainItem.GetConnectedItem("Next");
				var itemYes = mainItem.GetConnectedItem("Yes");
				var itemOut = mainItem.GetConnectedItem("Out");
				var itemError = mainItem.GetConnectedItem("Error");

				//Оставляем только те подключения, которые нужны для блоков с конкретными путями выполнения
				if (mainItem.InternalName == "TryCatchContainer" || mainItem.InternalName == "CollapseContainer") itemNext = null;
				if (mainItem.InternalName == "SwitchCase") itemNext = mainItem.GetConnectedItem("Default");
				if (mainItem.InternalName == "PointConnector") itemNext = mainItem.GetConnectedItem("InOut");

				//Устанавливаем минимальный приоритет для отсутствующих подключений, чтоб не увеличивались их счетчики
				if (itemNext == null) mainItem.EnabledConnectedNext = 1000;
				if (itemYes == null) mainItem.EnabledConnectedYes = 1000;
				if (itemOut == null) mainItem.EnabledConnectedOut = 1000;
				if (itemError == null) mainItem.EnabledConnectedError = 1000;

				//Увеличиваем минимальный счетчик и возвращаем соответствующий блок подключения
				if (mainItem.IsMinEnabledConnectedNext) { mainItem.EnabledConnectedNext++; return itemNext; }
				if (mainItem.IsMinEnabledConnectedYes) { mainItem.EnabledConnectedYes++; return itemYes; }
				if (mainItem.IsMinEnabledConnectedOut) { mainItem.EnabledConnectedOut++; return itemOut; }
				if (mainItem.IsMinEnabledConnectedError) { mainItem.EnabledConnectedError++; return itemError; }
			}
			catch { }
			return null;
		}

		/// <summary>
		/// Обработка кода для прерываний
		/// </summary>
		/// <param name="code">Код MyBlock</param>
		internal void CorrectMyBlockCode(ref string code)
		{
			try
			{
				//Ищем границы, в которых нужно обернуть код в try{} ..}catch {return} {

				int beginIndex = code.IndexOf('{');		//Первый символ {, открывающий основной блок в коде всех функций
				int endIndex = code.LastIndexOf('}');		//Последний символ }, закрывающий основной блок

				if (beginIndex < 0 || endIndex < 0) return;

				// Inserts directly before the last }, and does so before the start
				// insertion so beginIndex is still valid.
				code = code.Insert(endIndex, "} catch { $__Error.ExceptionCatch($_); return; }");
				code = code.Insert(beginIndex + 1, "try {");

			}
			catch { }
		}


		/// <summary>
		/// Для отдельного автопилота необходимо пересчитать пути к питону в блоке Python
		/// </summary>
		internal void CorrectPythonBlocksForAutopilot()
		{
			try
			{
				// Only standalone runs rewrite the interpreter path; other modes keep the stored
				// value.
				if (!ClassStartMode.IsAutopilot) return;

				if (InternalName == "InvokePythonCode")
				{
					RobotClasses.Property prop = null;

					foreach(var p in ItemCode.Properties.PropertiesCollection.Property)
					{
						if (p.Name == "Configuration")
						{
							prop = p;
							break;
						}
					}

					if (prop == null) return;

					if (ClassSystem.IsEmpty(prop.Value)) return;

					//Корректируем путь к питону, если идет автопилот
					string jsonvalue = prop.Value;
					// The Configuration value is stored quoted and HTML-encoded JSON, so it is
					// unwrapped and decoded before parsing and rebuilt in reverse order after.
					jsonvalue = jsonvalue.Trim('\"');
					jsonvalue = HttpUtility.HtmlDecode(jsonvalue);

					var pyprop = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonPython>(jsonvalue);
					// Replacing the path loses any JSON fields not declared in JsonPython when the
					// object is serialized again.
					pyprop.PythonPath = ClassSystem.GetAutopilotPythonPath(pyprop.PythonPath);

					jsonvalue = Newtonsoft.Json.JsonConvert.SerializeObject(pyprop);
					jsonvalue = HttpUtility.HtmlEncode(jsonvalue);

					prop.Value = "\"" + jsonvalue + "\"";
				}
			}
			catch { }
		}


		public class JsonPython
		{
			[JsonProperty("code")]
			public string Code { get; set; } = "";

			[JsonProperty("variables")]
			public List<PythonVariable> Variables { get; set; }

			[JsonProperty("version")]
			public string Version { get; set; } = "Auto";

			[JsonProperty("pythonpath")]
			public string PythonPath { get; set; } = "";

			[JsonProperty("projectpath")]
			public string ProjectPath { get; set; } = "";
		}

		public class PythonVariable
		{
			[JsonProperty("psname")]
			public string PSName { get; set; } = "";

			[JsonProperty("pythonname")]
			public string PythonName { get; set; } = "";

			[JsonProperty("type")]
			public string Type { get; set; } = "string";

			[JsonProperty("dir")]
			public string Direction { get; set; } = "In";
		}

	}
}
