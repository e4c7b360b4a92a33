using Helpers;

namespace BusinessMethods
{
    /// <summary>
    /// Credentials and usage count of the Yandex Cloud OCR services, from the robot's settings
    /// (YandexFolderId, YandexApiKey as the launcher saves them; YandexJwt for a service account).
    /// The count is kept per model in the settings; it is this machine's record, not a quota.
    /// </summary>
    public class ClassYandexToken
    {
        public string CurrentModel { get; private set; }
        public string folderId { get; private set; } = "";
        public string apikey { get; private set; } = "";
        public string jwt { get; private set; } = "";
        public string LastError { get; private set; } = "";
        public int Sum { get; private set; }

        public ClassYandexToken(string model)
        {
            CurrentModel = model;
            LoadData();
        }

        public bool IsApiKey => apikey.Length > 0;
        public bool IsJwt => !IsApiKey && jwt.Length > 0;
        public bool IsAvailable => (IsApiKey || IsJwt) && folderId.Length > 0;

        /// <summary>
        /// Reads the credentials and the count again; LastError says what is missing.
        /// </summary>
        public void LoadData()
        {
            var setting = new ClassSetting();
            setting.LoadRobotSetting();
            folderId = setting.GetString64("YandexFolderId").Trim();
            apikey = setting.GetString64("YandexApiKey").Trim();
            jwt = setting.GetString64("YandexJwt").Trim();
            Sum = setting.GetInt32("Usage", CurrentModel, 0);
            LastError = folderId.Length == 0 ? "The Yandex folder ID is not set"
                : !IsApiKey && !IsJwt ? "The Yandex API key is not set" : "";
        }

        /// <summary>
        /// Counts one request of this model.
        /// </summary>
        public void SaveToWebOne()
        {
            Sum = ServiceSetting.AddUsage(CurrentModel);
        }

        /// <summary>
        /// The service address with the host the YandexUrl setting gives, if any.
        /// </summary>
        public string Url(string url)
        {
            return ServiceSetting.Url("YandexUrl", url);
        }
    }

    /// <summary>
    /// The OCR.space key from the robot's settings (OCRSpaceKey) and its usage count. A free key
    /// (the setting OCRSpacePro not set) takes files up to 1 MB.
    /// </summary>
    public class ClassOCRSpaceKey
    {
        private const string Model = "OCR.space";

        public string key { get; private set; } = "";
        public bool IsLimited { get; private set; } = true;
        public string LastError { get; private set; } = "";
        public int Sum { get; private set; }

        public ClassOCRSpaceKey()
        {
            var setting = new ClassSetting();
            setting.LoadRobotSetting();
            key = setting.GetString64("OCRSpaceKey").Trim();
            IsLimited = !setting.GetBoolean("OCRSpacePro", false);
            Sum = setting.GetInt32("Usage", Model, 0);
            LastError = key.Length == 0 ? "The OCR.space key is not set" : "";
        }

        public bool IsAvailable => key.Length > 0;

        /// <summary>
        /// Counts one request.
        /// </summary>
        public void SaveToWeb()
        {
            Sum = ServiceSetting.AddUsage(Model);
        }

        /// <summary>
        /// The service address with the host the OCRSpaceUrl setting gives, if any.
        /// </summary>
        public string Url(string url)
        {
            return ServiceSetting.Url("OCRSpaceUrl", url);
        }
    }

    internal static class ServiceSetting
    {
        private static readonly object Lock = new object();

        internal static int AddUsage(string model)
        {
            lock (Lock)
            {
                var setting = new ClassSetting();
                setting.LoadRobotSetting();
                int sum = setting.GetInt32("Usage", model, 0) + 1;
                setting.SetInt32("Usage", model, sum);
                setting.SaveRobotSetting();
                return sum;
            }
        }

        /// <summary>
        /// Replaces the scheme, host and port of url by the setting's address (e.g.
        /// http://127.0.0.1:5000), keeping the path; without the setting url stays.
        /// </summary>
        internal static string Url(string settingKey, string url)
        {
            var setting = new ClassSetting();
            setting.LoadRobotSetting();
            string address = setting.GetString(settingKey).Trim();
            if (address.Length == 0)
                return url;
            return address.TrimEnd('/') + new Uri(url).PathAndQuery;
        }
    }
}
