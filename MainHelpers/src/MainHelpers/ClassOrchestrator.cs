/*
 * Wraps a robot's HTTP calls to the orchestrator server: reading a robot, an asset or all asset
 * groups, creating asset groups and text or login/password assets, updating assets and deleting
 * tasks. Initialize must succeed before any API method does anything; it reads the server address
 * and robot id from the robot settings file, fixes up the URL and builds the Basic authorization
 * header. Each API method then opens its own Rest.HttpRequest with the shared timeout, header and
 * client certificate, and builds its address through _Url. It turns the response body into a
 * PSResult: certain literal bodies or a JSON "error" field become errors, and otherwise the
 * deserialized item is returned. Exceptions and errors pass through Error, which also writes them
 * to the log file when logging is on. The nested item classes are the JSON shapes these responses
 * are read into.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Rest;
using System.Net;
using System.IO;

namespace MainHelpers
{
    /// <summary>
    /// Orchestrator class
    /// </summary>
    public class ClassOrchestrator
    {
        /// <summary>
        /// The task of the job the robot runs (orchestrator's "Task": guid, name and its parameters
        /// as JSON); Initialize reads the parameters (a JSON object; empty or invalid gives none)
        /// into the list the robot's script reads.
        /// </summary>
        [Serializable]
        public class TaskItem
        {
            public string guid = "";
            public string name = "";
            /// <summary>
            /// Raw JSON text of the task's parameters; nothing reads it until Initialize is called.
            /// </summary>
            public string jsonparameters = "";
            /// <summary>
            /// Rebuilt by each Initialize call, so it reflects jsonparameters only as of the last
            /// call.
            /// </summary>
            public List<ParamItem> parameters = new List<ParamItem>();

            public void Initialize()
            {
                // The list is reset first, so calling Initialize twice does not append every
                // parameter a second time.
                parameters = new List<ParamItem>();
                try
                {
                    // Null, empty or whitespace-only JSON leaves the empty list and skips parsing
                    // altogether.
                    if (string.IsNullOrWhiteSpace(jsonparameters))
                        return;
                    // String values are stored unquoted and any other token as compact JSON, so
                    // {"a":"x","b":5,"c":{"d":1}} gives a=x, b=5 and c={"d":1}.
                    foreach (var p in Newtonsoft.Json.Linq.JObject.Parse(jsonparameters).Properties())
                        parameters.Add(new ParamItem { name = p.Name, value = p.Value.Type == Newtonsoft.Json.Linq.JTokenType.String ? p.Value.ToString() : p.Value.ToString(Formatting.None) });
                }
                catch
                {
                    // JObject.Parse throws on malformed text and on JSON that is not an object,
                    // such as [1,2] or "x"; such input ends with no parameters rather than an
                    // exception.
                    parameters = new List<ParamItem>();
                }
            }
        }

        /// <summary>
        /// A single task parameter; value holds either a plain string or compact JSON text, as
        /// built in TaskItem.Initialize.
        /// </summary>
        [Serializable]
        public class ParamItem
        {
            public string name = "";
            public string value = "";
        }


        /// <summary>
        /// Orchestrator Error
        /// </summary>
        [Serializable]
        public  class ErrorItem
        {
            /// <summary>
            /// RawData
            /// </summary>
            public  string RawData;

            /// <summary>
            /// error
            /// </summary>
            [JsonProperty("error")]
            public string error { get; set; } = "";

            /// <summary>
            /// IsError
            /// </summary>
            [JsonIgnore]
            public bool IsError
            {
                get
                {
                    // The update methods deserialize their response into this class only to test
                    // this flag; a body without an "error" field keeps the default "".
                    return error.IsNotEmpty();
                }
            }

            /// <summary>
            /// ToString
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                // The null check covers JSON that sets "error" to null explicitly, which overrides
                // the "" default, so ToString never returns null.
                return error ?? "";
            }

        }

        /// <summary>
        /// Asset Item
        /// </summary>
        [Serializable]
        public class AssetItem
        {
            /// <summary>
            /// RawData
            /// </summary>
            public string RawData;

            /// <summary>
            /// id
            /// </summary>
            [JsonProperty("id")]
            public string id { get; set; } = "";

            /// <summary>
            /// guid
            /// </summary>
            [JsonProperty("guid")]
            public string guid { get; set; } = "";

            /// <summary>
            /// group_id
            /// </summary>
            [JsonProperty("group_id")]
            public string group_id { get; set; } = "";

            /// <summary>
            /// name
            /// </summary>
            [JsonProperty("name")]
            public string name { get; set; } = "";

            /// <summary>
            /// text
            /// </summary>
            [JsonProperty("text")]
            public string text { get; set; } = "";

            /// <summary>
            /// login
            /// </summary>
            [JsonIgnore]
            public string login { get { return text; } }


            /// <summary>
            /// password
            /// </summary>
            [JsonProperty("password")]
            public string password { get; set; } = "";

            /// <summary>
            /// password_expiration
            /// </summary>
            [JsonProperty("password_expiration")]
            public string password_expiration { get; set; } = "";


            /// <summary>
            /// error
            /// </summary>
            [JsonProperty("error")]
            public string error { get; set; } = "";


            /// <summary>
            /// IsError
            /// </summary>
            [JsonIgnore]
            public bool IsError
            {
                get
                {
                    // GetAsset and the create methods check this after deserializing and return
                    // the server's error text as the failure.
                    return error.IsNotEmpty();
                }
            }

            /// <summary>
            /// PasswordExpiration
            /// </summary>
            [JsonIgnore]
            public DateTime PasswordExpiration
            {
                get
                {
                    // password_expiration arrives as text; ToInt64 turns it into a number, so a
                    // missing or unparsable value reaches the converter as 0.
                    return ClassSystem.UnixTimeStampToDateTime(ToInt64(password_expiration));
                }
            }

            /// <summary>
            /// Maps "true" and "false" (in any case) to 1 and 0, parses anything else as a long,
            /// and gives 0 when parsing fails: "True" gives 1, "1700000000" gives 1700000000, and
            /// "" or "abc" give 0.
            /// </summary>
            private long ToInt64(string value)
            {
                if (value.ToLower() == "false")
                    value = "0";

                if (value.ToLower() == "true")
                    value = "1";

                long result = 0;
                if (!long.TryParse(value, out result))
                    return 0;
                return result;
            }


        }

        /// <summary>
        /// AssetGroupItem
        /// </summary>
        [Serializable]
        public class AssetGroupItem
        {

            /// <summary>
            /// id
            /// </summary>
            [JsonProperty("id")]
            public string id { get; set; } = "";

            /// <summary>
            /// guid
            /// </summary>
            [JsonProperty("guid")]
            public string guid { get; set; } = "";

            /// <summary>
            /// name
            /// </summary>
            [JsonProperty("name")]
            public string name { get; set; } = "";

            /// <summary>
            /// description
            /// </summary>
            [JsonProperty("description")]
            public string description { get; set; } = "";

            /// <summary>
            /// created
            /// </summary>
            [JsonProperty("created")]
            public string jsoncreated { get; set; } = "";

            /// <summary>
            /// updated
            /// </summary>
            [JsonProperty("updated")]
            public string jsonupdated { get; set; } = "";

            /// <summary>
            /// is_deleted
            /// </summary>
            [JsonProperty("is_deleted")]
            public string is_deleted { get; set; } = "";

            /// <summary>
            /// account_id
            /// </summary>
            [JsonProperty("account_id")]
            public string account_id { get; set; } = "";

            /// <summary>
            /// object_folder_id
            /// </summary>
            [JsonProperty("object_folder_id")]
            public string object_folder_id { get; set; } = "";

            /// <summary>
            /// error
            /// </summary>
            [JsonProperty("error")]
            public string error { get; set; } = "";


            /// <summary>
            /// IsError
            /// </summary>
            [JsonIgnore]
            public bool IsError
            {
                get
                {
                    // Set when the server answers CreateAssetGroup with an error object instead of
                    // a group.
                    return error.IsNotEmpty();
                }
            }

        }



        /// <summary>
        /// Robot Item
        /// </summary>
        [Serializable]
        public class RobotItem
        {

            /// <summary>
            /// RawData
            /// </summary>
            public string RawData;

            /// <summary>
            /// id
            /// </summary>
            [JsonProperty("id")]
            public string id { get; set; } = "";

            /// <summary>
            /// guid
            /// </summary>
            [JsonProperty("guid")]
            public string guid { get; set; } = "";

            /// <summary>
            /// name
            /// </summary>
            [JsonProperty("name")]
            public string name { get; set; } = "";

            /// <summary>
            /// machine
            /// </summary>
            [JsonProperty("machine")]
            public string machine { get; set; } = "";

            /// <summary>
            /// ip
            /// </summary>
            [JsonProperty("ip")]
            public string ip { get; set; } = "";

            /// <summary>
            /// mac
            /// </summary>
            [JsonProperty("mac")]
            public string mac { get; set; } = "";


            /// <summary>
            /// description
            /// </summary>
            [JsonProperty("description")]
            public string description { get; set; } = "";


            /// <summary>
            /// status
            /// </summary>
            [JsonProperty("status")]
            public int status { get; set; }

            /// <summary>
            /// licenseexpiration
            /// </summary>
            [JsonProperty("licenseexpiration")]
            public string jsonlicenseexpiration { get; set; } = "";

            /// <summary>
            /// licensestring
            /// </summary>
            [JsonProperty("licensestring")]
            public string licensestring { get; set; } = "";

            /// <summary>
            /// createdat
            /// </summary>
            [JsonProperty("createdat")]
            public string jsoncreatedat { get; set; } = "";

            /// <summary>
            /// updatedat
            /// </summary>
            [JsonProperty("updatedat")]
            public string jsonupdatedat { get; set; } = "";

            /// <summary>
            /// lastheartbeatat
            /// </summary>
            [JsonProperty("lastheartbeatat")]
            public string jsonlastheartbeatat { get; set; } = "";

            /// <summary>
            /// error
            /// </summary>
            [JsonProperty("error")]
            public string error { get; set; } = "";

            /// <summary>
            /// IsError
            /// </summary>
            [JsonIgnore]
            public bool IsError
            {
                get
                {
                    // GetRobot returns the server's error text when this is set.
                    return error.IsNotEmpty();
                }
            }

            /// <summary>
            /// Initialize
            /// </summary>
            public void Initialize()
            {
            }

            /// <summary>
            /// ToString
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                // Builds guid : name : description : status, so a robot "g1" named "R1" with
                // description "d" and status 0 gives "g1 : R1 : d : 0".
                string text = "";

                text += $"{guid} : {name} : {description} : {status}";

                return text;
            }

        }


        #region Props

        /// <summary>
        /// IsOldVersionParameters
        /// </summary>
        public static bool IsOldVersionParameters = true;


        /// <summary>
        /// AuthorizationBasic
        /// </summary>
        private string AuthorizationBasic = "";

        /// <summary>
        /// Becomes true only at the very end of a successful Initialize, and is never reset
        /// afterwards; every API method refuses to run while it is false.
        /// </summary>
        private bool IsInitialized = false;
        /// <summary>
        /// Null until LoadSetting finds it. After Initialize it has no trailing slash and always
        /// starts with "http", which _Url relies on.
        /// </summary>
        private string OrkestrServer = null;
        /// <summary>
        /// The decoded robot id from the settings file; Initialize copies it into RobotGuid and
        /// builds the Basic authorization value from it.
        /// </summary>
        private string OrkestrRobotId = null;

        /// <summary>
        /// Stays null unless Initialize runs under either Paths flag, so WriteLog does nothing by
        /// default. It is also passed to every response's ToString.
        /// </summary>
        private string FileLog = null;

        /// <summary>
        /// OrchestratorVStatic
        /// </summary>
        public static int OrchestratorVStatic = 0;

        /// <summary>
        /// OrchestratorV
        /// </summary>
        public int OrchestratorV
        {
            // Backed by a static field, so every instance reads and writes one shared value.
            get { return OrchestratorVStatic; }
            // Setting it on any instance changes it for all instances.
            set { OrchestratorVStatic = value; }
        }

        /// <summary>
        /// RobotGuid
        /// </summary>
        public string RobotGuid = "";

        /// <summary>
        /// JobGuid
        /// </summary>
        public string JobGuid = "";

        /// <summary>
        /// Timeout
        /// </summary>
        public int Timeout = 120;

        #endregion

        #region Initialize
        /// <summary>
        /// Initialize
        /// </summary>
        public PSResult Initialize()
        {
            // Once initialized, the settings file is not read again; a changed file needs a new
            // instance to take effect.
            if (IsInitialized == true)
                return PSResult.Success();

            // LoadSetting swallows its own errors, so a missing or unreadable file only shows up
            // in the check below.
            var settingFile = MainHelpers.Paths.FileRobotSetting;
            LoadSetting(settingFile);


            if (MainHelpers.Paths.IsLorrotixTest || MainHelpers.Paths.IsLorrotix)
            {
                // Logging turns on only here, so anything that happens before this line, including
                // LoadSetting, is never logged.
                FileLog = System.IO.Path.Combine(MainHelpers.Paths.PathLog, "Orchestrator.log");
            }
            // The robot id is written as *** (or as nothing when it is empty), so the log never
            // holds its real value.
            WriteLog($"OrkestrServer: {OrkestrServer}; OrkestrRobotId: {(string.IsNullOrEmpty(OrkestrRobotId) ? "" : "***")}; Timeout: {Timeout}; OrchestratorV: {OrchestratorV}; JobGuid: {JobGuid}");

            // This returns before IsInitialized is set, so the next Initialize call reads the
            // settings file again instead of keeping the failure.
            if (string.IsNullOrEmpty(OrkestrServer) || string.IsNullOrEmpty(OrkestrRobotId))
            {
                return Error("OrkestrServer, OrkestrRobotId parameters are not set");
            }

            RobotGuid = OrkestrRobotId;

            OrkestrServer = OrkestrServer.TrimEnd('/');

            if (OrkestrServer.StartsWith("http") == false)
                OrkestrServer = OrkestrServer.Insert(0, "https://");


            // The credential is the base64 of the robot id alone, with no user:password pair, for
            // example "Basic " followed by the base64 of the id.
            AuthorizationBasic = "Basic " + ClassSystem.ToBase64(OrkestrRobotId);

            IsInitialized = true;

            return PSResult.Success();
        }



        /// <summary>
        /// Reads the robot settings ini file as UTF-8 and base64-decodes the Main section's
        /// OrkestrServer and OrkestrRobotId keys into the fields.
        /// </summary>
        private void LoadSetting(string fileSetting)
        {
            // Any failure (no file, no Main section, bad base64) is ignored and leaves the fields
            // as they were. If the second key fails, only OrkestrServer is set, and Initialize
            // then rejects the missing robot id.
            try
            {
                var data = new IniParser.FileIniDataParser().ReadFileAsBytes(fileSetting, Encoding.UTF8);

                OrkestrServer = ClassSystem.FromBase64(data["Main"]["OrkestrServer"]);
                OrkestrRobotId = ClassSystem.FromBase64(data["Main"]["OrkestrRobotId"]);

            }
            catch
            {

            }

        }
        #endregion


        /// <summary>
        /// Every API failure goes through here, so this is the single place where errors are
        /// logged.
        /// </summary>
        private PSResult Error(string v)
        {
            // A message containing "404 - Not Found" is replaced with a fixed text, and it returns
            // before WriteLog, so such failures never reach the log.
            if (v.Contains("404 - Not Found"))
            {
                return PSResult.Error(@"This functionality is not available in the current version of the orchestrator.");
            }

            WriteLog(v);
            return PSResult.Error(v);
        }



        /// <summary>
        /// WriteLog
        /// </summary>
        /// <param name="text"></param>
        public void WriteLog(string text)
        {
            // This is a no-op unless Initialize turned logging on.
            if (FileLog == null)
                return;

            try
            {

                // Each line is prefixed with local time, and any I/O exception (locked file,
                // missing folder) is swallowed so that logging can never make an API call fail.
                File.AppendAllText(FileLog, $"{DateTime.Now}: {text}{Environment.NewLine}", Encoding.UTF8);
            }
            catch
            {

            }

        }


        private string _Url(string v)
        {
            v = v.TrimStart('/');
            var r = this.OrkestrServer + "/" + v;
            // Every request address is logged before it is used, when logging is on.
            WriteLog(r);
            return r;
        }


        /// <summary>
        /// RemoveTask
        /// </summary>
        /// <param name="task_guid"></param>
        /// <returns></returns>
        public PSResult RemoveTask(string task_guid)
        {
            // Every API method starts with this guard, so calling one before a successful
            // Initialize yields an error result and sends nothing.
            if (IsInitialized == false)
                return Error("Orchestrator is not initialized!");

            var text = "";
            try
            {
                // Each call builds, configures and disposes its own request object; nothing
                // HTTP-related is shared between calls except the fields copied into it.
                using (var http = new Rest.HttpRequest())
                {
                    // Timeout is multiplied by 1000 for both the connect and read/write limits, so
                    // the default of 120 gives 120000 for each.
                    http.ConnectTimeout = Timeout * 1000;
                    http.ReadWriteTimeout = Timeout * 1000;
                    http.Authorization = this.AuthorizationBasic;

                    // The client certificate is looked up anew on every request.
                    http.ClientCertificate = ClassSystem.FindCertificate();


                    // task_guid goes into the path as given, without the URL encoding that
                    // GetRobot and GetAsset apply.
                    text = http.Delete(_Url("api/task/delete/" + task_guid))
                          .ToString(FileLog);



                    // Any body counts as success here; text is kept only so the test-mode error
                    // below can show it.
                    return PSResult.Success();

                }
            }
            catch (Exception e)
            {
                // In Paths.IsLorrotixTest mode the error also carries the body received so far,
                // which is "" when the exception came before any response.
                if (MainHelpers.Paths.IsLorrotixTest)
                    return Error(e.Message + " : " + text);

                return Error(e.Message ?? "");

            }

        }



        /// <summary>
        /// GetRobot
        /// </summary>
        /// <param name="robot_guid"></param>
        /// <returns></returns>
        public PSResult GetRobot(string robot_guid)
        {
            if (IsInitialized == false)
                return Error("Orchestrator is not initialized!");

            var text = "";
            try
            {
                // Encoding keeps the id a single path segment: a space becomes "+" and "/" becomes
                // "%2f".
                robot_guid = HttpUtility.UrlEncode(robot_guid);


                using (var http = new Rest.HttpRequest())
                {
                    http.ConnectTimeout = Timeout * 1000;
                    http.ReadWriteTimeout = Timeout * 1000;
                    http.Authorization = this.AuthorizationBasic;

                    http.ClientCertificate = ClassSystem.FindCertificate();


                    text = http.Get(_Url("/api/robot/read/" + robot_guid))
                          .ToString(FileLog);


                    // The server's "not found" bodies are checked before deserializing: "false"
                    // and "[]" would throw as a RobotItem, and "null" would give null.
                    if (text == "false")
                        return Error("Robot not found");

                    if (text == "null")
                        return Error("Robot not found");

                    if (text == "[]")
                        return Error("Robot not found");

                    var _robot = JsonConvert.DeserializeObject<RobotItem>(text);

                    if (_robot == null)
                        return Error("Task not found");

                    // A JSON object with a non-empty "error" field becomes an error result
                    // carrying that text.
                    if (_robot.IsError == true)
                        return Error(_robot.error);

                    // RawData keeps the full response body, including fields that RobotItem does
                    // not map.
                    _robot.RawData = text;
                    _robot.Initialize();


                    return PSResult.SuccessRaw(_robot);

                }
            }
            catch (Exception e)
            {
                if (MainHelpers.Paths.IsLorrotixTest)
                    return Error(e.Message + " : " + text);

                return Error(e.Message ?? "");
            }

        }



        /// <summary>
        /// GetAllAssetGroup
        /// </summary>
        /// <returns></returns>
        public PSResult GetAllAssetGroup()
        {
            if (IsInitialized == false)
                return Error("Orchestrator is not initialized!");

            var text = "";
            try
            {

                using (var http = new Rest.HttpRequest())
                {
                    http.ConnectTimeout = Timeout * 1000;
                    http.ReadWriteTimeout = Timeout * 1000;
                    http.Authorization = this.AuthorizationBasic;

                    http.ClientCertificate = ClassSystem.FindCertificate();

                    text = http.Get(_Url("/api/assetGroup/read"))
                          .ToString(FileLog);

                    // The whole list body is logged, in addition to the URL logged by _Url.
                    WriteLog(text);

                    // Unlike the single-item reads, "[]" is not rejected here: it deserializes to
                    // an empty array and returns success with no groups.
                    if (text == "false")
                        return Error("assetGroup not found");

                    if (text == "null")
                        return Error("assetGroup not found");


                    // The body must be a JSON array; an {"error":...} object makes deserialization
                    // throw, and the catch below handles it.
                    var _assetGroups = JsonConvert.DeserializeObject<AssetGroupItem[]>(text);

                    if (_assetGroups == null)
                        return Error("Not found");

                    var r = PSResult.Success();
                    // The array is stored as RawResult directly on a plain success result.
                    r.RawResult = _assetGroups;

                    return r;

                }
            }
            catch (Exception e)
            {
                if (MainHelpers.Paths.IsLorrotixTest)
                    return Error(e.Message + " : " + text);

                return Error(e.Message ?? "");
            }

        }

        public PSResult CreateAssetGroup(string name, string description)
        {
            if (IsInitialized == false)
                return Error("Orchestrator is not initialized!");

            var text = "";
            try
            {

                using (var http = new Rest.HttpRequest())
                {
                    http.ConnectTimeout = Timeout * 1000;
                    http.ReadWriteTimeout = Timeout * 1000;
                    http.Authorization = this.AuthorizationBasic;

                    http.ClientCertificate = ClassSystem.FindCertificate();

                    // Name and description are sent as request parameters whether or not they are
                    // empty.
                    http.AddParam("name", name);
                    http.AddParam("description", description);


                    text = http.Post(_Url("/api/assetGroup/create"))
                          .ToString(FileLog);

                    // The response body is logged with a "request =>" prefix.
                    WriteLog("request => " + text);

                    if (text == "false")
                        return Error("assetGroup not created");

                    if (text == "[]")
                        return Error("assetGroup not created");


                    // A successful reply is expected to be the created group as a JSON object; an
                    // error object instead sets IsError.
                    var _assetGroups = JsonConvert.DeserializeObject<AssetGroupItem>(text);

                    if (_assetGroups == null)
                        return Error("assetGroup not created");

                    if(_assetGroups.IsError == true)
                        return Error(_assetGroups.error);

                    var r = PSResult.Success();
                    r.RawResult = _assetGroups;

                    return r;

                }
            }
            catch (Exception e)
            {
                if (MainHelpers.Paths.IsLorrotixTest)
                    return Error(e.Message + " : " + text);

                return Error(e.Message ?? "");
            }

        }

        /// <summary>
        /// GetAsset
        /// </summary>
        /// <param name="asset_guid"></param>
        /// <returns></returns>
        public PSResult GetAsset(string asset_guid)
        {
            // A null group means no group_id filter is added to the query.
            return GetAsset(asset_guid, null);
        }


        /// <summary>
        /// GetAsset
        /// </summary>
        /// <param name="asset_guid"></param>
        /// <param name="assetGroupId">в какой группе искать ассет</param>
        /// <returns></returns>
        public PSResult GetAsset(string asset_guid, string assetGroupId)
        {
            if (IsInitialized == false)
                return Error("Orchestrator is not initialized!");

            var text = "";
            try
            {
                asset_guid = HttpUtility.UrlEncode(asset_guid);


                using (var http = new Rest.HttpRequest())
                {
                    http.ConnectTimeout = Timeout * 1000;
                    http.ReadWriteTimeout = Timeout * 1000;
                    http.Authorization = this.AuthorizationBasic;

                    http.ClientCertificate = ClassSystem.FindCertificate();

                    string group = "";
                    // The filter is appended only when a group is given, and the group id itself
                    // is not URL-encoded; asset "a b" in group "5" is requested as
                    // "/api/asset/read/a+b?group_id=5".
                    if (assetGroupId.IsNotEmpty())
                        group = $"?group_id={assetGroupId}";

                    text = http.Get(_Url("/api/asset/read/" + asset_guid + group))
                          .ToString(FileLog);


                    // As in GetRobot, "false", "null" and "[]" are treated as "not found" before
                    // deserializing.
                    if (text == "false")
                        return Error("Asset not found");

                    if (text == "null")
                        return Error("Asset not found");

                    if (text == "[]")
                        return Error("Asset not found");


                    var _asset = JsonConvert.DeserializeObject<AssetItem>(text);

                    if (_asset == null)
                        return Error("Asset not found");

                    if (_asset.IsError == true)
                        return Error(_asset.error);

                    // RawData keeps the full body of the reply.
                    _asset.RawData = text;

                    return PSResult.Success(_asset);

                }
            }
            catch (Exception e)
            {
                if (MainHelpers.Paths.IsLorrotixTest)
                    return Error(e.Message + " : " + text);

                return Error(e.Message ?? "");
            }

        }


        /// <summary>
        /// CreateAssetText
        /// </summary>
        /// <param name="name"></param>
        /// <param name="text"></param>
        /// <param name="description"></param>
        /// <param name="group_id"></param>
        /// <param name="robotid"></param>
        /// <returns></returns>
        public PSResult CreateAssetText(string name, string text, string description, string group_id, string robotid)
        {
            if (IsInitialized == false)
                return Error("Orchestrator is not initialized!");

            var t = "";
            try
            {

                using (var http = new Rest.HttpRequest())
                {
                    http.ConnectTimeout = Timeout * 1000;
                    http.ReadWriteTimeout = Timeout * 1000;
                    http.Authorization = this.AuthorizationBasic;

                    http.ClientCertificate = ClassSystem.FindCertificate();


                    // Type 2 is sent for text assets; CreateAssetAuth sends 1 for login/password
                    // assets.
                    http.AddParam("name", name);
                    http.AddParam("type", 2);
                    http.AddParam("text", text);
                    // Description and group are sent only when not empty, so the server applies
                    // its own defaults otherwise.
                    if (description.IsNotEmpty())
                        http.AddParam("description", description);

                    if (group_id.IsNotEmpty())
                        http.AddParam("group_id", group_id);

                    // Binding the asset to a robot sends two parameters together, RobotType 1 and
                    // the given RobotId.
                    if (robotid.IsNotEmpty())
                    {
                        http.AddParam("RobotType", 1);
                        http.AddParam("RobotId", robotid);
                    }


                    t = http.Post(_Url("/api/asset/create"))
                          .ToString(FileLog);

                    // An empty-array reply counts as success, but the result then carries no
                    // asset.
                    if (t == "[]") // 'value' is [], 
                        return PSResult.Success();

                    // Any other reply is read as the created asset, or as an object with an
                    // "error" field.
                    var asset = JsonConvert.DeserializeObject<AssetItem>(t);
                    if (asset == null)
                        return Error("Error update asset");

                    if (asset.IsError == true)
                        return Error(asset.error);

                    return PSResult.Success(asset);

                }
            }
            catch (Exception e)
            {
                if (MainHelpers.Paths.IsLorrotixTest)
                    return Error(e.Message + " : " + t);

                return Error(e.Message ?? "");
            }

        }

        /// <summary>
        /// UpdateAssetText
        /// </summary>
        /// <param name="asset_guid"></param>
        /// <param name="text"></param>
        /// <returns></returns>
        public PSResult UpdateAssetText(string asset_guid, string text)
        {
            if (IsInitialized == false)
                return Error("Orchestrator is not initialized!");

            var t = "";
            try
            {

                using (var http = new Rest.HttpRequest())
                {
                    http.ConnectTimeout = Timeout * 1000;
                    http.ReadWriteTimeout = Timeout * 1000;
                    http.Authorization = this.AuthorizationBasic;

                    http.ClientCertificate = ClassSystem.FindCertificate();


                    // The asset is identified by the guid form parameter; only its text is sent
                    // for change.
                    http.AddParam("guid", asset_guid);
                    http.AddParam("text", text);


                    t = http.Put(_Url("/api/asset/update"))
                          .ToString(FileLog);

                    if (t == "[]") // 'value' is [], 
                        return PSResult.Success();

                    // Only the error field of the reply matters here; a success result carries no
                    // data.
                    var asset = JsonConvert.DeserializeObject<ErrorItem>(t);
                    if (asset == null)
                        return Error("Error update asset");

                    if (asset.IsError == true)
                        return Error(asset.error);

                    return PSResult.Success();

                }
            }
            catch (Exception e)
            {
                if (MainHelpers.Paths.IsLorrotixTest)
                    return Error(e.Message + " : " + t);

                return Error(e.Message ?? "");
            }

        }


        /// <summary>
        /// CreateAssetAuth
        /// </summary>
        /// <param name="name"></param>
        /// <param name="login"></param>
        /// <param name="password"></param>
        /// <param name="description"></param>
        /// <param name="group_id"></param>
        /// <param name="robotid"></param>
        /// <returns></returns>
        public PSResult CreateAssetAuth(string name, string login, string password, string description, string group_id, string robotid)
        {
            if (IsInitialized == false)
                return Error("Orchestrator is not initialized!");

            var t = "";
            try
            {

                using (var http = new Rest.HttpRequest())
                {
                    http.ConnectTimeout = Timeout * 1000;
                    http.ReadWriteTimeout = Timeout * 1000;
                    http.Authorization = this.AuthorizationBasic;

                    http.ClientCertificate = ClassSystem.FindCertificate();


                    http.AddParam("name", name);
                    http.AddParam("type", 1);
                    // The login travels in the "text" field, the same field that AssetItem.login
                    // reads back.
                    http.AddParam("text", login);
                    http.AddParam("password", password);
                    // Expiration is set to the current local time plus one year and three hours,
                    // converted by ClassSystem.ToUnixTime.
                    http.AddParam("password_expiration", ClassSystem.ToUnixTime(DateTime.Now.AddYears(1).AddHours(3)) );


                    if (description.IsNotEmpty())
                        http.AddParam("description", description);

                    if (group_id.IsNotEmpty())
                        http.AddParam("group_id", group_id);

                    if (robotid.IsNotEmpty())
                    {
                        http.AddParam("RobotType", 1);
                        http.AddParam("RobotId", robotid);
                    }


                    t = http.Post(_Url("/api/asset/create"))
                          .ToString(FileLog);

                    // As in CreateAssetText, an empty-array reply is success without an asset.
                    if (t == "[]") // 'value' is [], 
                        return PSResult.Success();

                    var asset = JsonConvert.DeserializeObject<AssetItem>(t);
                    if (asset == null)
                        return Error("FError update asset auth");

                    if (asset.IsError == true)
                        return Error(asset.error);

                    return PSResult.Success(asset);

                }
            }
            catch (Exception e)
            {
                if (MainHelpers.Paths.IsLorrotixTest)
                    return Error(e.Message + " : " + t);

                return Error(e.Message ?? "");
            }

        }


        /// <summary>
        /// UpdateAssetAuth
        /// </summary>
        /// <param name="asset_guid"></param>
        /// <param name="login"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public PSResult UpdateAssetAuth(string asset_guid, string login, string password)
        {
            // Passing null makes the overload below apply its default expiration.
            return UpdateAssetAuth(asset_guid, login, password, null);
        }

        /// <summary>
        /// UpdateAssetAuth
        /// </summary>
        /// <param name="asset_guid"></param>
        /// <param name="login"></param>
        /// <param name="password"></param>
        /// <param name="passwordExpiration"></param>
        /// <returns></returns>
        public PSResult UpdateAssetAuth(string asset_guid, string login, string password, DateTime? passwordExpiration)
        {
            if (IsInitialized == false)
                return Error("Orchestrator is not initialized!");

            var t = "";
            try
            {

                using (var http = new Rest.HttpRequest())
                {
                    http.ConnectTimeout = Timeout * 1000;
                    http.ReadWriteTimeout = Timeout * 1000;
                    http.Authorization = this.AuthorizationBasic;

                    http.ClientCertificate = ClassSystem.FindCertificate();


                    http.AddParam("guid", asset_guid);
                    http.AddParam("text", login);
                    http.AddParam("password", password);

                    // Both branches add three hours, and the default is one year from now, so
                    // every update without a date also moves the expiration forward.
                    if (passwordExpiration.HasValue)
                        http.AddParam("password_expiration", ClassSystem.ToUnixTime(passwordExpiration.Value.AddHours(3)));
                    else
                        http.AddParam("password_expiration", ClassSystem.ToUnixTime(DateTime.Now.AddYears(1).AddHours(3)));


                    t = http.Put(_Url("/api/asset/update"))
                          .ToString(FileLog);

                    if (t == "[]") // 'value' is [], 
                        return PSResult.Success();

                    // As in UpdateAssetText, the reply is only checked for an "error" field.
                    var assetError = JsonConvert.DeserializeObject<ErrorItem>(t);
                    if (assetError == null)
                        return Error("FError update asset auth");

                    if (assetError.IsError == true)
                        return Error(assetError.error);

                    return PSResult.Success();

                }
            }
            catch (Exception e)
            {
                if (MainHelpers.Paths.IsLorrotixTest)
                    return Error(e.Message + " : " + t);

                return Error(e.Message ?? "");

            }

        }



    }
}
