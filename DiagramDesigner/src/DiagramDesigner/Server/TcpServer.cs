/*
 * Runs a single loopback TCP endpoint. It launches the robot process with this endpoint's port,
 * accepts the robot's connection and passes XML messages both ways. Start checks for an agent that
 * is already running, starts the listener and schedules ProcessClient for the first accepted
 * client, then launches the robot if it is not running. ProcessClient stops listening, starts the
 * Consuming writer over the shared queue, and reads UTF-8 chunks until complete XML messages can
 * be handed to ProcessedMessage on the UI thread. Stop, and the robot's Exited handler, end the
 * session, complete the queue and reset diagram variables; a later Start replaces the completed
 * queue.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Avalonia.Threading;
using DiagramDesigner.Infrastructure;
using DiagramDesigner.Models;
using static DiagramDesigner.Models.Globals;
using DiagramDesigner.Properties;
using DiagramDesigner.ViewModels;
using MsBox.Avalonia.Base;
using MsBox.Avalonia.Enums;
using OfficeOpenXml;
using SkiaSharp;
using ToolboxDesigner.Windows;
using static Languages.Properties.Resources;

namespace DiagramDesigner.Server;
/// <summary>
/// One instance exists per process, reached through Instance; the port, the port mutex and the
/// robot launch command are fixed once in the constructor.
/// </summary>
public class TcpServer
{
	#region Private fields
	private readonly IPAddress Adress;
	private readonly int port;
	private TcpClient? tcpClient;
	private Mutex? thisMutex;
	private Process? clientApp;
	/// <summary>
	/// Outgoing messages added by SendMessage and drained by Consuming. After Stop completes it,
	/// Add throws until Start creates a new collection.
	/// </summary>
	private BlockingCollection<XElement> queue = [];
	private TcpListener? listener;
	private Task? worker;
	#endregion

	#region Public fields

	#region Instance
	/// <summary>
	/// Lazy creates the instance once, on first access to Instance, even when several threads ask
	/// at the same time.
	/// </summary>
	private static readonly Lazy<TcpServer> server = new(() => new TcpServer());
	public static TcpServer Instance => server.Value;
	#endregion

	/// <summary>
	/// True from listener start until a client is accepted or Stop runs.
	/// </summary>
	public bool ActiveListener { get; private set; }
	/// <summary>
	/// True while ProcessClient is reading an accepted connection.
	/// </summary>
	public bool ActiveClient { get; private set; }
	#endregion

	#region Constructor
	private TcpServer()
    {
        Adress = IPAddress.Loopback;
        // The base port is offset by the session id so sessions on one machine start from
        // different ports; for example, base 5000 and session 2 give 5002.
        port = Settings.Instance.RunRemotePortRobot + App.ThisSID;
		App.cLog.Information($"TcpServer: {port}");
		// Claims a port by creating a named machine-wide mutex. If the name already exists, or
		// creating it throws, the next port is tried, so with 5002 taken the server ends on 5003.
		// TcpServerSelector uses the same name pattern, so each server skips ports the other has
		// claimed. The mutex stays in a field for the object's lifetime.
		while (true)
		{
			try
			{
				thisMutex = new Mutex(true, $@"Global\ProcessAgentPort{port}", out var createdNew);
				if (createdNew) break;
            }
            catch (Exception e)
            {
                App.cLog.Error(e);
            } 
            
			port++;
        }

        listener = new TcpListener(Adress, port);

		// The robot is told to connect back to this port. EnableRaisingEvents is needed for the
		// Exited handler to fire.
		clientApp = new()
		{
			StartInfo = new(ModeDebugControl.GetFileRobot(), $"-connect 127.0.0.1 -port {port}")
			{
				UseShellExecute = true
			},
			EnableRaisingEvents = true
		};
		// When the robot exits, the session is stopped and the run mode returns to idle. The debug
		// flag is read before CurrentRunMode is set to idle, because setting it changes the
		// answer. In a debug mode the window is raised only when the debug-minimize setting is on;
		// otherwise it is always raised.
		clientApp.Exited += (_, _) =>
		{
			try
			{
				Stop();
                Dispatcher.UIThread.Invoke((Action)(() =>
				{
					var isdebugMode = Globals.Variables.IsCurrentModeInDebugModes;

                    Globals.Variables.CurrentRunMode = CurrentRunMode.CR_IDLE;
					
					if(isdebugMode) 
					{
						if(Settings.Instance.SettingDebugMinimize)
							App.ToForeground();
					}
					else
						App.ToForeground();
				}));
			}
			catch (Exception e)
			{
				App.cLog.Error(e);
			}
		};
	}


    #endregion
    #region Client-Server function
    /// <summary>
    /// Returns false when the user declines to replace a running agent, or when the listener or
    /// robot cannot be started. Returns true without doing anything when the listener is already
    /// active.
    /// </summary>
    public async Task<bool> Start()
    {
		if (await VerifyAlreadyRunnedProcessAgent())
			return false;

        if (!ActiveListener)
		{
            // A queue completed by Stop rejects Add, so a fresh one is made for the new session.
            if (queue.IsAddingCompleted) 
				queue = [];

            listener!.Start();
			ActiveListener = true;

            try
            {
                // Only one client is accepted per Start. The connection is served on a
                // long-running thread because ProcessClient blocks on synchronous reads. A faulted
                // or cancelled accept, such as one ended by Stop, is ignored.
                _ = listener.AcceptTcpClientAsync().ContinueWith(client =>
                {
                    if (client.IsCompleted && client.Status == TaskStatus.RanToCompletion)
                        _ = Task.Factory.StartNew(() => ProcessClient(client.Result), CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default);
                });
            }
            catch (Exception e)
            {
                Globals.Variables.CurrentRunMode = CurrentRunMode.CR_IDLE;
                Stop();
                App.cLog.Write(e);
                return false;
            }

            try
			{
				// HasExited throws InvalidOperationException when this Process object has never
				// been started; the catch below turns that into the first launch. A robot that is
				// still running is reused.
				if (clientApp!.HasExited)
				{
					clientApp.Start();
				}
                        
				return true;
			}
			catch (InvalidOperationException)
			{
                try
                {
                    clientApp!.Start();
					return true;
                }
                catch (Win32Exception e)
                {
                    Globals.Variables.CurrentRunMode = CurrentRunMode.CR_IDLE;
                    Stop();
                    App.cLog.Error(e);
                    return false;
                }  
            }
        }

		return true;
	}

	/// <summary>
	/// Returns true only when another agent holds this session's Default mutex and the user
	/// declines to replace it. On Yes, ProcessAgent processes in this session with the same
	/// executable path are killed and false is returned. Any failure also returns false, letting
	/// Start go on.
	/// </summary>
	private async Task<bool> VerifyAlreadyRunnedProcessAgent()
	{
		try
		{
			var modeConnection = "Default";
			var uniqueSID = App.ThisSID;
			var mutexName = $"ProcessAgent{uniqueSID}ModeConnectDesigner{modeConnection}";
			var fullpath = ModeDebugControl.GetFileRobot();
			var instModeConnectDesigner = new Mutex(true, mutexName, out var createNew);
			if (!createNew)
			{
				var buttonResult = await MessageBox.MessageQuestion(AlreadyRunnedText, AlreadyRunnedCaption);
				if (buttonResult != ButtonResult.Yes)
					return true;
				foreach (var process in Process.GetProcessesByName("ProcessAgent"))
				{
					if (process.SessionId == uniqueSID && process.MainModule!.FileName == fullpath)
					{
						try
						{
							process.Kill();
						}
						catch { }
					}
				}
			}
			instModeConnectDesigner.Close();
			instModeConnectDesigner.Dispose();
			return false;
		}
		catch
		{
			return false;
		}
	}

	/// <summary>
	/// Order matters: the listener stops first so no new client is accepted, then the robot is
	/// killed. Completing the queue ends the Consuming loop, and the socket is closed once that
	/// writer task has run to completion. Errors are logged, not thrown.
	/// </summary>
	public void Stop()
	{
		try
		{
            listener!.Stop();
			CloseProcessAgent();
			ActiveClient = false;
			ActiveListener = false;
            queue.CompleteAdding();
			SetDefaultDiagramVariable();

            worker?.ContinueWith(client =>
            {
                if (client.IsCompleted && client.Status == TaskStatus.RanToCompletion)
                    tcpClient?.Close();
            });
        }
		catch (Exception e)
		{
			App.cLog.Error(e);

        }
	}

	/// <summary>
	/// Sets every property of each open diagram tab back to its default value, on the UI thread;
	/// any failure is swallowed.
	/// </summary>
	private void SetDefaultDiagramVariable()
    {
		try
		{
            Dispatcher.UIThread.Invoke((Action)(() =>
            {
                App.MainModel.TabItemList.Select(item => item.Content).
                 ToList().ForEach(diagram =>
                 {
                     foreach (var item in diagram.Properties)
                         item.Value = item.DefaultValue;
                 });
            }));
		}
		catch {}
    }

    /// <summary>
    /// Looks the robot up by id before killing it. If it was never started or has already exited,
    /// the lookup throws and the error is ignored.
    /// </summary>
    private void CloseProcessAgent()
    {
        try
        {
            if (clientApp == null)
                return;
            var proc = Process.GetProcessById(clientApp!.Id);
            proc?.Kill();
        }
        catch { }
    }

	/// <summary>
	/// Asks the robot to close its main window, then kills it in any case.
	/// </summary>
	public void CloseClient()
    {
		try
		{
            clientApp!.CloseMainWindow();
            CloseProcessAgent();
        }
		catch(Exception e)
        {
            App.cLog.Error(e);
        }
    }

	/// <summary>
	/// Runs on a dedicated thread for the accepted connection. Listening stops so no second client
	/// connects, a writer task drains the queue, and incoming bytes are read until the peer closes
	/// the stream.
	/// </summary>
	private void ProcessClient(object? _client)
    {
        try
        {
            tcpClient = _client as TcpClient;
			listener!.Stop();
			ActiveListener = false;
			ActiveClient = true;

            var cTokenSource = new CancellationTokenSource();
            var token = cTokenSource.Token;

            worker = Task.Run(async () => {
                try { 
                    await Consuming(token); 
                } catch {}
                });

			string? xml = null;
            // Reads up to 96000 bytes at a time. The char buffer is sized by GetMaxCharCount for
            // the worst case, so GetChars always fits.
            var bytes = new byte[96000];
            var decoder = Encoding.UTF8.GetDecoder();
            var chars = new char[Encoding.UTF8.GetMaxCharCount(bytes.Length)];
            var completeMessage = new StringBuilder();
                           
            NetworkStream stream = tcpClient!.GetStream();
            try
            {
                int length;
                while ((length = stream.Read(bytes, 0, bytes.Length)) != 0)
                {
                    // A multi-byte UTF-8 character split across two reads is kept by the decoder
                    // until its remaining bytes arrive with the next chunk.
                    var charCount = decoder.GetChars(bytes, 0, length, chars, 0);
                    xml = new string(chars, 0, charCount);
                    completeMessage.Append(xml);

                    // The loop repeats while IsXML yields a message, so one read can deliver
                    // several messages. Each message is handled synchronously on the UI thread, so
                    // reading waits until handling is done.
                    while (completeMessage.IsXML(out var message))
                    {
                        Dispatcher.UIThread.Invoke(() => ProcessedMessage(message));
                    }
                }
            }
            catch (ObjectDisposedException e)
            {
                // A disposed stream or a socket error cancels the writer and ends the session
                // without accepting a new client.
                cTokenSource.Cancel();
                App.cLog.Error(e);
                return;
            }
            catch (IOException e)
            {
                cTokenSource.Cancel();
                App.cLog.Error(e);
                return;
            }
            catch (Exception e)
            {
                App.cLog.Error(e);
            }


            // After the peer closes the stream, or after an unexpected error, the connection is
            // closed and the writer cancelled. Start is then called again to accept the robot's
            // next connection. Refresh drops cached process state so HasExited in Start reads the
            // current state.
            ActiveClient = false;
            tcpClient.Close();
            stream.Close();
            cTokenSource.Cancel();
            clientApp!.Refresh();
			Start();

        }
        catch { }
			   
		
    }

	/// <summary>
	/// Parses one message and acts on its type. A State updates the run mode, step highlighting,
	/// variables, log and any open selector or image window. Block and BlockList replies end the
	/// session after they are processed.
	/// </summary>
	private void ProcessedMessage(string xml)
    {
		try
		{

            var result = XElement.Parse(xml).FromXElement();
            if (result is State state)
            {
                // A state without a run mode keeps the current one.
                Globals.Variables.CurrentRunMode = state.CurrentRunMode?.ToCurrentRunMode() ?? Globals.Variables.CurrentRunMode;

                // In a pause mode, the received block ids are stored and the next block is shown.
                // In other modes, except console modes, both ids are cleared.
                if (Globals.Variables.IsCurrentModeInPauseModes)
                {
                    if (state.CurrentBlockID.IsNotEmpty() || state.NextBlockID.IsNotEmpty())
                    {
                        Globals.Variables.SetBlockID(state.CurrentBlockID?.ToGuid() ?? Guid.Empty, state.NextBlockID?.ToGuid() ?? Guid.Empty);
                        App.MainModel.ShowBlock(Globals.Variables.__NextBlockID);
                    }
                }
                else
                {
                    if(!Globals.Variables.IsCurrentModeInConsoleModes)
                    {
						Globals.Variables.__NextBlockID = Guid.Empty;
                        Globals.Variables.__CurrentBlockID = Guid.Empty;
                    }
				}

                // Idle, stop and paused states bring the designer forward; the session itself is
                // torn down only when IsStopMode holds.
                if (Globals.Variables.CurrentRunMode == CurrentRunMode.CR_IDLE || Globals.Variables.CurrentRunMode == CurrentRunMode.CR_STOP || Globals.Variables.CurrentRunMode == CurrentRunMode.CR_PAUSED)
				{
					if (Globals.Variables.IsStopMode)
						Stop();
					App.ToForegroundAsNotSet();
                }

                state.Var.ForEach(SetDiagramVariable);
                state.Log.ForEach(AddLogMessage);

                if (state.SelectorVerifyResult != null)
                {
                    App.ToForeground();
                    Dispatcher.UIThread.Invoke(() =>
                    {
                        var selector = App.SelectorWindow;
                        if (selector != null && !selector.IsClosed)
                            selector.SelectorVerifyResult = state.SelectorVerifyResult!.ToInt32() != 0;
                    });
                }

                if (state.ImageScreenThumb != null)
                {
                    App.ToForeground();
                    Dispatcher.UIThread.Invoke(() =>
                    {
                        var image = App.ImageWindow;
                        if (image != null && !image.IsClosed)
                            image.SetImageScreenThumb(state.ImageScreenThumb!);
                    });
                }

            }

            if (result is LogItem log)
                AddLogMessage(log);

            if (result is PSInfo INFO)
                ProcessedPSInfo(INFO);

			if (result is Var Var)
				SetDiagramVariable(Var);

			if (result is Block Block)
			{
                App.MainModel.ProcessBlock(Block);
                Stop();
            }

			if (result is BlockList BlockList)
			{
                App.MainModel.ProcessBlockList(BlockList); 
                Stop();
            }
        }
		catch (Exception e)
		{
			App.cLog.Error(e);
		}
    }

	private void ProcessedPSInfo(PSInfo info)
    {
        Dispatcher.UIThread.Invoke(() =>
        {
            App.MainModel.ProcessedPSInfo(info);
        });
    }

	private void AddLogMessage(LogItem log)
    {
        Dispatcher.UIThread.Invoke(() =>
        {
            App.MainModel.AddLogMessage(log);
        });
    }

    private void SetDiagramVariable(Var var)
    {
        Dispatcher.UIThread.Invoke(() =>
        {
            App.MainModel.SetDiagramVariable(var);
        });
    }

    /// <summary>
    /// Writes queued messages in order until the queue is completed and empty, or the token is
    /// cancelled. Any error, including cancellation, ends the loop and is logged.
    /// </summary>
    private async Task Consuming(CancellationToken token)
    {
		try
		{
            foreach (var xml in queue.GetConsumingEnumerable(token))
            {
                try
                {
                    await WriteMessage(xml);
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }
        catch (Exception e)
		{
            App.cLog.Error(e);
        }
    }

    /// <summary>
    /// Sends the serialized message and flushes it. If the stream cannot write, the connection is
    /// closed and this message is dropped.
    /// </summary>
    private async Task WriteMessage(XElement xml)
    {
        if (tcpClient != null)
        {
            var stream = tcpClient.GetStream();
            if (stream.CanWrite)
            {
                var message = xml.ToByteArray(true);
                await stream!.WriteAsync(message);
                await stream.FlushAsync();
            }
            else
            {
                tcpClient.Close();
                stream.Close();
            }
        }
	}

    /// <summary>
    /// Adds a message for the writer. Between Stop and the next Start the queue is completed, so
    /// Add throws and the message is logged and dropped.
    /// </summary>
    public void SendMessage(XElement xml)
    {
		try
		{
            queue.Add(xml);
		}
		catch (Exception e)
		{
            App.cLog.Error(e);
        }
	}

    /// <summary>
    /// Converts the command to XML and adds it to the queue; the same rule about a completed queue
    /// applies.
    /// </summary>
    public void SendMessage(Command command)
    {
        try
        {
            var xml = command.ToXElement();
            queue.Add(xml);
        }
        catch (Exception e)
        {
            App.cLog.Error(e);
        }
    }
    #endregion
}
