using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BelvaDor
{
    /// <summary>
    /// The OpenAI key of the settings ("OpenAIToken"): Verify asks the chat service a short question
    /// with it. The service is api.openai.com unless the robot setting "OpenAIUrl" gives another
    /// address (scheme, host and port; the path stays).
    /// </summary>
    public static class ClassChatGPT
    {
        public static PSResult Verify()
        {
            string token = Program.cSetting.GetString64("OpenAIToken").Trim();
            return Chat(ServiceSetting.Url("OpenAIUrl", "https://api.openai.com/v1/chat/completions"), "Bearer " + token, "gpt-4o-mini");
        }

        /// <summary>
        /// Sends one user message to an OpenAI-style chat service (POST .../chat/completions) and
        /// gives the answer's text, or the service's error.
        /// </summary>
        internal static PSResult Chat(string url, string authorization, string model)
        {
            try
            {
                using var request = new Rest.HttpRequest { Timeout = 60000, Authorization = authorization };
                string body = JsonConvert.SerializeObject(new
                {
                    model,
                    messages = new[] { new { role = "user", content = "Answer with one word: are you there?" } },
                });
                var result = request.Post(url, body, "application/json");
                if (result.IsError)
                    return PSResult.Error(result.ErrorMessage);
                var answer = JObject.Parse(result.ToString());
                return PSResult.Success($"{answer.SelectToken("choices[0].message.content")}".Trim());
            }
            catch (Exception ex)
            {
                return PSResult.Error(ex);
            }
        }
    }
}
