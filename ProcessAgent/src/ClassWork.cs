using NamedPipeWrapper;
using Newtonsoft.Json;
using System.ComponentModel;
using System.Runtime.InteropServices.JavaScript;
using ProcessAgent.Automation;
using ProcessAgent.AutomationHelpers;
using ProcessAgent.ClassTools;
using SherpaAXUI;
using AutomationElement = ProcessAgent.Automation.AutomationElement;

#if NETCOREAPP
using System.Web;
#endif

namespace ProcessAgent
{
	public class ClassWork
	{
		readonly SynchronizedCollection<string> ListCommand = new();
		internal bool IsWork = false;
		public UIAutomationBase UIAutomation;
		public MacAutomationService MacAutomation;
		public AutomationElement Cursor;
		private Thread ThreadWork;
		private Thread ThreadDesignerWork;
		private int TimeDesignerConnect;
		private int CurTimeDesignerConnect;
		private int CountAttemptDesignerConnect;
		Thread CaptureBlocksThread = null;
		Thread CaptureOneBlockThread = null;
		public bool CaptureBlocksToolsWork = false;
		public bool CaptureBlocksToolsCancel = false;
		NamedPipeServer<string> DefaultPipeServer;

		public ClassWork()
		{
			UIAutomation = new UIAutomationBase();
		}

		internal void Stop()
		{
			IsWork = false;
			DefaultPipeServer?.Stop();
		}

		internal void Start()
		{
			try
			{
				Stop();

				TimeDesignerConnect = 1000;
				CountAttemptDesignerConnect = 0;

				DefaultPipeServer = new NamedPipeServer<string>(App.UniquePipeServerName);
				DefaultPipeServer.ClientMessage += DefaultPipeServer_ClientMessage;
				DefaultPipeServer.Start();
				IsWork = true;
				if (ClassStartMode.IsModeConnectDesigner)
				{
					ThreadWork = new Thread(ThreadWorkModeConnectDesigner_Processed);
					ThreadDesignerWork = new Thread(ThreadDesignerWork_Processed);
				}
				else if (ClassStartMode.IsModeAttended)
				{
					ThreadWork = new Thread(ThreadWorkModeAttended_Processed);
				}
				else if (ClassStartMode.IsModeBackground)
				{
					ThreadWork = new Thread(ThreadWorkModeAttended_Processed);
				}
				else if (ClassStartMode.IsModeUnattended)
				{
					ThreadWork = new Thread(ThreadWorkModeUnattended_Processed);
				} else if(MainHelpers.Paths.IsLorrotix && ClassStartMode.IsModeUnknown) {
					ThreadWork = new Thread(ThreadWorkModeUnattended_Processed);
				}

				if (ThreadWork == null) return;
				App.lang(ThreadWork);
				ThreadWork.IsBackground = true;
				ThreadWork.Start();


				if (ThreadDesignerWork != null)
				{
					App.lang(ThreadDesignerWork);
					ThreadDesignerWork.IsBackground = true;
					ThreadDesignerWork.Start();
				}
			}
			catch (Exception ex)
			{
				App.cLog.WriteProcessLog(ex);
			}
		}

		void ThreadDesignerWork_Processed()
		{
			CurTimeDesignerConnect = TimeDesignerConnect;
			App.cLog.WriteProcessLog("ThreadDesignerWork Started");
			try
			{
				while (IsWork)
				{
					Thread.Sleep(100);
					CurTimeDesignerConnect += 100;
					if (CurTimeDesignerConnect >= TimeDesignerConnect)
					{
						if (!App.cClient.IsConnected)
						{
							App.cLog.WriteProcessLog($"Designer Connecting: {ClassStartMode.ServerAddr}:{ClassStartMode.ServerPort}");
							if (App.cClient.Connect()) App.cLog.WriteProcessLog("Designer Connect success!");
							else App.cLog.WriteProcessLog("Designer Connect failed!");
							if (App.cClient.IsConnected)
							{
								CountAttemptDesignerConnect = 0;
							}
							else
							{
								CountAttemptDesignerConnect += 1;
								if (CountAttemptDesignerConnect > 2)
								{
									IsWork = false;
									App.cLog.WriteProcessLog($"Failed to connect to the designer in {CountAttemptDesignerConnect} attempts");
									App.cLog.WriteProcessLog($"Sherpa Robot Exit. PID: {App.ThisPID}. SID: {App.ThisSID}");
									Environment.Exit(0);
									return;
								}
							}
						}
						CurTimeDesignerConnect = 0;
					}
				}
			}
			catch (Exception ex)
			{
				App.cLog.WriteProcessLog(ex);
			}
		}

