namespace ProcessAgentHostMac
{
    /// <summary>
    /// A message queued for the browser: the JSON payload and which pipe server ("Client",
    /// "Explorer" or "Selector") sent it, so that the reply goes back there.
    /// </summary>
    public class MessageItem
    {
        public string Message { get; set; }
        public string Type { get; set; }
    }
}
