/*
 * Runs a second loopback TCP endpoint for selector sessions. Start launches the robot with
 * -selector, then AcceptClients serves its connections one at a time until the session ends. A
 * lifecycle lock guards the shared session state. A generation counter and a
 * CancellationTokenSource for each session let late callbacks see that their session was stopped
 * or replaced. Each connection gets a writer task (Consuming) over the session's queue and a read
 * loop (ProcessClient) that hands complete XML messages to ProcessedMessage on the UI thread. Any
 * State, Block or BlockList reply stops the session and raises the designer window.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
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
using DiagramDesigner.Properties;
using DiagramDesigner.Server;
using DiagramDesigner.ViewModels;
using MsBox.Avalonia.Base;
using MsBox.Avalonia.Enums;
using OfficeOpenXml;
using SkiaSharp;
using ToolboxDesigner.Windows;
using static Languages.Properties.Resources;

namespace DiagramDesigner.Server;
public class TcpServerSelector
{
	private readonly IPAddress Adress;
	private readonly int port;
	/// <summary>
	/// Guards lifetime, clientApp, tcpClient, queue swaps and the active flags, which the UI
	/// thread, the accept loop and Exited callbacks all touch.
	/// </summary>
	private readonly object lifecycleLock = new();
	/// <summary>
	/// Lets only one Start run at a time. Start awaits a dialog between its locked sections, and
	/// overlapping calls could otherwise both create a session.
	/// </summary>
	private readonly SemaphoreSlim startGate = new(1, 1);
	private TcpClient? tcpClient;
	private Mutex? thisMutex;
	private Process? clientApp;
	private BlockingCollection<XElement> queue = [];
	private TcpListener? listener;
	/// <summary>
	/// Non-null only while a session is active. Its token stops the accept loop, the reader and the
	/// writer.
	/// </summary>
	private CancellationTokenSource? lifetime;
	/// <summary>
	/// Increased by every StopCore call. Start compares it across its await to notice a Stop that
	/// ran in between.
	/// </summary>
	private int generation;

	private static readonly Lazy<TcpServerSelector> server = new(() => new TcpServerSelector());
	public static TcpServerSelector Instance => server.Value;

	public bool ActiveListener { get; private set; }
	public bool ActiveClient { get; private set; }

	private TcpServerSelector()
	{
		Adress = IPAddress.Loopback;
		// Claims a port in the same way as TcpServer, from a separate base setting. For example,
		// base 6000 with session 2 starts at 6002 and moves up past names already claimed.
		port = Settings.Instance.SelectorRemotePortRobot + App.ThisSID;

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
	}

	/// <summary>
	/// Returns true at once when a session already exists. Returns false when the user declines to
	/// replace a running agent, when Stop ran during the dialog, or when setup fails.
	/// </summary>
	public async Task<bool> Start()
	{
        await startGate.WaitAsync();
        try
        {
            int requestGeneration;
            lock (lifecycleLock)
            {
                if (lifetime is not null)
                    return true;
                requestGeneration = generation;
            }

            if (await VerifyAlreadyRunnedProcessAgent()) return false;

            CancellationTokenSource source;
            BlockingCollection<XElement> sessionQueue;
            lock (lifecycleLock)
            {
                // For example, generation 4 read before the dialog and 5 now means Stop ran while
                // the question was open, so no session starts.
                if (requestGeneration != generation) return false;
                try
                {
                    if (queue.IsAddingCompleted)
                        queue = [];
                    sessionQueue = queue;
                    source = new CancellationTokenSource();
                    lifetime = source;
                    listener!.Start();
                    ActiveListener = true;

                    var process = new Process
                    {
                        StartInfo = new(
                            ModeDebugControl.GetFileRobot(),
                            $"-connect 127.0.0.1 -port {port} -selector")
                        {
                            UseShellExecute = true
                        },
                        EnableRaisingEvents = true
                    };
                    clientApp = process;
					// Exits of an older robot are ignored by comparing with clientApp. For the
					// current robot the session is stopped without a kill, since the robot has
					// already exited.
					process.Exited += (_, _) =>
					{
                        lock (lifecycleLock)
                        {
                            if (clientApp != process) return;
                            StopCore(false);
					    }
                        App.ToForeground();
					};

					// The accept loop keeps this session's source and queue, so a later session
					// never shares them.
					_ = Task.Run(() => AcceptClients(source, sessionQueue));
                    process.Start();
                    return true;
                }
                catch (Exception)
                {
                    // Undoes partial setup, such as a started listener when the robot fails to
                    // launch.
                    StopCore(true);
                    return false;
                }
            }
        }
        finally
        {
            startGate.Release();
        }
	}

	/// <summary>
	/// Accepts and serves clients one after another. A client accepted after its session was
	/// stopped or replaced is disposed. When a connection ends, the loop waits for another, so the
	/// robot can reconnect within one session. However the loop ends, it stops the session if that
	/// session is still current, then disposes the source.
	/// </summary>
	private async Task AcceptClients(
		CancellationTokenSource source,
		BlockingCollection<XElement> sessionQueue)
	{
		var token = source.Token;
		try
		{
			while (!token.IsCancellationRequested)
			{
				var acceptClient = listener!.AcceptTcpClientAsync(token);
				var client = await acceptClient;
				lock (lifecycleLock)
				{
					if (lifetime != source)
					{
						client.Dispose();
						return;
					}
					tcpClient = client;
					ActiveClient = true;
				}

				// tcpClient is cleared only if StopCore has not already replaced or cleared it.
				await ProcessClient(client, sessionQueue, token);
				lock (lifecycleLock)
				{
					if (tcpClient == client)
					{
						tcpClient = null;
						ActiveClient = false;
					}
				}
			}
		}
		catch (OperationCanceledException) when (token.IsCancellationRequested) { }
		catch (Exception) { }
		finally
		{
			lock (lifecycleLock)
			{
				// Only the current session is stopped, so a replaced session cannot end the one
				// that followed it.
				if (lifetime == source) StopCore(true);
			}
			source.Dispose();
		}
	}

	/// <summary>
	/// Returns true only when another agent holds this session's Selector mutex and the user
	/// declines to replace it. On Yes, matching ProcessAgent processes in this session are killed.
	/// Any failure returns false.
	/// </summary>
	private async Task<bool> VerifyAlreadyRunnedProcessAgent()
	{
		try
		{
			var modeConnection = "Selector";
			var uniqueSID = App.ThisSID;
			var mutexName = $"ProcessAgent{uniqueSID}ModeConnectDesigner{modeConnection}";
			var fullpath = ModeDebugControl.GetFileRobot();
			using var instModeConnectDesigner = new Mutex(true, mutexName, out var createNew);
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
	/// Public entry that takes the lock; StopCore expects its caller to hold it.
	/// </summary>
	public void Stop()
    {
        lock (lifecycleLock) StopCore(true);
    }

	/// <summary>
	/// Detaches the session state before acting on it, so callbacks that check lifetime, clientApp
	/// or tcpClient already see the session as gone. It then cancels the token, stops the listener,
	/// closes the client, completes the queue and may kill the robot. With no session it still
	/// raises generation, stops the listener and completes the queue.
	/// </summary>
	private void StopCore(bool killRobot)
	{
		generation++;
		var source = lifetime;
		var process = clientApp;
		var connectedClient = tcpClient;
		lifetime = null;
		clientApp = null;
		tcpClient = null;
		ActiveListener = false;
		ActiveClient = false;
		source?.Cancel();
		listener!.Stop();
		connectedClient?.Close();
		queue.CompleteAdding();
		if (process is null) return;
		try
		{
			// killRobot is false from the Exited handler, where the robot is already gone. Kill
			// errors are ignored, and the Process object is disposed in every case.
			if (killRobot && !process.HasExited) process.Kill();
		}
		catch (InvalidOperationException) { }
		catch (Exception){ }
		finally { process.Dispose(); }
	}

	/// <summary>
	/// Only asks the robot to close its main window; unlike Stop, it neither kills the robot nor
	/// ends the session.
	/// </summary>
	public void CloseClient()
	{
        lock (lifecycleLock)
        {
            try
            {
                clientApp?.CloseMainWindow();
            }
            catch (Exception e)
            {
                App.cLog.Error(e);
            }
        }
	}

	/// <summary>
	/// Reads one connection until the peer closes it or the token is cancelled. The linked source
	/// lets the reader or the writer end this connection without ending the session.
	/// </summary>
	private async Task ProcessClient(
		TcpClient client,
		BlockingCollection<XElement> sessionQueue,
		CancellationToken lifetimeToken)
	{
		using (client)
		using (var cTokenSource = CancellationTokenSource.CreateLinkedTokenSource(lifetimeToken))
		{
			var token = cTokenSource.Token;
			var sender = Task.Run(() => Consuming(client, sessionQueue, cTokenSource));
			try
			{
				var stream = client.GetStream();
				var bytes = new byte[96000];
				var completeMessage = new StringBuilder();
				var decoder = Encoding.UTF8.GetDecoder();
				var chars = new char[Encoding.UTF8.GetMaxCharCount(bytes.Length)];

				int length;
				// Up to 96000 bytes per read. The decoder keeps a multi-byte character split
				// across reads for the next chunk, and the char buffer fits the worst case.
				while ((length = await stream.ReadAsync(bytes.AsMemory(), token)) != 0)
				{
					var charCount = decoder.GetChars(bytes, 0, length, chars, 0);
					completeMessage.Append(chars, 0, charCount);
					while (completeMessage.IsXML(out var xml))
						await Dispatcher.UIThread.InvokeAsync(
							() =>
							{
								// The token is checked again on the UI thread because Stop may
								// have run while this call was queued, for example when an earlier
								// message in the same chunk was a State.
								if (!token.IsCancellationRequested) ProcessedMessage(xml);
							});
				}
			}
			catch (OperationCanceledException) when (token.IsCancellationRequested) { }
			catch (Exception) { }
			finally
			{
				// Cancelling first stops the writer, and awaiting it means no write uses the
				// client after it is disposed.
				cTokenSource.Cancel();
				client.Close();
				await sender;
			}
		}
	}

	/// <summary>
	/// Unlike in TcpServer, any State ends the session at once, before its variables, log, verify
	/// result and thumbnail are applied.
	/// </summary>
	private void ProcessedMessage(string xml)
    {
		try
		{

            var result = XElement.Parse(xml).FromXElement();
            if (result is State state)
            {
                Stop();
                App.ToForeground();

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
                // The finally blocks make Stop and raising the window happen even when block
                // processing throws; the outer catch then logs the error.
                try
                {
                    App.MainModel.ProcessBlock(Block);
                }
                finally
                {
                    try { Stop(); } finally { App.ToForeground(); }
                }
            }

			if (result is BlockList BlockList)
			{
                try
                {
                    App.MainModel.ProcessBlockList(BlockList);
                }
                finally
                {
                    try { Stop(); } finally { App.ToForeground(); }
                }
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
    /// Sends queued messages in order on this connection. A write failure cancels the linked token
    /// and closes the client, which also ends the read loop. Cancellation ends the loop quietly.
    /// </summary>
    private async Task Consuming(
		TcpClient client,
		BlockingCollection<XElement> sessionQueue,
		CancellationTokenSource source)
    {
		var token = source.Token;
		try
		{
            foreach (var xml in sessionQueue.GetConsumingEnumerable(token))
            {
                var stream = client.GetStream();
                var message = xml.ToByteArray(true);
                await stream.WriteAsync(message, token);
                await stream.FlushAsync(token);
            }
        }
		catch (OperationCanceledException) when (token.IsCancellationRequested) { }
		catch (Exception)
		{
            source.Cancel();
            client.Close();
        }
    }

    /// <summary>
    /// Adds a message for the writer of the current or next connection. After StopCore completes
    /// the queue, Add throws and the message is logged and dropped until Start replaces the queue.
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
    /// Converts the command to XML and adds it to the queue under the same rule.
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
}
