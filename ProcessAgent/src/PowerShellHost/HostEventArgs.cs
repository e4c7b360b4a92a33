namespace PowerShellHost
{
    /// <summary>
    /// One message from the script to its host. For a read the host's handler sets Result, which is
    /// handed back to the script; for a write Result is not used.
    /// </summary>
    public class HostEventArgs : EventArgs
    {
        public HostEventArgs(string message)
        {
            Message = message ?? "";
        }

        public string Message { get; set; }

        public string Result { get; set; }
    }
}