		void ThreadWorkModeConnectDesigner_Processed()
		{
			try
			{
				while (IsWork)
				{
					Thread.Sleep(100);
					if (ListCommand.Count == 0) continue;
					try
					{
						string strCommand = ListCommand[0];
						ListCommand.RemoveAt(0);
						if (!IsWork) break;
						if (App.cData.ParseCommand(strCommand))
						{
							CommandProcessed();
						}
					}
					catch
					{
					}
				}
			}
			catch (Exception ex)
			{
				App.cLog.WriteProcessLog(ex);
			}

			App.cScript.RunMode = RunModeEnum.CR_STOP;
		}

		void ThreadWorkModeAttended_Processed()
		{
			try
			{
				LaunchScript(ClassStartMode.FileScript);

				while (IsWork)
				{
					Thread.Sleep(100);
					if (ListCommand.Count == 0) continue;
					try
					{
						string strCommand = ListCommand[0];
						ListCommand.RemoveAt(0);

						if (!IsWork) break;
						if (App.cData.ParseCommand(strCommand))
						{
							CommandProcessed();
						}
					}
					catch
					{
					}
				}
			}
			catch
			{
			}

			App.cScript.RunMode = RunModeEnum.CR_STOP;
		}


		public void LaunchScript(string fileScript)
		{
			try
			{
				if (string.IsNullOrEmpty(fileScript)) return;
				if (!File.Exists(fileScript)) return;
				Command command = new Command() {CurrentRunMode=(int)RunModeEnum.CR_RUN, CommandString=fileScript};
				this.ListCommand.Add(Serializer.Xml.Serialize(command));
			}
			catch { }		
		}

		void ThreadWorkModeUnattended_Processed()
		{
			try
			{
				while (IsWork)
				{
					Thread.Sleep(100);
					if (ListCommand.Count == 0) continue;
					try
					{
						string strCommand = ListCommand[0];
						ListCommand.RemoveAt(0);
						if (!IsWork) break;
						if (App.cData.ParseCommand(strCommand))
						{
							CommandProcessed();
						}
					}
					catch
					{
					}
				}
			}
			catch
			{
			}

			App.cScript.RunMode = RunModeEnum.CR_STOP;
		}

		void DefaultPipeServer_ClientMessage(NamedPipeConnection<string, string> connection, string message)
		{
			try
			{
				string[] arMessage = message.Split('|');
				string Command = arMessage[0];
				string ParamJson = ClassSystem.FromBase64(arMessage[1]);
				App.cLog.WriteProcessLog($"From UniquePipe '{App.UniquePipeServerName}' received message. Command: '{Command}'. Parameters: '{ParamJson}'");
				if (Command == "StartRobot")
				{
					if (App.cScript.RunMode == RunModeEnum.CR_IDLE) return;
					if (App.cScript.RunMode == RunModeEnum.CR_STOP) return;
					AddCommand("<Command CurrentRunMode=\"1\"/>"); // RunModeEnum.CR_RUN
                    return;
				}
				else if (Command == "StopRobot")
				{
					if (App.cScript.RunMode == RunModeEnum.CR_IDLE) return;
					if (App.cScript.RunMode == RunModeEnum.CR_STOP) return;
					AddCommand("<Command CurrentRunMode=\"3\"/>");
					return;
                }
				else if (Command == "PauseRobot")
				{
					if (App.cScript.RunMode == RunModeEnum.CR_IDLE) return;
					if (App.cScript.RunMode == RunModeEnum.CR_STOP) return;
					AddCommand("<Command CurrentRunMode=\"2\"/>");
					return;
				}
				else if (Command == "GetRunMode")
				{
					int ires = (int)App.cScript.RunMode;
                    connection.PushMessage(ires.ToString());
					return;
                }
			}
			catch
			{
			}
		}

