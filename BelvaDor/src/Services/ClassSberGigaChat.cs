using System;
using System.Text;
using Newtonsoft.Json.Linq;

namespace BelvaDor
{
    /// <summary>
    /// The GigaChat client of the settings ("SberGigaChatClientId", "SberGigaChatClientSecret",
    /// "SberGigaChatScope"): Verify takes an access token for them (OAuth) and asks the chat
    /// service a short question with it. The services are Sber's unless the robot setting
    /// "SberGigaChatUrl" gives another address for both.
    /// </summary>
    public static class ClassSberGigaChat
    {
        public static PSResult Verify()
        {
            try
            {
                string clientId = Program.cSetting.GetString64("SberGigaChatClientId").Trim();
                string clientSecret = Program.cSetting.GetString64("SberGigaChatClientSecret").Trim();
                string scope = Program.cSetting.GetString64("SberGigaChatScope").Trim();
                using var request = new Rest.HttpRequest { Timeout = 60000 };
                request.Authorization = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(clientId + ":" + clientSecret));
                request.AddHeader("RqUID", Guid.NewGuid().ToString());
                request.AddParam("scope", scope.Length > 0 ? scope : "GIGACHAT_API_PERS");
                var result = request.Post(ServiceSetting.Url("SberGigaChatUrl", "https://ngw.devices.sberbank.ru:9443/api/v2/oauth"));
                if (result.IsError)
                    return PSResult.Error(result.ErrorMessage);
                string token = $"{JObject.Parse(result.ToString())["access_token"]}";
                return ClassChatGPT.Chat(ServiceSetting.Url("SberGigaChatUrl", "https://gigachat.devices.sberbank.ru/api/v1/chat/completions"), "Bearer " + token, "GigaChat");
            }
            catch (Exception ex)
            {
                return PSResult.Error(ex);
            }
        }
    }
}
