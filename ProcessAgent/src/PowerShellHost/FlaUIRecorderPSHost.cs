using System.Globalization;
using System.Management.Automation;
using System.Management.Automation.Host;
using System.Security;

namespace PowerShellHost
{
    /// <summary>
    /// PowerShell host whose read and write messages go to the two handlers it is created with.
    /// A script talks to its owner through $Host.PrivateData.Read(message), which returns the
    /// reader's Result, and $Host.PrivateData.Write(message); everything the script writes to the
    /// host (Write-Host, warnings, errors, verbose, debug) goes to the writer as well, and
    /// $Host.UI.ReadLine() and Read-Host go to the reader.
    /// </summary>
    public class FlaUIRecorderPSHost : PSHost
    {
        private readonly Guid _instanceId = Guid.NewGuid();
        private readonly HostUserInterface _ui;
        private readonly PSObject _privateData;

        public FlaUIRecorderPSHost(Action<HostEventArgs> readFunc, Action<HostEventArgs> writeFunc)
        {
            ReadFunc = readFunc;
            WriteFunc = writeFunc;
            _ui = new HostUserInterface(this);
            _privateData = new PSObject(new HostChannel(this));
        }

        public Action<HostEventArgs> ReadFunc { get; }
        public Action<HostEventArgs> WriteFunc { get; }

        /// <summary>The code the script passed to exit, once it did.</summary>
        public int? ExitCode { get; private set; }

        /// <summary>Hands message to the reader and returns what it answered ("" when nothing).</summary>
        public string Read(string message)
        {
            var e = new HostEventArgs(message);
            ReadFunc?.Invoke(e);
            return e.Result ?? "";
        }

        public void Write(string message)
        {
            WriteFunc?.Invoke(new HostEventArgs(message));
        }

        public override CultureInfo CurrentCulture => Thread.CurrentThread.CurrentCulture;
        public override CultureInfo CurrentUICulture => Thread.CurrentThread.CurrentUICulture;
        public override Guid InstanceId => _instanceId;
        public override string Name => "FlaUIRecorderPSHost";
        public override PSHostUserInterface UI => _ui;
        public override Version Version => new Version(1, 0);
        public override PSObject PrivateData => _privateData;

        public override void EnterNestedPrompt() => throw new NotSupportedException();
        public override void ExitNestedPrompt() => throw new NotSupportedException();
        public override void NotifyBeginApplication() { }
        public override void NotifyEndApplication() { }
        public override void SetShouldExit(int exitCode) => ExitCode = exitCode;

        /// <summary>What $Host.PrivateData is in the script.</summary>
        public class HostChannel
        {
            private readonly FlaUIRecorderPSHost _host;
            internal HostChannel(FlaUIRecorderPSHost host) => _host = host;
            public string Read(string message) => _host.Read(message);
            public void Write(string message) => _host.Write(message);
        }

        private class HostUserInterface : PSHostUserInterface
        {
            private readonly FlaUIRecorderPSHost _host;
            private readonly HostRawUserInterface _rawUI = new HostRawUserInterface();

            public HostUserInterface(FlaUIRecorderPSHost host) => _host = host;

            public override PSHostRawUserInterface RawUI => _rawUI;

            public override string ReadLine() => _host.Read("");

            public override SecureString ReadLineAsSecureString()
            {
                var s = new SecureString();
                foreach (char c in _host.Read("")) s.AppendChar(c);
                return s;
            }

            public override Dictionary<string, PSObject> Prompt(string caption, string message, System.Collections.ObjectModel.Collection<FieldDescription> descriptions)
            {
                var result = new Dictionary<string, PSObject>();
                foreach (var d in descriptions)
                    result[d.Name] = new PSObject(_host.Read(string.IsNullOrEmpty(d.Label) ? d.Name : d.Label));
                return result;
            }

            public override int PromptForChoice(string caption, string message, System.Collections.ObjectModel.Collection<ChoiceDescription> choices, int defaultChoice) => defaultChoice;

            public override PSCredential PromptForCredential(string caption, string message, string userName, string targetName) => null;

            public override PSCredential PromptForCredential(string caption, string message, string userName, string targetName, PSCredentialTypes allowedCredentialTypes, PSCredentialUIOptions options) => null;

            public override void Write(string value) => _host.Write(value);
            public override void Write(ConsoleColor foregroundColor, ConsoleColor backgroundColor, string value) => _host.Write(value);
            public override void WriteLine(string value) => _host.Write(value);
            public override void WriteErrorLine(string value) => _host.Write(value);
            public override void WriteDebugLine(string message) => _host.Write(message);
            public override void WriteVerboseLine(string message) => _host.Write(message);
            public override void WriteWarningLine(string message) => _host.Write(message);
            public override void WriteProgress(long sourceId, ProgressRecord record) { }
        }

        /// <summary>A fixed-size window with no screen behind it.</summary>
        private class HostRawUserInterface : PSHostRawUserInterface
        {
            private Size _bufferSize = new Size(120, 3000);
            private Size _windowSize = new Size(120, 50);

            public override ConsoleColor BackgroundColor { get; set; } = ConsoleColor.Black;
            public override ConsoleColor ForegroundColor { get; set; } = ConsoleColor.White;
            public override Size BufferSize { get => _bufferSize; set => _bufferSize = value; }
            public override Coordinates CursorPosition { get; set; }
            public override int CursorSize { get; set; }
            public override bool KeyAvailable => false;
            public override Size MaxPhysicalWindowSize => _windowSize;
            public override Size MaxWindowSize => _windowSize;
            public override Coordinates WindowPosition { get; set; }
            public override Size WindowSize { get => _windowSize; set => _windowSize = value; }
            public override string WindowTitle { get; set; } = "";

            public override void FlushInputBuffer() { }
            public override BufferCell[,] GetBufferContents(Rectangle rectangle) => new BufferCell[0, 0];
            public override KeyInfo ReadKey(ReadKeyOptions options) => throw new NotSupportedException();
            public override void ScrollBufferContents(Rectangle source, Coordinates destination, Rectangle clip, BufferCell fill) { }
            public override void SetBufferContents(Coordinates origin, BufferCell[,] contents) { }
            public override void SetBufferContents(Rectangle rectangle, BufferCell fill) { }
        }
    }
}