		void StartFileScript(string FileScript)
		{
			if (App.cOrkest.JobStatuses!= JobStatusesEnum.Stopped) return;
			App.cWork.LaunchScript(FileScript);
		}


		/// <summary>
		/// Поступление команды
		/// </summary>
		internal void AddCommand(string value)
		{
            if(MainHelpers.Paths.IsLorrotixTest)
            {
                App.cLog.WriteProcessLog("AddCommand: " + value);
            }
            ListCommand.Add(value);
		}

		private void CommandProcessed()
		{
			Command command = App.cData.ThisCommand;
			if (command.RunMode == RunModeEnum.CR_RUN)
			{
				App.cScript.Run(command);
				return;
			}
			if (command.RunMode == RunModeEnum.CR_PAUSE)
			{
				App.cScript.Pause(command);
				return;
			}
			if (command.RunMode == RunModeEnum.CR_STOP)
			{
				App.cScript.Stop(command);
				return;
			}
			if (command.RunMode == RunModeEnum.CR_RUNDEBUG)
			{
				App.cScript.RunDebug(command);
				return;
			}
			if (command.RunMode == RunModeEnum.CR_RUNSTEPINTO)
			{
				App.cScript.RunStepInto(command);
				return;
			}
			if (command.RunMode == RunModeEnum.CR_RUNSTEPOVER)
			{
				App.cScript.RunStepOver(command);
				return;
			}
			if (command.RunMode == RunModeEnum.CR_SETBREAKPOINTS)
			{
				App.cScript.SetBreakpoints(command);
				return;
			}
			if (command.RunMode == RunModeEnum.CR_STARTCAPTURE)
			{
                Command_STARTCAPTURE();
				return;
			}
			if (command.RunMode == RunModeEnum.CR_HIGHLIGHTSELECTOR)
			{
                Command_HIGHLIGHTSELECTOR(false);
                return;
			}
			if (command.RunMode == RunModeEnum.CR_VERIFYSELECTOR)
			{
				Command_VERIFYSELECTOR();
                return;
            }
			if (command.RunMode == RunModeEnum.CR_HIGHLIGHTSELECTORFAST)
            {
				Command_HIGHLIGHTSELECTOR(true);
                return;
            }
			if (command.RunMode == RunModeEnum.CR_INVOKEPSCOMMAND)
            {
				 App.cScript.InvokePSCommand(command);
				return;
            }
		}

        private void Command_HIGHLIGHTSELECTOR(bool canUsedFast)
		{
			ClassClickUI cClick = new ClassClickUI();
			cClick.Initialize(App.cData.ThisCommand);
			if (!cClick.Highlight(new BaseUIBlock() { Selector = App.cData.ThisCommand.Selector, CanUsedFast = canUsedFast }))
			{
				AddLogError(App.cData.ThisCommand.Selector.GetStringBadBlock());
			}
			else
			{
				AddLogInfo("OK");
			}
			try
			{
				App.SpyAgentLocator.Close();
				App.ShowTextOverlay.Close();
				if (App.cScript.RunMode == RunModeEnum.CR_IDLE)
				{
					Environment.Exit(0);
				}
			}
			catch
			{
			}
		}

