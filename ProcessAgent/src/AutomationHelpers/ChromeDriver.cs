/*
 * Connects to a browser-side script host over a local named pipe and runs page queries through it.
 * Each pipe message is a list of fields joined by the ESC character (0x1b): the first field is a
 * request id or command, and the second is a JSON MessagePacket. Initialize connects, sends an
 * "OnProductVersionChanged" packet and waits until a reply carrying that packet's RequestId sets
 * IsLoadedScript. While it waits, it answers any "GetScripts" request with the stored script
 * texts. Replies are matched to requests through the three static ReceivedCommand fields, which
 * hold one pending request at a time.
 */
using Newtonsoft.Json;
using NLog;
using System;
using System.Linq;
using System.Threading.Tasks;
using NamedPipeWrapper;
using Newtonsoft.Json.Linq;
using System.Security.Principal;
using Helpers;
using System.Web;
using System.Data;

namespace ProcessAgent.AutomationHelpers
{
	public partial class ChromeDriver
	{
		/// <summary>
		/// Set to true by ThisClient_ServerMessage when an incoming first field equals
		/// ReceivedCommandText. SendBackCommand clears it before each request and then polls it.
		/// </summary>
		public static bool ReceivedCommand=false;
		public static string ReceivedCommandText;
		/// <summary>
		/// Holds every field of the matched reply: index 0 is the id and index 1 is the JSON
		/// payload.
		/// </summary>
		public static string[] ReceivedCommandResult;

		/// <summary>
		/// Stores the script texts and the pipe identifiers before Initialize runs, because
		/// Initialize builds the pipe name from them. Being async void, it returns to the caller
		/// before the connection attempt finishes.
		/// </summary>
		public static async void FirstInitialize(string uniqueId, int uniqueSID)
		{
			SherpaRPA_background = ResourceJS.SherpaRPA_background;
			SherpaRPA_content = ResourceJS.SherpaRPA_content;

			UniqueId = uniqueId;
			UniqueSID = uniqueSID;
			await Task.Run(() => {
				Initialize();
			});
		}
		public static void Initialize()
		{
			if (IsInitialize && ThisClient != null) return;

			// TryEnter does not block, so a caller that arrives while another thread is
			// initializing returns at once without a connection.
			if (System.Threading.Monitor.TryEnter(InitializeLock))
			{
				try
				{
					// The setting is in seconds, and zero or negative values fall back to 3. For
					// example, 5 becomes 5000 ms. The same value bounds the connection wait and
					// then, separately, the script wait.
					int time = App.cSetting.GetInt32("BrowserConnectionTimeout", 3);
					if (time <= 0) time = 3;
					time *= 1000;

					if (ThisClient != null) ThisClient.Stop();
					// For example, UniqueId "abc" with UniqueSID 7 gives the pipe "abc7" on the
					// local machine ".".
					ThisClient = new NamedPipeClient<string>($"{UniqueId}{UniqueSID}", ".");

					ThisClient.Disconnected += ThisClient_Disconnected;
					ThisClient.Error += ThisClient_Error;
					ThisClient.ServerMessage += ThisClient_ServerMessage;

					ThisClient.Start();

					ThisClient.WaitForConnection(time);
					if (ThisClient != null)
						if (ThisClient.IsConnected)
						{
							try
							{
								// ThisClient_OnDataReceived compares incoming ReturnIds with this
								// packet's RequestId, so the field must be set before the reply
								// can arrive.
								MessageOnProductVersionChanged = MessagePacket.NewMessage("OnProductVersionChanged");
								MessageOnProductVersionChanged.Data = "";
								SendCommandNoAnswer(MessageOnProductVersionChanged);
							}
							catch { }

							// Polls in 100 ms steps, so 3000 ms allows up to 30 checks.
							while (!IsLoadedScript && time > 0)
							{
								System.Threading.Thread.Sleep(100);
								time -= 100;
							}

							// If no reply came, IsInitialize stays false, and the next Initialize
							// call will stop the old client and try again.
							if (IsLoadedScript) IsInitialize = true;
						}
				}
				catch (Exception ex)
				{
					App.cLog.WriteProcessLog($"Initialize Error: {ex.ToString()}");
				}
				finally
				{
					System.Threading.Monitor.Exit(InitializeLock);
				}
			}
		}

		/// <summary>
		/// Starts at 23, then for each character multiplies by 31 and adds the character code,
		/// wrapping on overflow in an unchecked context. For "ab": 23*31+97=810, then
		/// 810*31+98=25208.
		/// </summary>
		private static int GetBrowserSessionId()
		{
			string userName = Environment.UserName;
			int hash = 23;
			foreach (char ch in userName)
				hash = hash * 31 + ch;
			return hash;
		}

