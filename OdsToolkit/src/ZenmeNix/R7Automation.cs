using System.Diagnostics;
using System.IO;
using ClassNamedPipe;
using Newtonsoft.Json;

namespace ZenmeNix;

/// <summary>
/// Creates and opens xlsx and docx documents in the R7-Office editor through ZenmeNixHost, which
/// serves the pipe that <see cref="ClassPipeClient"/> connects to. Robot scripts load ZenmeNix.dll
/// and call this.
/// </summary>
public sealed class R7Automation
{
    /// <summary>
    /// The host's pipe name ends with the session id of its user, so this process's id is used.
    /// </summary>
    private readonly ClassPipeClient PipeClient = new ClassPipeClient { UniqueSID = Process.GetCurrentProcess().GetProcSID() };

    /// <summary>
    /// Cleared at the start of each call, so it describes only the most recent call.
    /// </summary>
    public string ErrorMessage { get; set; } = "";

    public bool IsError => ErrorMessage.Length > 0;

    /// <summary>
    /// Creates the file from a blank document (an existing file is overwritten) and opens it.
    /// Returns the editor's process id and the document's id, or null with ErrorMessage set.
    /// </summary>
    public OfficeDocument CreateR7Document(string path, int timeWait = 0)
    {
        return Send("R7DocumentCreate", path, timeWait);
    }

    /// <summary>
    /// Opens the file in the editor. Returns the editor's process id and the document's id, or
    /// null with ErrorMessage set.
    /// </summary>
    public OfficeDocument OpenR7Document(string path, int timeWait = 0)
    {
        return Send("R7DocumentOpen", path, timeWait);
    }

    private OfficeDocument Send(string command, string path, int timeWait)
    {
        ErrorMessage = "";
        if (!PipeClient.IsConnected && !PipeClient.Connect())
        {
            ErrorMessage = "ZenmeNixHost is not running";
            return null;
        }

        // The host runs in another folder, so it gets the full path.
        var request = new DataRequest { Command = command, FileName = Path.GetFullPath(path) };
        string[] answer = PipeClient.SendBackCommand(command, JsonConvert.SerializeObject(request), timeWait);
        if (answer == null || answer.Length < 2)
        {
            ErrorMessage = "ZenmeNixHost did not answer";
            return null;
        }

        var document = JsonConvert.DeserializeObject<OfficeDocument>(answer[1]);
        if (document.IsError) ErrorMessage = document.ErrorMessage;
        return document;
    }
}