		private void Command_VERIFYSELECTOR()
		{
			ClassClickUI cClick = new ClassClickUI();
			cClick.Initialize(App.cData.ThisCommand);
			bool res = cClick.Verify(new BaseUIBlock() { Selector = App.cData.ThisCommand.Selector });
			try
			{
				ScriptState state = new ScriptState { SelectorVerifyResult = res ? "1" : "0", SelectorBlockID = App.cData.ThisCommand.BlockID };
				string strState = Serializer.Xml.Serialize(state);
				if (App.cClient.IsConnected)
				{
					App.cClient.Send(strState);
				}
			}
			catch
			{
			}
			try
			{
				if (App.cScript.RunMode == RunModeEnum.CR_IDLE)
				{
					Environment.Exit(0);
				}
			}
			catch
			{
			}
		}

		private void Command_STARTCAPTURE()
		{
			LogCapture("Command_STARTCAPTURE: Block=" + App.cData.ThisCommand.BlockInternalName + "; Project=" + App.cData.ThisCommand.CommandString);
			if (CaptureBlocksThread != null)
			{
				LogCapture("Skipped: CaptureBlocksThread already exists");
				return;
			}
			if (CaptureOneBlockThread != null)
			{
				LogCapture("Skipped: CaptureOneBlockThread already exists");
				return;
			}
			if (App.cData.ThisCommand.CommandString != null && App.cData.ThisCommand.CommandString.Length > 0)
			{
				try
				{
					string text = "";
					FileAttributes attributes = File.GetAttributes(App.cData.ThisCommand.CommandString);
					if (attributes.HasFlag(FileAttributes.Directory))
					{
						text = App.cData.ThisCommand.CommandString;
					}
					else
					{
						text = Path.GetDirectoryName(App.cData.ThisCommand.CommandString);
					}
					App.cSetting.Paths.PathImages = Path.Combine(text, "Images");
					try
					{
						Directory.CreateDirectory(App.cSetting.Paths.PathImages);
					}
					catch (Exception ex2)
					{
						LogCapture($"Capture project/images setup failed: {ex2}");
					}
				}
				catch (Exception ex)
				{
					LogCapture($"Capture project/images setup failed: {ex}");
				}
				App.cData.ThisCommand.CommandString = "";
			}
			if (string.IsNullOrEmpty(App.cData.ThisCommand.BlockID))
			{
				if (string.IsNullOrEmpty(App.cData.ThisCommand.BlockInternalName))
				{
					CaptureBlocksThread = new Thread(CaptureBlocksProcess);
					CaptureBlocksThread.Priority = ThreadPriority.Highest;
					App.lang(CaptureBlocksThread);
					CaptureBlocksThread.Start();
				}
				else
				{
					CaptureOneBlockThread = new Thread(CaptureOneBlockProcess);
					CaptureOneBlockThread.Priority = ThreadPriority.Highest;
					App.lang(CaptureOneBlockThread);
					CaptureOneBlockThread.Start();
				}
			}
			else
			{
				CaptureOneBlockThread = new Thread(CaptureOneBlockProcess);
				CaptureOneBlockThread.Priority = ThreadPriority.Highest;
				App.lang(CaptureOneBlockThread);
				CaptureOneBlockThread.Start();
			}
		}

		void CaptureBlocksProcess()
		{
			try
			{
			}
			finally
			{
				CaptureBlocksThread = null;
				CaptureBlocksToolsCancel = true;
			}
		}

		private static void LogCapture(string message)
		{
			try
			{
				App.cLog?.WriteProcessLog("[Capture] " + message);
			}
			catch
			{
			}
		}