		private static void ThisClient_Error(Exception exception)
		{
			try { if (MainHelpers.Paths.IsChromeTest) App.cLog.WriteProcessLog($"ChromeDriver Error: {exception.ToString()}"); } catch { }
		}
		private static void ThisClient_Disconnected(NamedPipeConnection<string, string> connection)
		{
			try { if (MainHelpers.Paths.IsChromeTest) App.cLog.WriteProcessLog($"ChromeDriver Disconnected"); } catch { }
		}
		/// <summary>
		/// Clearing the client and both flags makes the next Initialize open a new pipe and repeat
		/// the script handshake.
		/// </summary>
		public static void Reset()
		{
			try
			{
				if (ThisClient != null)
				{
					ThisClient.Stop();
					ThisClient = null;
				}
				IsInitialize = false;
				IsLoadedScript = false;
				MessageOnProductVersionChanged = null;
			}
			catch
			{ }
		}

		private static void ThisClient_ServerMessage(NamedPipeConnection<string, string> connection, string message)
		{
			try
			{
				string[] strings = message.Split((char)(byte)0x1b);
				if (strings.Length == 0) return;
				string command = strings[0];

				// A message counts as an answer only while a request is pending and its first
				// field equals that request's id. Any other message goes on to the
				// unsolicited-message handling below.
				if (!ChromeDriver.ReceivedCommand && command==ChromeDriver.ReceivedCommandText)
				{
					ChromeDriver.ReceivedCommand = true;
					ChromeDriver.ReceivedCommandResult = strings;
					return;
				}

				// An unsolicited message without a payload is answered with its own command
				// followed by "Error".
				if (strings.Length < 2)
				{
					Send(new string[] { command, "Error" });
					return;
				}

				ThisClient_OnDataReceived(command, strings[1]);
			}
			catch
			{

			}
		}
		/// <summary>
		/// Waits in 10 ms steps measured by TickCount differences, which stay correct when
		/// TickCount wraps. A timeWait of 0 means TimeWaitAnswer is used.
		/// </summary>
		private static string[] SendBackCommand(string command, string param, int timeWait)
		{
			try
			{
				if (ThisClient == null) return null;

				ChromeDriver.ReceivedCommand = false;
				ChromeDriver.ReceivedCommandText = command;
				if (timeWait == 0) timeWait = ChromeDriver.TimeWaitAnswer;
				command = command + (char)(byte)0x1b + param;
				ThisClient.PushMessage(command);
				int iTimeout = Environment.TickCount;
				while (Environment.TickCount - iTimeout < timeWait)
				{
					if (ChromeDriver.ReceivedCommand) break;
					System.Threading.Thread.Sleep(10);
				}

				return ChromeDriver.ReceivedCommandResult;
			}
			catch { return null; }
		}
		private static void Send(string[] strings)
		{
			if (ThisClient == null) return;

			string message = string.Join((char)(byte) 0x1b, strings);
			ThisClient.PushMessage(message);
		}

		private static void ThisClient_OnDataReceived(string command, string message)
		{
			try
			{
				if (MainHelpers.Paths.IsChromeTest) App.cLog.WriteProcessLog($"ChromeDriver OnDataReceived: command: {command}; message: {message}");
				MessagePacket messagePacket = JsonConvert.DeserializeObject<MessagePacket>(message);
				// Compares against the handshake packet's RequestId. The handler assumes
				// Initialize has already set MessageOnProductVersionChanged.
				if (messagePacket.ReturnId == MessageOnProductVersionChanged.RequestId)
				{
					IsLoadedScript = true;
				}
				else if (messagePacket.FunctionCall== "GetScripts")
				{
					MessagePacket msg = MessagePacket.NewMessage("OnProductVersionChanged");
					msg.FunctionCall = "";
					msg.ReturnId = messagePacket.RequestId;
					msg.Background = SherpaRPA_background;
					msg.Content = SherpaRPA_content;
					ChromeDriver.SendCommandNoAnswer(msg);
				}
			}
			catch { }
		}

		public static bool IsConnected
		{
			get
			{
				if (ThisClient==null) return false;

				if (ThisClient.IsConnected && IsInitialize && IsLoadedScript)
					return true;
				else
					return false;
			}
		}

