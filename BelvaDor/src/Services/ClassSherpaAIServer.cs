namespace BelvaDor
{
    /// <summary>
    /// The AI server of the settings: its address ("AIServerIP": host[:port], or a URL) and token
    /// ("AIServerToken"). Verify asks its OpenAI-style chat service a short question.
    /// </summary>
    public class ClassSherpaAIServer
    {
        public PSResult Verify()
        {
            string address = Program.cSetting.GetString64("AIServerIP").Trim().TrimEnd('/');
            string token = Program.cSetting.GetString64("AIServerToken").Trim();
            if (!address.Contains("://"))
                address = "http://" + address;
            return ClassChatGPT.Chat(address + "/v1/chat/completions", token.Length > 0 ? "Bearer " + token : "", "default");
        }
    }
}