		void CaptureOneBlockProcess()
		{
			try
			{
				LogCapture("GetToolsFromName begin: Block=" + App.cData.ThisCommand.BlockInternalName);
				ClassBase classbase = this.GetToolsFromName(App.cData.ThisCommand);
				if (classbase == null)
				{
					LogCapture("GetToolsFromName returned null; capture not started");
					return;
				}
				LogCapture("Tool resolved: " + classbase.GetType().FullName);
                classbase.ToolsError += this.CTools_CaptureError;
				classbase.ToolsSuccess += this.CTools_CaptureSuccess;
				classbase.ToolsCancel += this.CTools_CaptureCancel;
				LogCapture("Tool.Initialize begin");
				classbase.Initialize(App.cData.ThisCommand);
				LogCapture("Tool.Initialize returned; CaptureAsync begin");
				classbase.CaptureAsync();
				LogCapture("CaptureAsync returned (capture may still be active)");
			}
			catch (Exception arg)
			{
				LogCapture($"CaptureOneBlockProcess failed: {arg}");
			}
			finally
			{
				CaptureOneBlockThread = null;
			}
		}

		private void SendState()
		{
			Thread.Sleep(200);
			try
			{
				ScriptState state = new ScriptState();
				state.CurrentRunMode = App.cScript.CurrentState.CurrentRunMode;
				App.cClient.Send(Serializer.Xml.Serialize(state));
			}
			catch
			{
			}
		}

		public void SendStateStop()
		{
			Thread.Sleep(200);
			try
			{
				ScriptState state = new ScriptState();
				state.CurrentRunMode = ((int)RunModeEnum.CR_STOP).ToString();
				App.cClient.Send(Serializer.Xml.Serialize(state));
			}
			catch
			{
			}
		}

		public void AddLogInfo(string value)
		{
			try
			{
				ScriptState state = new ScriptState() { Log = new BlockLog() { Text = value } };
				SendState(state);
			}
			catch
			{
			}
		}
		public void AddLogError(string value)
		{
			try
			{
				ScriptState state = new ScriptState() { Log = new BlockLog() { Text = "ERROR: " + value } };
                SendState(state);
			}
			catch
			{
			}
		}

		public void SendState(ScriptState state)
		{
			try
			{
				string str = Serializer.Xml.Serialize(state);
				App.cLog.WriteProcessLog(state.Message + " : " + str);

				try
				{
					App.cNLog.AddLog(state.Log);
				}
				catch
				{
				}


				if (App.cClient.IsConnected)
				{
					App.cClient.Send(str);
				}
			}
			catch
			{
			}
		}

		public void SendState(PSInfo info)
		{
			try
			{
				string str = Serializer.Xml.Serialize(info);
				App.cLog.WriteProcessLog(info.Message + " : " + str);

				try
				{
					App.cNLog.AddLog(info);
				}
				catch
				{
				}

				if (App.cClient.IsConnected)
				{
					App.cClient.Send(str);
				}
			}
			catch
			{
			}
		}

		private void CTools_CaptureCancel(object sender, EventArgs e)
		{
			if (App.cClient.IsConnected)
			{
				this.SendStateStop();
			}
			App.ShowTextOverlay.Close();
		}

		private void CTools_CaptureSuccess(object sender, StringArgs e)
		{
			if (App.cClient.IsConnected)
			{
				if (!string.IsNullOrEmpty(e.value))
					App.cClient.Send(e.value);
				SendState();
			}
			App.ShowTextOverlay.Close();
		}

		private void CTools_CaptureError(object sender, StringArgs e)
		{
			if (App.cClient.IsConnected)
			{
				if (!string.IsNullOrEmpty(e.value))
					App.cClient.Send(e.value);
				SendState();
			}
		}