		/// <summary>
		/// Callers hold SendCommandLock so that only one request uses the single-slot reply state
		/// at a time. The reply's Data field is decoded from Base64 into message.Result. The method
		/// returns false when there is no reply, the id does not match, the payload is missing, or
		/// any exception occurs, including a null client.
		/// </summary>
		public static bool SendCommand(MessagePacket message, int timeWait=0)
		{
			try
			{
				if (!ThisClient.IsConnected) return false;
				Initialize();
				lock (ChromeDriver.SendCommandLock)
				{
					try
					{
						string sData = message.Serialize();
						// returnMessage is messagetype + extra parameter
						if (MainHelpers.Paths.IsChromeTest) App.cLog.WriteProcessLog($"ChromeDriver SendCommand: RequestId: {message.RequestId}");

						string[] returnMessage = SendBackCommand(message.RequestId, sData, timeWait);

						if (returnMessage == null) return false;
						if (returnMessage[0] != message.RequestId) return false;
						if (returnMessage.Length < 2) return false;

						MessagePacket retMessagePacket = JsonConvert.DeserializeObject<MessagePacket>(returnMessage[1]);
						message.Result = ClassSystem.FromBase64(retMessagePacket.Data);
						return true;
					}
					catch { }
				}
			}
			catch { }
			return false;
		}
		/// <summary>
		/// Uses the same serialization and lock as SendCommand but pushes the fields without
		/// waiting for any reply.
		/// </summary>
		public static void SendCommandNoAnswer(MessagePacket message)
		{
			try
			{
				if (!ThisClient.IsConnected) return;
				lock (ChromeDriver.SendCommandLock)
				{
					try
					{
						string sData = message.Serialize();
						if (MainHelpers.Paths.IsChromeTest) App.cLog.WriteProcessLog($"ChromeDriver SendCommandNoAnswer: RequestId: {message.RequestId}");

						Send(new string[] { message.RequestId, sData });
                    }
					catch { }
				}
			}
			catch { }
		}

		/// <summary>
		/// The root document records itself as its own _document and takes the tag name "HTML".
		/// </summary>
		public static ChromeHTMLDocument GetDocument()
		{
			Initialize();
			if (!IsConnected) return null;

			ChromeHTMLDocument ret = null;
			try
			{
				MessagePacket message = MessagePacket.NewMessage("GetDocument");
				if (!SendCommand(message)) return null;
				if (MainHelpers.Paths.IsChromeTest) App.cLog.WriteProcessLog($"GetDocument: {message.Result}");
				ret = JsonConvert.DeserializeObject<ChromeHTMLDocument>(message.Result);
				ret._document = ret;
				ret._tagName = "HTML";
			}
			catch { }
			return ret;
		}

		/// <summary>
		/// Sends sourceindex (an empty string when null) together with the fields added by
		/// ClassNativeElement.FillJson. Returns null if the send fails or the result cannot be
		/// deserialized.
		/// </summary>
		public static ChromeHTMLElement[] Get_childNodes(string sourceIndex)
		{
			ChromeHTMLElement[] ret = null;
			try
			{
				MessagePacket message = MessagePacket.NewMessage("Get_childNodes");
				dynamic jRet = new JObject();
				jRet.sourceindex = sourceIndex ?? "";

				ClassNativeElement.FillJson(jRet);
				message.Data = jRet.ToString();
				if (!SendCommand(message)) return null;
				ret = JsonConvert.DeserializeObject<ChromeHTMLElement[]>(message.Result);
			}
			catch { }
			return ret;
		}

		/// <summary>
		/// A null selector is sent as an empty string, and the result is deserialized as an element
		/// array.
		/// </summary>
		public static ChromeHTMLElement[] Get_fromcssselector(string sourceIndex, string cssselector)
		{
			if (cssselector == null) cssselector = "";
			ChromeHTMLElement[] ret = null;
			try
			{
				MessagePacket message = MessagePacket.NewMessage("Get_fromcssselector");
				dynamic jRet = new JObject();
				jRet.sourceindex = sourceIndex ?? "";
				jRet.cssselector = cssselector;
				ClassNativeElement.FillJson(jRet);
				message.Data = jRet.ToString();
				if (!SendCommand(message)) return null;
				if (MainHelpers.Paths.IsChromeTest) App.cLog.WriteProcessLog($"Get_fromcssselector: {message.Result}");
				ret = JsonConvert.DeserializeObject<ChromeHTMLElement[]>(message.Result);
			}
			catch { }
			return ret;
		}

		/// <summary>
		/// The row and column are sent unchanged, and the browser side is expected to return a
		/// single element.
		/// </summary>
		public static ChromeHTMLElement Get_fromTableRowCol(string sourceIndex, int tableRow, int tableCol)
		{
			ChromeHTMLElement ret = null;
			try
			{
				MessagePacket message = MessagePacket.NewMessage("Get_fromTableRowCol");
				dynamic jRet = new JObject();
				jRet.sourceindex = sourceIndex ?? "";
				jRet.tablerow = tableRow;
				jRet.tablecol = tableCol;
				ClassNativeElement.FillJson(jRet);
				message.Data = jRet.ToString();
				if (!SendCommand(message)) return null;
				ret = JsonConvert.DeserializeObject<ChromeHTMLElement>(message.Result);
			}
			catch { }
			return ret;
		}
	}
}
