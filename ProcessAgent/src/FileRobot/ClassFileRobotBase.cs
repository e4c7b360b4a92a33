/*
 * Converts a zipped robot package into a PowerShell script. GeneratePS unpacks the archive into a
 * work folder and reads its reference list, project properties and diagram version. It then builds
 * a ClassFileRobot100 or ClassFileRobot125, fills in the shared fields and calls its
 * InternalGeneratePS override. The base class keeps the diagram and global-variable lists, lookups
 * over them, and text rewriters that turn designer expressions into PowerShell syntax. Operator
 * words and math calls get PowerShell forms, and variables get script scope or a per-diagram class
 * prefix depending on Version. Two generators emit PowerShell functions that pass argument values
 * through a JSON file, and both run each expression through the FullRefactoringExpression hook.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;
using MainHelpers;
using Newtonsoft.Json;
using static ProcessAgent.FileRobot.RobotClasses;

namespace ProcessAgent.FileRobot
{
	public class ClassFileRobotBase
	{
		/// <summary>
		/// Chosen in GeneratePS from the package's diagram version. The variable rewriters read it:
		/// Version100 gives every variable plain script scope, while Version125 gives non-global
		/// variables a per-diagram class prefix.
		/// </summary>
		public FileRobotVersion Version;

		public bool IsRebuild;

		/// <summary>
		/// Unpacks fileRobot into PathWorkData under "_" plus the file name, adding "_" plus
		/// Environment.TickCount when rebuilding so each rebuild gets its own folder. For example,
		/// a rebuild of "Robot.zip" at tick 5000 uses "_Robot_5000" and writes "Robot_5000.ps1"
		/// inside it. Any exception is logged, and a bare ClassFileRobotBase is returned whose
		/// PSFileName begins with "ERROR: ", so callers can detect failure from that prefix.
		/// </summary>
		public static ClassFileRobotBase GeneratePS(string fileRobot, bool isrebuild)
		{
			try
			{
				string suffix = isrebuild ? string.Format("_{0}", Environment.TickCount) : "";
				string name = Path.GetFileNameWithoutExtension(fileRobot);
				string pathExtract = Path.Combine(Paths.PathWorkData, "_" + name + suffix);
				// Failures while clearing or creating the folder are only logged. If the folder is
				// unusable, the extraction below throws and the outer handler runs.
				try
				{
					ClassSystem.ClearDirectory(pathExtract);
				}
				catch (Exception ex)
				{
					App.cLog.WriteProcessLog(ex);
				}
				try
				{
					Directory.CreateDirectory(pathExtract);
				}
				catch (Exception ex2)
				{
					App.cLog.WriteProcessLog(ex2);
				}
				new FastZip().ExtractZip(fileRobot, pathExtract, null);
				string psFileName = Path.Combine(pathExtract, name + suffix + ".ps1");
				string[] references = GetReferences(pathExtract);
				ClassPropertiesObject.PropertiesObject properties = GetProperties(pathExtract);
				// Any diagram version other than exactly "1.25" falls back to Version100,
				// including null when __app.process cannot be read.
				FileRobotVersion version = FileRobotVersion.Version100;
				string diagramVersion = GetDiagramVersion(pathExtract);
				if (diagramVersion == "1.25")
				{
					version = FileRobotVersion.Version125;
				}
				if (version == FileRobotVersion.Version100)
				{
					ClassFileRobotBase robot100 = new ClassFileRobot100
					{
						FileRobot = fileRobot,
						NameFileRobot = name,
						IsRebuild = isrebuild
					};
					// The operator table must be filled before InternalGeneratePS runs, because
					// RefactoringExpressionConsts returns its input untouched while the list is
					// empty.
					robot100.InitializeExpressionConsts();
					robot100.PathExtract = pathExtract;
					robot100.PSFileName = psFileName;
					robot100.Version = version;
					robot100.References.AddRange(references);
					robot100.Properties = properties;
					robot100.InternalGeneratePS();
					return robot100;
				}
				if (version == FileRobotVersion.Version125)
				{
					ClassFileRobotBase robot125 = new ClassFileRobot125
					{
						FileRobot = fileRobot,
						NameFileRobot = name,
						IsRebuild = isrebuild
					};
					robot125.InitializeExpressionConsts();
					robot125.PathExtract = pathExtract;
					robot125.PSFileName = psFileName;
					robot125.Version = version;
					robot125.References.AddRange(references);
					robot125.Properties = properties;
					robot125.InternalGeneratePS();
					return robot125;
				}
			}
			catch (Exception ex3)
			{
				App.cLog.WriteProcessLog(ex3);
				return new ClassFileRobotBase
				{
					PSFileName = "ERROR: " + ex3.Message
				};
			}
			return null;
		}

		/// <summary>
		/// Deserializes the first "*.sherpa" file in the extract folder as a project object and
		/// returns its Properties. If there is no such file, GetFiles returns an empty array and
		/// indexing it throws, so the result is null, as it is for any read or parse failure.
		/// </summary>
		private static ClassPropertiesObject.PropertiesObject GetProperties(string pathExtract)
		{
			ClassPropertiesObject.PropertiesObject result;
			try
			{
				string json = File.ReadAllText(Directory.GetFiles(pathExtract, "*.sherpa")[0], new System.Text.UTF8Encoding());
				ClassPropertiesObject.ProjectObject projectObject = JsonConvert.DeserializeObject<ClassPropertiesObject.ProjectObject>(json);
				result = projectObject.Properties;
			}
			catch
			{
				result = null;
			}
			return result;
		}

		/// <summary>
		/// Returns an empty string when no project properties were loaded.
		/// </summary>
		public string GetSettingsKeys()
		{
			return (this.Properties != null) ? this.Properties.GetSettingsKeys() : "";
		}

		/// <summary>
		/// Deserializes a process XML file and looks for the first non-group designer item whose
		/// InternalName is "Start". The version depends on whether that item's Code contains
		/// "Version125". The result is None if no Start item exists or if anything in reading or
		/// parsing throws.
		/// </summary>
		private static FileRobotVersion CheckVersion(string fileProcess)
		{
			try
			{
				string xml = File.ReadAllText(fileProcess, new System.Text.UTF8Encoding());
				Root root = Serializer.Xml.Deserialize<Root>(xml);
				foreach (DesignerItem designerItem in root.DesignerItems.DesignerItem)
				{
					if (!ClassSystem.ToBoolean(designerItem.IsGroup))
					{
						designerItem.ItemCode = Serializer.Xml.Deserialize<ToolboxItemSettings>(designerItem.Content);
						if (designerItem.ItemCode.InternalName == "Start")
						{
							if (designerItem.ItemCode.Code.Contains("Version125"))
							{
								return FileRobotVersion.Version125;
							}
							return FileRobotVersion.Version100;
						}
					}
				}
			}
			catch
			{
			}
			return FileRobotVersion.None;
		}

		/// <summary>
		/// Sets Version from a Start item only while Version is still None, so the first Start item
		/// seen decides it and later calls change nothing. Exceptions, such as a missing ItemCode,
		/// are swallowed.
		/// </summary>
		private void CheckVersion(DesignerItem item)
		{
			try
			{
				if (this.Version != FileRobotVersion.None)
				{
					return;
				}
				if (item.ItemCode.InternalName == "Start")
				{
					if (item.ItemCode.Code.Contains("Version125"))
					{
						this.Version = FileRobotVersion.Version125;
					}
					else
					{
						this.Version = FileRobotVersion.Version100;
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Does nothing here; GeneratePS calls it as the last step after all shared fields are set.
		/// </summary>
		public virtual void InternalGeneratePS()
		{
		}

		/// <summary>
		/// Checks each block in every diagram against NotLinuxAvailable by InternalName. It returns
		/// an empty string when none match or when an error occurs. Otherwise it returns a header
		/// followed by one line per block, written as "DisplayName"(block_native_id).
		/// </summary>
		public string CheckLinuxAvailable()
		{
			try
			{
				StringBuilder stringBuilder = new StringBuilder();
				foreach (DiagramInformation diagramInformation in this.Diagrams)
				{
					foreach (BlockInformation blockInformation in diagramInformation.Blocks)
					{
						string item = blockInformation.InternalName;
						if (this.NotLinuxAvailable.Contains(item))
						{
							stringBuilder.AppendLine(string.Format("\"{0}\"({1})", blockInformation.ItemCode.DisplayName, blockInformation.block_native_id));
						}
					}
				}
				if (stringBuilder.Length == 0)
				{
					return "";
				}
				return "These blocks are not available in the Linux robot: " + Environment.NewLine + stringBuilder.ToString();
			}
			catch (Exception ex)
			{
				App.cLog.WriteProcessLog(ex);
			}
			return "";
		}

		/// <summary>
		/// Matches block_native_id case-insensitively across all diagrams and returns the first
		/// hit. A null id is treated as an empty string.
		/// </summary>
		public BlockInformation GetBlock2ID(string id)
		{
			id = (id ?? "").ToLower();
			foreach (DiagramInformation diagramInformation in this.Diagrams)
			{
				foreach (BlockInformation blockInformation in diagramInformation.Blocks)
				{
					if (blockInformation.block_native_id.ToLower() == id)
					{
						return blockInformation;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the first diagram whose ClassName equals className, ignoring case.
		/// </summary>
		public DiagramInformation GetDiagram2ClassName(string className)
		{
			className = className.ToLower();
			foreach (DiagramInformation diagramInformation in this.Diagrams)
			{
				if (diagramInformation.ClassName.ToLower() == className)
				{
					return diagramInformation;
				}
			}
			return null;
		}

		/// <summary>
		/// Makes two passes over the diagrams. The first compares names with the ".process"
		/// extension removed. If that finds nothing, the second strips any extension from both
		/// sides, so an input such as "main.txt" can still match a diagram named "Main.process". A
		/// null or empty name returns null, and errors are logged and also return null.
		/// </summary>
		public DiagramInformation GetDiagram2Name(string diagramName)
		{
			try
			{
				diagramName = (diagramName ?? "").ToLower();
				if (string.IsNullOrEmpty(diagramName))
				{
					return null;
				}
				diagramName = ClassSystem.GetNameWithoutExtension(diagramName, ".process");
				foreach (DiagramInformation diagramInformation in this.Diagrams)
				{
					if (ClassSystem.GetNameWithoutExtension(diagramInformation.Name, ".process").ToLower() == diagramName)
					{
						return diagramInformation;
					}
				}
				diagramName = Path.GetFileNameWithoutExtension(diagramName);
				foreach (DiagramInformation diagramInformation2 in this.Diagrams)
				{
					if (Path.GetFileNameWithoutExtension(diagramInformation2.Name).ToLower() == diagramName)
					{
						return diagramInformation2;
					}
				}
			}
			catch (Exception ex)
			{
				App.cLog.WriteProcessLog(ex);
			}
			return null;
		}

		/// <summary>
		/// Replaces every double quote with a space instead of removing it, so the string keeps its
		/// length. Null and strings shorter than two characters come back unchanged.
		/// </summary>
		internal string RemoveQuote(string value)
		{
			if (value == null || value.Length < 2)
			{
				return value;
			}
			return value.Replace("\"", " ");
		}

		/// <summary>
		/// Checks only the first case-insensitive occurrence of name. It returns true when that
		/// occurrence is preceded by '$'. A match at index 0 gives false because nothing can
		/// precede it.
		/// </summary>
		internal bool IsVariable(string code, string name)
		{
			int index = code.ToLower().IndexOf(name.ToLower());
			return index > 0 && code[index - 1] == '$';
		}

		/// <summary>
		/// Reads the start attribute of __app.process and returns its file name without extension.
		/// Any failure returns null.
		/// </summary>
		internal string GetDiagramNameStart()
		{
			string result;
			try
			{
				dynamic appInfo = DynamicXml.Parse(File.ReadAllText(Path.Combine(this.PathExtract, "__app.process"), new System.Text.UTF8Encoding()));
				result = Path.GetFileNameWithoutExtension((string)appInfo.start);
			}
			catch
			{
				result = null;
			}
			return result;
		}

		/// <summary>
		/// Returns the version attribute of __app.process as text, or null when the file or
		/// attribute cannot be read. GeneratePS compares this result with "1.25".
		/// </summary>
		internal static string GetDiagramVersion(string pathExtract)
		{
			string result;
			try
			{
				dynamic appInfo = DynamicXml.Parse(File.ReadAllText(Path.Combine(pathExtract, "__app.process"), new System.Text.UTF8Encoding()));
				result = string.Format("{0}", appInfo.version);
			}
			catch
			{
				result = null;
			}
			return result;
		}

		/// <summary>
		/// Reads __references.dat line by line and drops an entry matching ExcludeReference,
		/// ignoring case. The loop breaks right after the first removal, so at most one line is
		/// removed. A missing or unreadable file gives an empty array.
		/// </summary>
		internal static string[] GetReferences(string pathExtract)
		{
			string[] result;
			try
			{
				List<string> list = File.ReadAllLines(Path.Combine(pathExtract, "__references.dat"), new System.Text.UTF8Encoding()).ToList<string>();
				for (int i = 0; i < list.Count; i++)
				{
					string reference = list[i];
					bool isExcluded = false;
					string[] excludeReference = ClassFileRobotBase.ExcludeReference;
					for (int j = 0; j < excludeReference.Length; j++)
					{
						if (excludeReference[j].Equals(reference, StringComparison.InvariantCultureIgnoreCase))
						{
							isExcluded = true;
							break;
						}
					}
					if (isExcluded)
					{
						list.RemoveAt(i);
						break;
					}
				}
				result = list.ToArray();
			}
			catch
			{
				result = new string[0];
			}
			return result;
		}

		/// <summary>
		/// Applies each ExpressionConstItem in list order, scanning the whole string for its Source
		/// without regard to case. For "a and b", the AND rule gives "a  -and  b". Because the
		/// order is fixed, longer forms such as "&gt;=" and "NOT LIKE" become " -ge " and "
		/// -notlike " before the shorter "&gt;" or "LIKE" rules run, and those later rules then
		/// skip the results.
		/// </summary>
		internal string RefactoringExpressionConsts(string value)
		{
			if (this.ExpressionConsts == null || this.ExpressionConsts.Count == 0)
			{
				return value;
			}
			foreach (ClassFileRobotBase.ExpressionConstItem expressionConstItem in this.ExpressionConsts)
			{
				int i = 0;
				while (i < value.Length)
				{
					int position = value.IndexOf(expressionConstItem.Source, i, StringComparison.InvariantCultureIgnoreCase);
					if (position == -1)
					{
						break;
					}
					// '#' means the item has no parent character. Otherwise a match directly after
					// ParentSym is skipped. This stops "-and" from becoming "- -and ", and stops
					// "[Math]::Abs(" from gaining a second prefix.
					if (expressionConstItem.ParentSym != '#' && position > 0 && value[position - 1] == expressionConstItem.ParentSym)
					{
						i = position + expressionConstItem.Source.Length;
					}
					else
					{
						// A letter, digit, '$', '_', ':' or '.' directly before the match means it
						// is part of a longer word or member access. For example, in "BRAND" the
						// "AND" follows 'R', so it is left alone.
						if (expressionConstItem.CheckFirstSym && position > 0)
						{
							char before = value[position - 1];
							if (char.IsLetterOrDigit(before) || before == '$' || before == '_' || before == ':' || before == '.')
							{
								i = position + expressionConstItem.Source.Length;
								continue;
							}
						}
						// Uses the same character test on the character after the match, so "ANDY"
						// is not rewritten.
						if (expressionConstItem.CheckLastSym && position + expressionConstItem.Source.Length < value.Length)
						{
							char after = value[position + expressionConstItem.Source.Length];
							if (char.IsLetterOrDigit(after) || after == '$' || after == '_' || after == ':' || after == '.')
							{
								i = position + expressionConstItem.Source.Length;
								continue;
							}
						}
						value = value.Remove(position, expressionConstItem.Source.Length);
						value = value.Insert(position, expressionConstItem.Replace);
						// Scanning resumes after the inserted text, so the same rule never rescans
						// its own replacement.
						i = position + expressionConstItem.Replace.Length;
					}
				}
			}
			return value;
		}

		/// <summary>
		/// Fills ExpressionConsts in the order RefactoringExpressionConsts applies them. Each call
		/// appends, so the table is built once in GeneratePS. The order matters: multi-character
		/// and "NOT ..." forms come before their shorter parts.
		/// </summary>
		private void InitializeExpressionConsts()
		{
			this.ExpressionConsts.Add(new ClassFileRobotBase.ExpressionConstItem
			{
				Source = "AND",
				Replace = " -and ",
				ParentSym = '-',
				CheckFirstSym = true,
				CheckLastSym = true
			});
			this.ExpressionConsts.Add(new ClassFileRobotBase.ExpressionConstItem
			{
				Source = "OR",
				Replace = " -or ",
				ParentSym = '-',
				CheckFirstSym = true,
				CheckLastSym = true
			});
			this.ExpressionConsts.Add(new ClassFileRobotBase.ExpressionConstItem
			{
				Source = "XOR",
				Replace = " -xor ",
				ParentSym = '-',
				CheckFirstSym = true,
				CheckLastSym = true
			});
			this.ExpressionConsts.Add(new ClassFileRobotBase.ExpressionConstItem
			{
				Source = "==",
				Replace = " -eq ",
				ParentSym = '#'
			});
			this.ExpressionConsts.Add(new ClassFileRobotBase.ExpressionConstItem
			{
				Source = "!=",
				Replace = " -ne ",
				ParentSym = '#'
			});
			this.ExpressionConsts.Add(new ClassFileRobotBase.ExpressionConstItem
			{
				Source = "<>",
				Replace = " -ne ",
				ParentSym = '#'
			});
			this.ExpressionConsts.Add(new ClassFileRobotBase.ExpressionConstItem
			{
				Source = ">=",
				Replace = " -ge ",
				ParentSym = '#'
			});
			this.ExpressionConsts.Add(new ClassFileRobotBase.ExpressionConstItem
			{
				Source = "<=",
				Replace = " -le ",
				ParentSym = '#'
			});
			this.ExpressionConsts.Add(new ClassFileRobotBase.ExpressionConstItem
			{
				Source = ">",
				Replace = " -gt ",
				ParentSym = '#'
			});
			this.ExpressionConsts.Add(new ClassFileRobotBase.ExpressionConstItem
			{
				Source = "<",
				Replace = " -lt ",
				ParentSym = '#'
			});
			this.ExpressionConsts.Add(new ClassFileRobotBase.ExpressionConstItem
			{
				Source = "NOT LIKE",
				Replace = " -notlike ",
				ParentSym = '-',
				CheckFirstSym = true,
				CheckLastSym = true
			});
			this.ExpressionConsts.Add(new ClassFileRobotBase.ExpressionConstItem
			{
				Source = "LIKE",
				Replace = " -like ",
				ParentSym = '-',
				CheckFirstSym = true,
				CheckLastSym = true
			});
			this.ExpressionConsts.Add(new ClassFileRobotBase.ExpressionConstItem
			{
				Source = "NOT MATCH",
				Replace = " -notmatch ",
				ParentSym = '-',
				CheckFirstSym = true,
				CheckLastSym = true
			});
			this.ExpressionConsts.Add(new ClassFileRobotBase.ExpressionConstItem
			{
				Source = "MATCH",
				Replace = " -match ",
				ParentSym = '-',
				CheckFirstSym = true,
				CheckLastSym = true
			});
			this.ExpressionConsts.Add(new ClassFileRobotBase.ExpressionConstItem
			{
				Source = "NOT CONTAINS",
				Replace = " -notcontains ",
				ParentSym = '-',
				CheckFirstSym = true,
				CheckLastSym = true
			});
			this.ExpressionConsts.Add(new ClassFileRobotBase.ExpressionConstItem
			{
				Source = "CONTAINS",
				Replace = " -contains ",
				ParentSym = '-',
				CheckFirstSym = true,
				CheckLastSym = true
			});
			this.ExpressionConsts.Add(new ClassFileRobotBase.ExpressionConstItem
			{
				Source = "NOT IN",
				Replace = " -notin ",
				ParentSym = '-',
				CheckFirstSym = true,
				CheckLastSym = true
			});
			this.ExpressionConsts.Add(new ClassFileRobotBase.ExpressionConstItem
			{
				Source = "NOT",
				Replace = " -not ",
				ParentSym = '-',
				CheckFirstSym = true,
				CheckLastSym = true
			});
			// Math functions use ':' as the parent character and check only the preceding
			// character. "Abs(" becomes "[Math]::Abs(", while "$x.Abs(" or an already prefixed
			// call stays as it is.
			this.ExpressionConsts.Add(new ClassFileRobotBase.ExpressionConstItem
			{
				Source = "Abs(",
				Replace = "[Math]::Abs(",
				ParentSym = ':',
				CheckFirstSym = true
			});
			this.ExpressionConsts.Add(new ClassFileRobotBase.ExpressionConstItem
			{
				Source = "Acos(",
				Replace = "[Math]::Acos(",
				ParentSym = ':',
				CheckFirstSym = true
			});
			this.ExpressionConsts.Add(new ClassFileRobotBase.ExpressionConstItem
			{
				Source = "Asin(",
				Replace = "[Math]::Asin(",
				ParentSym = ':',
				CheckFirstSym = true
			});
			this.ExpressionConsts.Add(new ClassFileRobotBase.ExpressionConstItem
			{
				Source = "Atan(",
				Replace = "[Math]::Atan(",
				ParentSym = ':',
				CheckFirstSym = true
			});
			this.ExpressionConsts.Add(new ClassFileRobotBase.ExpressionConstItem
			{
				Source = "Atan2(",
				Replace = "[Math]::Atan2(",
				ParentSym = ':',
				CheckFirstSym = true
			});
			this.ExpressionConsts.Add(new ClassFileRobotBase.ExpressionConstItem
			{
				Source = "BigMul(",
				Replace = "[Math]::BigMul(",
				ParentSym = ':',
				CheckFirstSym = true
			});
			this.ExpressionConsts.Add(new ClassFileRobotBase.ExpressionConstItem
			{
				Source = "Ceiling(",
				Replace = "[Math]::Ceiling(",
				ParentSym = ':',
				CheckFirstSym = true
			});
			this.ExpressionConsts.Add(new ClassFileRobotBase.ExpressionConstItem
			{
				Source = "Cos(",
				Replace = "[Math]::Cos(",
				ParentSym = ':',
				CheckFirstSym = true
			});
			this.ExpressionConsts.Add(new ClassFileRobotBase.ExpressionConstItem
			{
				Source = "Cosh(",
				Replace = "[Math]::Cosh(",
				ParentSym = ':',
				CheckFirstSym = true
			});
			this.ExpressionConsts.Add(new ClassFileRobotBase.ExpressionConstItem
			{
				Source = "DivRem(",
				Replace = "[Math]::DivRem(",
				ParentSym = ':',
				CheckFirstSym = true
			});
			this.ExpressionConsts.Add(new ClassFileRobotBase.ExpressionConstItem
			{
				Source = "Exp(",
				Replace = "[Math]::Exp(",
				ParentSym = ':',
				CheckFirstSym = true
			});
			this.ExpressionConsts.Add(new ClassFileRobotBase.ExpressionConstItem
			{
				Source = "Floor(",
				Replace = "[Math]::Floor(",
				ParentSym = ':',
				CheckFirstSym = true
			});
			this.ExpressionConsts.Add(new ClassFileRobotBase.ExpressionConstItem
			{
				Source = "IEEERemainder(",
				Replace = "[Math]::IEEERemainder(",
				ParentSym = ':',
				CheckFirstSym = true
			});
			this.ExpressionConsts.Add(new ClassFileRobotBase.ExpressionConstItem
			{
				Source = "Log(",
				Replace = "[Math]::Log(",
				ParentSym = ':',
				CheckFirstSym = true
			});
			this.ExpressionConsts.Add(new ClassFileRobotBase.ExpressionConstItem
			{
				Source = "Log10(",
				Replace = "[Math]::Log10(",
				ParentSym = ':',
				CheckFirstSym = true
			});
			this.ExpressionConsts.Add(new ClassFileRobotBase.ExpressionConstItem
			{
				Source = "Max(",
				Replace = "[Math]::Max(",
				ParentSym = ':',
				CheckFirstSym = true
			});
			this.ExpressionConsts.Add(new ClassFileRobotBase.ExpressionConstItem
			{
				Source = "Min(",
				Replace = "[Math]::Min(",
				ParentSym = ':',
				CheckFirstSym = true
			});
			this.ExpressionConsts.Add(new ClassFileRobotBase.ExpressionConstItem
			{
				Source = "Pow(",
				Replace = "[Math]::Pow(",
				ParentSym = ':',
				CheckFirstSym = true
			});
			this.ExpressionConsts.Add(new ClassFileRobotBase.ExpressionConstItem
			{
				Source = "Round(",
				Replace = "[Math]::Round(",
				ParentSym = ':',
				CheckFirstSym = true
			});
			this.ExpressionConsts.Add(new ClassFileRobotBase.ExpressionConstItem
			{
				Source = "Sign(",
				Replace = "[Math]::Sign(",
				ParentSym = ':',
				CheckFirstSym = true
			});
			this.ExpressionConsts.Add(new ClassFileRobotBase.ExpressionConstItem
			{
				Source = "Sin(",
				Replace = "[Math]::Sin(",
				ParentSym = ':',
				CheckFirstSym = true
			});
			this.ExpressionConsts.Add(new ClassFileRobotBase.ExpressionConstItem
			{
				Source = "Sinh(",
				Replace = "[Math]::Sinh(",
				ParentSym = ':',
				CheckFirstSym = true
			});
			this.ExpressionConsts.Add(new ClassFileRobotBase.ExpressionConstItem
			{
				Source = "Sqrt(",
				Replace = "[Math]::Sqrt(",
				ParentSym = ':',
				CheckFirstSym = true
			});
			this.ExpressionConsts.Add(new ClassFileRobotBase.ExpressionConstItem
			{
				Source = "Tan(",
				Replace = "[Math]::Tan(",
				ParentSym = ':',
				CheckFirstSym = true
			});
			this.ExpressionConsts.Add(new ClassFileRobotBase.ExpressionConstItem
			{
				Source = "Tanh(",
				Replace = "[Math]::Tanh(",
				ParentSym = ':',
				CheckFirstSym = true
			});
			this.ExpressionConsts.Add(new ClassFileRobotBase.ExpressionConstItem
			{
				Source = "Truncate(",
				Replace = "[Math]::Truncate(",
				ParentSym = ':',
				CheckFirstSym = true
			});
		}

		/// <summary>
		/// Walks the shared Parser's tokens and rewrites tokens starting with '$' as scoped
		/// variable references. With Version100, "$count" becomes "$script:count". With Version125
		/// and diagram ClassName "Main", a non-global "$count" becomes "$script:clsMain.count". The
		/// isrefactoring flag always starts true, and the out value reports the state after the
		/// last token.
		/// </summary>
		public string RefactoringVariables(string value, DiagramInformation diagram, out bool isrefactoring)
		{
			isrefactoring = true;
			try
			{
				this.Parser.Reset(value);
				for (;;)
				{
					string token;
					if (!this.Parser.Next(out token))
					{
						break;
					}
					if (!string.IsNullOrEmpty(token))
					{
						if (token[0] == '$')
						{
							if (isrefactoring)
							{
								string name = token.TrimStart(new char[]
								{
									'$'
								});
								// Skips the built-in names true, false, null, env, matches and $_,
								// names that already carry env:, script: or global:, and names
								// starting with "__".
								if (name.Length != 0 && !(name.ToLower() == "false") && !(name.ToLower() == "true") && !(name.ToLower() == "null") && !(name.ToLower() == "env") && !name.ToLower().StartsWith("env:") && !(name.ToLower() == "matches") && !(name.ToLower() == "_") && !name.ToLower().StartsWith("script:") && !name.ToLower().StartsWith("global:") && !name.ToLower().StartsWith("__"))
								{
									bool isScript = this.Version == FileRobotVersion.Version100;
									DiagramProperty globalVariable = this.GetGlobalVariable(name);
									if (globalVariable != null)
									{
										// A global marked private is left untouched. Any other
										// global is forced to plain script scope even under
										// Version125.
										if (globalVariable.IsPrivate)
										{
											continue;
										}
										isScript = true;
									}
									if (isScript)
									{
										token = token.Insert(1, "script:");
									}
									else
									{
										diagram.GetPrivateVariable(name);
										token = token.Insert(1, "script:cls" + diagram.ClassName + ".");
									}
									this.Parser.Replace(token);
								}
							}
						}
						else if (token[0] == '#')
						{
							string comment = token.TrimStart(new char[]
							{
								'#'
							});
							if (comment.ToLower().Trim() == "stoprefactoring")
							{
								isrefactoring = false;
							}
							if (comment.ToLower().Trim() == "startrefactoring")
							{
								isrefactoring = true;
							}
						}
					}
				}
				// If any step throws, the catch returns the original value unchanged.
				this.Parser.Replace("$$", "$");
				value = this.Parser.ToString();
			}
			catch
			{
			}
			return value;
		}

		/// <summary>
		/// Works like RefactoringVariables but uses ParserTwoQuote, whose output sits in
		/// double-quoted strings. With Version125 and ClassName "Main", "$count" becomes
		/// "$($script:clsMain.count)", so the property access expands inside the string. Unlike
		/// RefactoringVariables, script-scope and global variables are left as written. The stop
		/// and start flag is local and always starts true.
		/// </summary>
		public string RefactoringVariablesTwoQuote(string value, DiagramInformation diagram)
		{
			try
			{
				bool isrefactoring = true;
				this.ParserTwoQuote.Reset(value);
				for (;;)
				{
					string token;
					if (!this.ParserTwoQuote.Next(out token))
					{
						break;
					}
					if (!string.IsNullOrEmpty(token))
					{
						if (token[0] == '$')
						{
							if (isrefactoring)
							{
								string name = token.TrimStart(new char[]
								{
									'$'
								});
								if (name.Length != 0 && !(name.ToLower() == "false") && !(name.ToLower() == "true") && !(name.ToLower() == "null") && !(name.ToLower() == "env") && !name.ToLower().StartsWith("env:") && !(name.ToLower() == "matches") && !(name.ToLower() == "_") && !name.ToLower().StartsWith("script:") && !name.ToLower().StartsWith("global:") && !name.ToLower().StartsWith("__"))
								{
									bool isScript = this.Version == FileRobotVersion.Version100;
									DiagramProperty globalVariable = this.GetGlobalVariable(name);
									if (globalVariable != null)
									{
										if (globalVariable.IsPrivate)
										{
											continue;
										}
										isScript = true;
									}
									if (!isScript)
									{
										diagram.GetPrivateVariable(name);
										token = token.Insert(1, "($script:cls" + diagram.ClassName + ".");
										// The closing parenthesis goes at the length of the
										// inserted prefix plus the name plus one for the leading
										// '$'. For "$count" with prefix "($script:clsMain.", that
										// is 17 + 5 + 1 = 23, the end of the token.
										token = token.Insert(("($script:cls" + diagram.ClassName + ".").Length + name.Length + 1, ")");
									}
									this.ParserTwoQuote.Replace(token);
								}
							}
						}
						else if (token[0] == '#')
						{
							string comment = token.TrimStart(new char[]
							{
								'#'
							});
							if (comment.ToLower().Trim() == "stoprefactoring")
							{
								isrefactoring = false;
							}
							if (comment.ToLower().Trim() == "startrefactoring")
							{
								isrefactoring = true;
							}
						}
					}
				}
				this.ParserTwoQuote.Replace("$$", "$");
				value = this.ParserTwoQuote.ToString();
			}
			catch
			{
			}
			return value;
		}

		/// <summary>
		/// Matches a global by name or by its braced form "{name}", ignoring case. The braced form
		/// is what remains of "${name}" once the leading '$' is trimmed. Names starting with "__"
		/// and the name "matches" return a newly created DiagramProperty, not null.
		/// </summary>
		public DiagramProperty GetGlobalVariable(string variable)
		{
			variable = (variable ?? "").ToLower();
			foreach (DiagramProperty diagramProperty in this.GlobalVariables)
			{
				if (diagramProperty.Name.ToLower() == variable)
				{
					return diagramProperty;
				}
				if ("{" + diagramProperty.Name.ToLower() + "}" == variable)
				{
					return diagramProperty;
				}
			}
			if (variable.StartsWith("__"))
			{
				return DiagramProperty.Create(variable, true);
			}
			if (variable == "matches")
			{
				return DiagramProperty.Create(variable, true);
			}
			return null;
		}

		/// <summary>
		/// Ensures an empty ProcessID becomes the literal "" pair. It also rewrites a Configuration
		/// value wrapped in a single pair of double quotes into a single-quoted PowerShell string.
		/// </summary>
		public void CorrectProperty(Property property)
		{
			if (property == null)
			{
				return;
			}
			if (property.Name == "ProcessID" && string.IsNullOrEmpty(property.Value))
			{
				property.Value = "\"\"";
			}
			if (property.Name == "Configuration")
			{
				string configuration = property.Value;
				// Needs more than two characters and no inner double quote: the first quote after
				// index 0 must be the last character. So a value like "a"b" is left unchanged.
				if (configuration != null && configuration.Length > 2)
				{
					if (configuration[0] == '"')
					{
						if (configuration.IndexOf('"', 1) == configuration.Length - 1)
						{
							configuration = configuration.Substring(1, configuration.Length - 2);
							foreach (char c in new char[]
							{
								'\'',
								'‘',
								'’',
								'‚',
								'‛'
							})
							{
								// Each listed apostrophe character is doubled so it stays literal
								// inside single quotes. For example, "a'b" becomes 'a''b'.
								configuration = configuration.Replace(c.ToString(), new string(c, 2));
							}
							property.Value = "'" + configuration + "'";
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns value unchanged here; both argument generators pass every argument expression
		/// through it.
		/// </summary>
		public virtual string FullRefactoringExpression(string value, DiagramInformation diagram)
		{
			return value;
		}

		/// <summary>
		/// Builds two PowerShell functions for a block: FunctionName + "RobotArgIn" and
		/// FunctionName + "RobotArgOut". Each loads the JSON argument list from a file, converts
		/// values with $__BinFormatter, and writes the list back. The file path is fixed at
		/// generation time as PathWorkData\{block_id}.json and embedded in the call text. Returns
		/// null when the block has no ProcessArguments property or when anything outside the inner
		/// try throws.
		/// </summary>
		public CodeRobotArguments GenerateCodeRobotBlock(BlockInformation block)
		{
			try
			{
				CodeRobotArguments codeRobotArguments = new CodeRobotArguments();
				DiagramInformation diagram = block.Diagram;
				Property property = block.ItemCode.Properties.PropertiesCollection.Property.FirstOrDefault((Property x) => x.Name == "ProcessArguments");
				if (property == null)
				{
					return null;
				}
				string argumentsFile = block.block_id + ".json";
				argumentsFile = Path.Combine(Paths.PathWorkData, argumentsFile);
				StringBuilder codeIn = new StringBuilder();
				StringBuilder codeOut = new StringBuilder();
				codeRobotArguments.ProcessedRobotArgumentsIn = block.FunctionName + "RobotArgIn(\"" + argumentsFile + "\")";
				codeRobotArguments.ProcessedRobotArgumentsOut = block.FunctionName + "RobotArgOut(\"" + argumentsFile + "\")";
				codeIn.AppendLine("function " + block.FunctionName + "RobotArgIn([string]$robotArguments) { try {");
				codeOut.AppendLine("function " + block.FunctionName + "RobotArgOut([string]$robotArguments) { try {");
				codeIn.AppendLine("$jsonvalue = [System.IO.File]::ReadAllText($robotArguments, [System.Text.Encoding]::UTF8);");
				codeIn.AppendLine("$listArgs = [Newtonsoft.Json.JsonConvert]::DeserializeObject($jsonvalue);");
				codeOut.AppendLine("$jsonvalue = [System.IO.File]::ReadAllText($robotArguments, [System.Text.Encoding]::UTF8);");
				codeOut.AppendLine("$listArgs = [Newtonsoft.Json.JsonConvert]::DeserializeObject($jsonvalue);");
				try
				{
					// The ProcessArguments value is stripped of surrounding double quotes and
					// HTML-decoded before being parsed as an Argument array. A parse failure is
					// swallowed, so the functions still get their read and write lines but no
					// argument lines.
					Argument[] arguments = JsonConvert.DeserializeObject<Argument[]>(HttpUtility.HtmlDecode((property?.Value ?? "").Trim(new char[]
					{
						'"'
					})));
					int index = 0;
					foreach (Argument argument in arguments)
					{
						string argumentValue = "";
						foreach (Property blockProperty in block.ItemCode.Properties.PropertiesCollection.Property)
						{
							// An argument's value comes from the block property of the same name,
							// with leading '$' ignored on both sides.
							if (blockProperty.Name.TrimStart(new char[]
							{
								'$'
							}) == argument.Name.TrimStart(new char[]
							{
								'$'
							}))
							{
								argumentValue = blockProperty.Value;
								break;
							}
						}
						if (ClassSystem.IsEmpty(argumentValue))
						{
							// The index advances for empty arguments too, so it always equals the
							// argument's position in the JSON array. Only "In" and "Out"
							// directions produce lines here.
							index++;
						}
						else
						{
							string expression = this.FullRefactoringExpression(argumentValue, diagram);
							if (argument.Direction == "In")
							{
								// Doubled braces are literal braces for string.Format. Index 0 and
								// expression "$x" give "try { $listArgs[0].Value =
								// $__BinFormatter.tobin($x); } catch{}".
								codeIn.AppendLine(string.Format("try {{ $listArgs[{0}].Value = $__BinFormatter.tobin({1}); }} catch{{}}", index, expression));
							}
							else if (argument.Direction == "Out")
							{
								codeOut.AppendLine(string.Format("try {{ {1} = $__BinFormatter.frombin($listArgs[{0}].Value.ToString()); }} catch{{}}", index, expression));
							}
							index++;
						}
					}
				}
				catch
				{
				}
				codeIn.AppendLine("$jsonvalue = [Newtonsoft.Json.JsonConvert]::SerializeObject($listArgs);");
				codeIn.AppendLine("[System.IO.File]::WriteAllText($robotArguments, $jsonvalue, [System.Text.Encoding]::UTF8);");
				codeOut.AppendLine("$jsonvalue = [Newtonsoft.Json.JsonConvert]::SerializeObject($listArgs);");
				codeOut.AppendLine("[System.IO.File]::WriteAllText($robotArguments, $jsonvalue, [System.Text.Encoding]::UTF8);");
				codeIn.AppendLine("} catch {} }");
				codeOut.AppendLine("} catch {} }");
				codeRobotArguments.ProcessedRobotArgumentsInCode = codeIn.ToString();
				codeRobotArguments.ProcessedRobotArgumentsOutCode = codeOut.ToString();
				return codeRobotArguments;
			}
			catch (Exception ex)
			{
				App.cLog.WriteProcessLog(ex);
			}
			return null;
		}

		/// <summary>
		/// Same structure as GenerateCodeRobotBlock, with three differences. The file path is
		/// passed at run time as $RobotArguments. Expressions come from each Argument's own
		/// Expression. "InOut" writes both an In line and an Out line. Every argument advances the
		/// index, including those with an unrecognised direction.
		/// </summary>
		public CodeRobotArguments GenerateCodeRobotArguments(BlockInformation block)
		{
			try
			{
				CodeRobotArguments codeRobotArguments = new CodeRobotArguments();
				DiagramInformation diagram = block.Diagram;
				Property property = block.ItemCode.Properties.PropertiesCollection.Property.FirstOrDefault((Property x) => x.Name == "ProcessArguments");
				if (property == null)
				{
					return null;
				}
				StringBuilder codeIn = new StringBuilder();
				StringBuilder codeOut = new StringBuilder();
				codeRobotArguments.ProcessedRobotArgumentsIn = block.FunctionName + "RobotArgIn($RobotArguments)";
				codeRobotArguments.ProcessedRobotArgumentsOut = block.FunctionName + "RobotArgOut($RobotArguments)";
				codeIn.AppendLine("function " + block.FunctionName + "RobotArgIn([string]$robotArguments) { try {");
				codeOut.AppendLine("function " + block.FunctionName + "RobotArgOut([string]$robotArguments) { try {");
				codeIn.AppendLine("$jsonvalue = [System.IO.File]::ReadAllText($robotArguments, [System.Text.Encoding]::UTF8);");
				codeIn.AppendLine("$listArgs = [Newtonsoft.Json.JsonConvert]::DeserializeObject($jsonvalue);");
				codeOut.AppendLine("$jsonvalue = [System.IO.File]::ReadAllText($robotArguments, [System.Text.Encoding]::UTF8);");
				codeOut.AppendLine("$listArgs = [Newtonsoft.Json.JsonConvert]::DeserializeObject($jsonvalue);");
				try
				{
					Argument[] arguments = JsonConvert.DeserializeObject<Argument[]>(HttpUtility.HtmlDecode((property?.Value ?? "").Trim(new char[]
					{
						'"'
					})));
					int index = 0;
					foreach (Argument argument in arguments)
					{
						string expression = this.FullRefactoringExpression(argument.Expression, diagram);
						if (argument.Direction == "In")
						{
							codeIn.AppendLine(string.Format("try {{ $listArgs[{0}].Value = $__BinFormatter.tobin({1}); }} catch{{}}", index, expression));
						}
						else if (argument.Direction == "Out")
						{
							codeOut.AppendLine(string.Format("try {{ {1} = $__BinFormatter.frombin($listArgs[{0}].Value.ToString()); }} catch{{}}", index, expression));
						}
						else if (argument.Direction == "InOut")
						{
							codeIn.AppendLine(string.Format("try {{ $listArgs[{0}].Value = $__BinFormatter.tobin({1}); }} catch{{}}", index, expression));
							codeOut.AppendLine(string.Format("try {{ {1} = $__BinFormatter.frombin($listArgs[{0}].Value.ToString()); }} catch{{}}", index, expression));
						}
						index++;
					}
				}
				catch
				{
				}
				codeIn.AppendLine("$jsonvalue = [Newtonsoft.Json.JsonConvert]::SerializeObject($listArgs);");
				codeIn.AppendLine("[System.IO.File]::WriteAllText($robotArguments, $jsonvalue, [System.Text.Encoding]::UTF8);");
				codeOut.AppendLine("$jsonvalue = [Newtonsoft.Json.JsonConvert]::SerializeObject($listArgs);");
				codeOut.AppendLine("[System.IO.File]::WriteAllText($robotArguments, $jsonvalue, [System.Text.Encoding]::UTF8);");
				codeIn.AppendLine("} catch {} }");
				codeOut.AppendLine("} catch {} }");
				codeRobotArguments.ProcessedRobotArgumentsInCode = codeIn.ToString();
				codeRobotArguments.ProcessedRobotArgumentsOutCode = codeOut.ToString();
				return codeRobotArguments;
			}
			catch (Exception ex)
			{
				App.cLog.WriteProcessLog(ex);
			}
			return null;
		}

		/// <summary>
		/// Returns the character count after trimming surrounding double quotes, as text. "\"abc\""
		/// gives "3", and an empty value gives "0".
		/// </summary>
		public string GetLengthValue(string value)
		{
			if (ClassSystem.IsEmpty(value))
			{
				return "0";
			}
			value = value.Trim(new char[]
			{
				'"'
			});
			return value.Length.ToString();
		}

		/// <summary>
		/// Turns the numeric entities for carriage return and line feed into "&amp;amp;#xD;" and
		/// "&amp;amp;#xA;". After one level of XML decoding they remain entity text, not line
		/// breaks.
		/// </summary>
		public string ShieldSelectorValue(string value)
		{
			value = value.Replace("&#xD;", "&amp;#xD;");
			value = value.Replace("&#xA;", "&amp;#xA;");
			return value;
		}

		/// <summary>
		/// Full path of the generated .ps1 file, or an "ERROR: " message when GeneratePS fails.
		/// </summary>
		public string PSFileName = "";

		public string PathExtract = "";

		public string NameFileRobot = "";

		public string FileRobot = "";

		/// <summary>
		/// All lookups and the Linux check search these diagrams in list order, and the first match
		/// wins.
		/// </summary>
		public List<DiagramInformation> Diagrams = new List<DiagramInformation>();

		public List<DiagramProperty> GlobalVariables = new List<DiagramProperty>();

		/// <summary>
		/// Filled once by InitializeExpressionConsts. It stays empty on the error object that
		/// GeneratePS returns.
		/// </summary>
		private List<ClassFileRobotBase.ExpressionConstItem> ExpressionConsts = new List<ClassFileRobotBase.ExpressionConstItem>();

		public List<string> References = new List<string>();

		public List<string> Functions = new List<string>();

		/// <summary>
		/// One shared tokenizer. Each rewrite call resets it with new text, so it serves one call
		/// at a time.
		/// </summary>
		public ExpressionParser Parser = new ExpressionParser();

		public ExpressionParserTwoQuote ParserTwoQuote = new ExpressionParserTwoQuote();

		public ClassPropertiesObject.PropertiesObject Properties;

		/// <summary>
		/// Block InternalName values that CheckLinuxAvailable reports, compared with exact case.
		/// </summary>
		public string[] NotLinuxAvailable = new string[]
		{
			"ClickOnText",
			"CopyToClipboard",
			"PasteFromClipboard",
			"CollectData",
			"SelectOption",
			"DragAndDrop",
			"HighlightElement",
			"ClearCache",
			"ControlCache",
			"CopyToClipboardInternet",
			"PasteFromClipboardInternet",
			"InternalBrowserRequest",
			"GetYandexLinks",
			"GetGoogleLinks",
			"InternalAsyncBrowserGet",
			"SAPCreateConnection",
			"SAPCloseConnection",
			"SAPConnectConnection",
			"SAPSelectWindow",
			"SAPClick",
			"SAPPressEnter",
			"SAPDoubleClick",
			"SAPSelect",
			"SAPUnSelect",
			"SAPState",
			"SAPCollapse",
			"SAPExpand",
			"SAPGetText",
			"SAPSetText",
			"SAPColumnCount",
			"SAPRowCount",
			"SAPCount",
			"SAPSapEvent",
			"SAPExportTable",
			"SAPImportTable",
			"SAPGetCellValue",
			"SAPSetCellValue",
			"SAPCurrentDate",
			"SAPSelectRange",
			"SAPElementExists",
			"SAPPressF4",
			"ManLoop",
			"MediaPlayer",
			"GetOutlookMailMessages",
			"SendOutlookMailMessage",
			"ReSendOutlookMailMessage",
			"SaveAttachmentsFromOutlookMessage",
			"SaveMailFromOutlookMessage",
			"GetOutlookFolders",
			"MoveOutlookMessage",
			"ExtractEmailFromOutlookMessage",
			"LoadMsgFile",
			"GetExchangeMailMessages",
			"SendExchangeMailMessage",
			"ReSendExchangeMailMessage",
			"SaveAttachmentsFromExchangeMessage",
			"SaveMailFromExchangeMessage",
			"MoveExchangeMessage",
			"GetClipboard",
			"SetClipboard",
			"SetFilesClipboard",
			"ListServices",
			"StartService",
			"StopService",
			"SetServiceStartupType",
			"GetWindowState",
			"SetWindowState",
			"SetWindowLanguage",
			"SetWindowPosition",
			"AttachApplication",
			"TerminalConnectSession",
			"TerminalCloseConnection",
			"TerminalGetCursor",
			"TerminalMoveCursor",
			"TerminalGetTextPosition",
			"TerminalGetFieldPosition",
			"TerminalSetTextPosition",
			"TerminalSetFieldPosition",
			"TerminalGetField",
			"TerminalSetField",
			"TerminalGetScreenArea",
			"TerminalSendKeys",
			"TerminalSendControlKey",
			"TerminalWaitTextPosition",
			"TerminalWaitFieldPosition",
			"TerminalGetFieldBetween",
			"TerminalSetFieldBetween",
			"ReadValueFromRegistry",
			"WriteValueToRegistry",
			"ListitemsFromRegistry",
			"CreatePropertyInRegistry",
			"RemovePropertyInRegistry",
			"CreateHiveInRegistry",
			"RemoveHiveInRegistry",
			"1CCreateConnection",
			"1CCloseConnection",
			"1CExecuteQuery",
			"1CExecuteCode",
			"1CCollectData",
			"1CTableCellClick",
			"RDPGenerateConnection",
			"RDPCreateConnection",
			"RDPConnectInstance",
			"RDPCloseConnection",
			"RDPDisconnectSession",
			"RDPOperationFile",
			"RDPRunScript",
			"SetWindowsCredentials",
			"GetWindowsCredentials",
			"DeleteWindowsCredentials",
			"GetCyberArkCredentials",
			"RegressionTrain",
			"RegressionPredict",
			"ClassificationTrain",
			"ClassificationPredict",
			"ClusterTrain",
			"ClusterPredict",
			"AnomalydetectionTrain",
			"AnomalydetectionPredict",
			"AssistantGenerator"
		};

		/// <summary>
		/// Reference names GetReferences drops from __references.dat, compared ignoring case.
		/// </summary>
		private static string[] ExcludeReference = new string[]
		{
			"System.Windows.Forms"
		};

		/// <summary>
		/// One rewrite rule. Source is found ignoring case and replaced by Replace. A match
		/// directly after ParentSym is skipped, unless ParentSym is '#', which disables that check.
		/// The default ParentSym of a space would skip matches after a space. CheckFirstSym and
		/// CheckLastSym reject matches that touch a letter, digit, '$', '_', ':' or '.'.
		/// </summary>
		public class ExpressionConstItem
		{
			public string Source = "";

			public string Replace = "";

			public char ParentSym = ' ';

			public bool CheckFirstSym;

			public bool CheckLastSym;
		}
	}
}