		ClassBase GetToolsFromName(Command command)
		{
			try
			{
				string blockInternalName = command.BlockInternalName;
				if (blockInternalName == "ClickUI" || blockInternalName == "MouseClick" || blockInternalName == "MouseOver" || blockInternalName == "MouseWheel")
				{
					command.BlockInternalType = "Desktop";
					return new ClassClickUI();
				}
				if (blockInternalName == "ClickUICV" || blockInternalName == "MouseClickCV" || blockInternalName == "MouseOverCV" || blockInternalName == "MouseWheelCV")
				{
					command.BlockInternalType = "Desktop";
					return new ClassClickUI();
				}
				if (blockInternalName == "MouseClickInternet" || blockInternalName == "MouseOverInternet" || blockInternalName == "MouseWheelInternet")
				{
					command.BlockInternalType = "Internet";
					return new ClassClickUI();
				}
				if (blockInternalName == "ClickImageScreen")
				{
					return new ClassClickImageScreen();
				}
				if (blockInternalName == "CaptureImageScreenThumb")
				{
					return new ClassCaptureImageScreenThumb();
				}
				if (blockInternalName == "FindImageScreen")
				{
					return new ClassFindImageScreen();
				}
				if (blockInternalName == "ClickImageControl")
				{
					return new ClassClickImageControl();
				}
				if (blockInternalName == "FindImageControl")
				{
					return new ClassFindImageControl();
				}
				if (blockInternalName == "FindImageFiles")
				{
					return new ClassFindImageFiles();
				}
				if (blockInternalName == "ClickOCRText")
				{
					return new ClassClickOCRText();
				}
				if (blockInternalName == "ClickOCRTextControl")
				{
					return new ClassClickOCRTextControl();
				}
				if (blockInternalName == "GetOCRText")
				{
					return new ClassGetOCRText();
				}
				if (blockInternalName == "GetOCRTextControl")
				{
					return new ClassGetOCRTextControl();
				}
				if (blockInternalName == "OCRImage")
				{
					return new ClassOCRImage();
				}
				if (blockInternalName == "GetElementsCount")
				{
					return new ClassGetElementsCount();
				}
				if (blockInternalName == "GetElementsCountInternet")
				{
					command.BlockInternalType = "Internet";
					return new ClassGetElementsCount();
				}
				if (blockInternalName == "GetElementsSelector")
				{
					return new ClassGetElementsSelector();
				}
				if (blockInternalName == "GetElementsSelectorInternet")
				{
					command.BlockInternalType = "Internet";
					return new ClassGetElementsSelector();
				}
				if (blockInternalName == "HighlightElement")
				{
					command.BlockInternalType = "Desktop";
					return new ClassHighlightElement();
				}
				if (blockInternalName == "HighlightElementInternet")
				{
					command.BlockInternalType = "Internet";
					return new ClassHighlightElement();
				}
				if (blockInternalName == "GetAttributes")
				{
					command.BlockInternalType = "Desktop";
					return new ClassGetAttributes();
				}
				if (blockInternalName == "GetAttributesInternet")
				{
					command.BlockInternalType = "Internet";
					return new ClassGetAttributes();
				}
				if (blockInternalName == "DragAndDrop")
				{
					command.BlockInternalType = "Desktop";
					return new ClassDragAndDrop();
				}
				if (blockInternalName == "DragAndDropInternet")
				{
					command.BlockInternalType = "Internet";
					return new ClassDragAndDrop();
				}
				if (blockInternalName == "AssertElement")
				{
					command.BlockInternalType = "Desktop";
					return new ClassAssertElement();
				}
				if (blockInternalName == "AssertElementInternet")
				{
					command.BlockInternalType = "Internet";
					return new ClassAssertElement();
				}
				if (blockInternalName == "SaveImageInternet")
				{
					command.BlockInternalType = "Internet";
					return new ClassSaveImage();
				}
				if (blockInternalName == "MakeScreenshot")
				{
					return new ClassMakeScreenshot();
				}
				if (blockInternalName == "SetUIText")
				{
					command.BlockInternalType = "Desktop";
					return new ClassSetUIText();
				}
				if (blockInternalName == "SetUITextInternet")
				{
					command.BlockInternalType = "Internet";
					return new ClassSetUIText();
				}
				if (blockInternalName == "SetUICursor")
				{
					command.BlockInternalType = "Desktop";
					return new ClassSetUICursor();
				}
				if (blockInternalName == "SetUICursorInternet")
				{
					command.BlockInternalType = "Internet";
					return new ClassSetUICursor();
				}
				if (blockInternalName == "ProcessClipboard" || blockInternalName == "CopyToClipboard" || blockInternalName == "PasteFromClipboard")
				{
					command.BlockInternalType = "Desktop";
					return new ClassProcessClipboard();
				}
				if (blockInternalName == "ProcessClipboardInternet" || blockInternalName == "CopyToClipboardInternet" || blockInternalName == "PasteFromClipboardInternet")
				{
					command.BlockInternalType = "Internet";
					return new ClassProcessClipboard();
				}
				if (blockInternalName == "PressKeys")
				{
					command.BlockInternalType = "Desktop";
					return new ClassSendKeys();
				}
				if (blockInternalName == "PressKeysCV")
				{
					command.BlockInternalType = "Desktop";
					return new ClassSendKeys();
				}
				if (blockInternalName == "PressKeysInternet")
				{
					command.BlockInternalType = "Internet";
					return new ClassSendKeys();
				}
				if (blockInternalName == "LaunchApp")
				{
					return new ClassLaunchApp();
				}
				if (blockInternalName == "WaitElementAppear" || blockInternalName == "WaitElementDisappear")
				{
					command.BlockInternalType = "Desktop";
					return new ClassAppearDisappear();
				}
				if (blockInternalName == "ElementExists")
				{
					command.BlockInternalType = "Desktop";
					return new ClassAppearDisappear(true);
				}
				if (blockInternalName == "WaitElementAppearInternet" || blockInternalName == "WaitElementDisappearInternet")
				{
					command.BlockInternalType = "Internet";
					return new ClassAppearDisappear();
				}
				if (blockInternalName == "WaitElementAppearCV" || blockInternalName == "WaitElementDisappearCV")
				{
					command.BlockInternalType = "Desktop";
					return new ClassAppearDisappear();
				}
				if (blockInternalName == "ElementExistsCV")
				{
					command.BlockInternalType = "Desktop";
					return new ClassAppearDisappear(true);
				}
				if (blockInternalName == "ElementExistsInternet")
				{
					command.BlockInternalType = "Internet";
					return new ClassAppearDisappear(true);
				}
				if (blockInternalName == "GetUIText")
				{
					command.BlockInternalType = "Desktop";
					return new ClassGetUIText();
				}
				if (blockInternalName == "GetUITextCV")
				{
					command.BlockInternalType = "Desktop";
					return new ClassGetUIText();
				}
				if (blockInternalName == "GetUITextInternet")
				{
					command.BlockInternalType = "Internet";
					return new ClassGetUIText();
				}
				if (blockInternalName == "CollectData")
				{
					command.BlockInternalType = "Desktop";
					return new ClassCollectData();
				}
				if (blockInternalName == "CollectDataCV")
				{
					command.BlockInternalType = "Desktop";
					return new ClassCollectDataCV();
				}
				if (blockInternalName == "1CCollectData")
				{
					return new ClassCollectData();
				}
				if (blockInternalName == "CollectDataInternet")
				{
					command.BlockInternalType = "Internet";
					return new ClassCollectData();
				}
				if (blockInternalName == "CollectDataPanel")
				{
					command.BlockInternalName = "CollectData";
					command.BlockInternalType = "Panel";
					return new ClassCollectData();
				}
				if (blockInternalName == "SelectOption")
				{
					command.BlockInternalType = "Desktop";
					return new ClassSelectOption();
				}
				if (blockInternalName == "SelectOptionInternet")
				{
					command.BlockInternalType = "Internet";
					return new ClassSelectOption();
				}
				if (blockInternalName == "CheckboxControlCV")
				{
					return new ClassCheckboxControlCV();
				}
				if (blockInternalName == "ComboBoxControlCV")
				{
					return new ClassComboBoxControlCV();
				}
				if (blockInternalName == "SelectListItemCV")
				{
					return new ClassSelectListItemCV();
				}
				return new ClassBaseSelector();
			}
			catch
			{
			}
			return null;
		}
	}
}
