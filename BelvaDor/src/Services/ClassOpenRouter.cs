namespace BelvaDor
{
    /// <summary>
    /// The OpenRouter key of the settings ("OpenRouterToken"): Verify asks its chat service a short
    /// question with it (openrouter.ai unless the robot setting "OpenRouterUrl" gives another address).
    /// </summary>
    public static class ClassOpenRouter
    {
        public static PSResult Verify()
        {
            string token = Program.cSetting.GetString64("OpenRouterToken").Trim();
            return ClassChatGPT.Chat(ServiceSetting.Url("OpenRouterUrl", "https://openrouter.ai/api/v1/chat/completions"), "Bearer " + token, "openai/gpt-4o-mini");
        }
    }
}
