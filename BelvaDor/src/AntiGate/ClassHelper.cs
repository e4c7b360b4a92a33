using System;
using System.Globalization;
using BelvaDor;
using MainHelpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AntiGate
{
    /// <summary>
    /// The captcha service of the settings ("AntiCaptchaKey"): api.anti-captcha.com unless the
    /// robot setting "AntiCaptchaUrl" gives another address.
    /// </summary>
    public static class ClassHelper
    {
        /// <summary>The balance of the account the key belongs to, or the service's error.</summary>
        public static PSResult GetBallance()
        {
            try
            {
                string key = Program.cSetting.GetString64("AntiCaptchaKey").Trim();
                using var request = new Rest.HttpRequest { Timeout = 30000 };
                var result = request.Post(ServiceSetting.Url("AntiCaptchaUrl", "https://api.anti-captcha.com/getBalance"), JsonConvert.SerializeObject(new { clientKey = key }), "application/json");
                if (result.IsError)
                    return PSResult.Error(result.ErrorMessage);
                var answer = JObject.Parse(result.ToString());
                if (answer.Value<int>("errorId") != 0)
                    return PSResult.Error($"{answer["errorCode"]}: {answer["errorDescription"]}");
                return PSResult.Success(answer.Value<double>("balance").ToString(CultureInfo.InvariantCulture));
            }
            catch (Exception ex)
            {
                return PSResult.Error(ex);
            }
        }
    }
}
