/*
 * Loads and saves a project's named settings, each either a text value or a login and password
 * pair. Values are kept in a local JSON file and, unless a call asks for local only, as assets
 * reached through the orchestrator client. Load and Save first build the Settings list from the
 * settings keys. For remote work they also set up the orchestrator, resolve the robot id and a
 * per-user asset group, and give every item its asset name and group id. On load, local values are
 * read first and remote values then overwrite them; on save, the local file is written before the
 * remote assets. Settings and Orchestrator are built once and reused, so LoadSetting and
 * SaveSetting clear both to force a rebuild for one item.
 */
using DiagramDesigner.ViewModels;
using DiagramDesigner.Views;
using Helpers;
using MainHelpers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

#nullable disable

namespace DiagramDesigner
{
    //This class is for working with project settings

    public class ClassSettingsProject
    {

        #region props
        /// <summary>
        /// Shared state filled by the two initializers: Orchestrator and Settings are only built
        /// while null, RobotId is the id of the current robot, and UserName is the OS user name,
        /// used both as the asset group name and as an asset name prefix.
        /// </summary>
        private ClassOrchestrator Orchestrator;
        private List<SettingItem> Settings;
        private string RobotId;
        private string UserName;
        #endregion

        #region private methods

        // Initialize Settings
        private void InitializeSettings(string SettingsKeys)
        {
            // Settings already built means later calls keep the first list even if they pass
            // different keys; only clearing Settings to null, as LoadSetting and SaveSetting do,
            // makes new keys take effect.
            if (Settings != null)
            {
                return;
            }

            UserName = Environment.UserName;

            Settings = [];

            // Each SettingObject yields an item with only Name and Type set; values stay at their
            // empty defaults until a load fills them.
            foreach (SettingObject so in PropertiesObject.GetSettings(SettingsKeys))
            {
                Settings.Add(new SettingItem
                {
                    Name = so.Name,
                    Type = so.Type
                });
            }
        }
        
        // Initialize Orchestrator
        private void InitializeOrchestrator(int Timeout)
        {
            try
            {

                // A live Orchestrator is reused as is, so the Timeout of later calls is ignored
                // unless the field is first reset to null.
                if (Orchestrator != null)
                {
                    return;
                }

                Orchestrator = new ClassOrchestrator();
                Orchestrator.Timeout = Timeout;

                PSResult rez = Orchestrator.Initialize();

                if (rez.IsError)
                {
                    // Every early return before the asset-name loop leaves each AssetName empty,
                    // so LoadRemoteSettings and SaveRemoteSettings skip every item and the remote
                    // side is silently left untouched.
                    return; //if there are errors, then it means that the Orchestrator settings were not made or set
                }

                // A failed removal of the task with this fixed id also aborts setup before any
                // asset names are assigned.
                rez = Orchestrator.RemoveTask("00000000-0000-0000-0000-000000000000");
                if (rez.IsError)
                {
                    Orchestrator.WriteLog("SettingsProject. Error remove task 00000000-0000-0000-0000-000000000000 => " + rez.ErrorMessage);
                    return;
                }

                //in case the robot is not bound to the computer, we will get the current robot
                rez = Orchestrator.GetRobot(Orchestrator.RobotGuid);
                if (rez.IsError)
                {
                    Orchestrator.WriteLog("SettingsProject. Error get robot " + Orchestrator.RobotGuid + " => " + rez.ErrorMessage);
                    return;
                }

                // RawResult is cast straight to RobotItem; a null robot or a null id becomes an
                // empty RobotId and ends setup.
                ClassOrchestrator.RobotItem Robot = (ClassOrchestrator.RobotItem)rez.RawResult;
                RobotId = Robot?.id ?? "";
                if (RobotId.IsEmpty())
                {
                    Orchestrator.WriteLog("SettingsProject. Error RobotId is null");
                    return;
                }

                //create or get AssetGroup of the asset folder for parameters for the current user
                foreach (SettingItem item in Settings)
                {
                    // Provisional names with the user prefix and no group. If group lookup or
                    // creation fails below, these stay in place and remote calls use the ungrouped
                    // lookup; for user "User1" and setting "Token", the asset is "User1_Token".
                    item.AssetName = UserName + "_" + item.Name;
                    item.AssetGroupId = "";
                }

                rez = Orchestrator.GetAllAssetGroup();
                if (rez.IsError)
                {
                    Orchestrator.WriteLog("SettingsProject. Error get all asset group => " + rez.ErrorMessage);
                    return;
                }

                ClassOrchestrator.AssetGroupItem UserAssetGroup = null;

                ClassOrchestrator.AssetGroupItem[] AssetGroupItems = (ClassOrchestrator.AssetGroupItem[])rez.RawResult;

                if (AssetGroupItems != null)
                {
                    foreach (ClassOrchestrator.AssetGroupItem agi in AssetGroupItems)
                    {
                        // The first group whose name equals the user name exactly is taken; a user
                        // has at most one group chosen even if several match.
                        if (agi.name == UserName)
                        {
                            UserAssetGroup = agi;
                            break;
                        }
                    }
                }

                if (UserAssetGroup == null)
                {
                    // No matching group means one is created for this user; the created group from
                    // RawResult becomes the user group only if it is not null.
                    rez = Orchestrator.CreateAssetGroup(UserName, "A group for storing Assets with project settings for this user");
                    if (rez.IsError)
                    {
                        Orchestrator.WriteLog("SettingsProject. Error create asset group " + UserName + " => " + rez.ErrorMessage);
                        return;
                    }

                    ClassOrchestrator.AssetGroupItem ag = (ClassOrchestrator.AssetGroupItem)rez.RawResult;
                    if (ag != null)
                    {
                        UserAssetGroup = ag;
                    }
                }

                if (UserAssetGroup == null)
                {
                    Orchestrator.WriteLog("SettingsProject. Error UserAssetGroup is null");
                    return;
                }

                //set AssetName and GroupId for all settings
                foreach (SettingItem item in Settings)
                {
                    // Once a user group exists, the prefix is dropped: assets are named by the
                    // setting name alone and told apart by the group id, so "Token" in group G
                    // replaces the provisional "User1_Token".
                    item.AssetName = item.Name ?? "";
                    item.AssetGroupId = UserAssetGroup.id;
                }
            }
            catch { }
        }

        #endregion


        #region Load
        // Loading the settings
        public PSResult Load(string SettingsKeys, bool OnlyLocal, int Timeout)
        {
            try
            {
                // Without keys nothing can be built, so the call fails before touching Settings or
                // the orchestrator.
                if (SettingsKeys.IsEmpty())
                {
                    return PSResult.Error("The settings constants in the project properties are not set.");
                }

                InitializeSettings(SettingsKeys);

                if (!OnlyLocal)
                {
                    // Orchestrator setup never throws out of InitializeOrchestrator; on any
                    // failure the items simply have no asset names and the remote step does
                    // nothing.
                    InitializeOrchestrator(Timeout);
                }

                // Local values come first so that any asset found remotely overwrites them; an
                // item missing remotely keeps its local value.
                LoadLocalSettings();

                if (!OnlyLocal)
                {
                    LoadRemoteSettings();
                }

                // The result maps each setting name to a string, or to a CredentialsItem for
                // credential settings; if two items share a name, the later one wins.
                Dictionary<string, object> rez = [];
                foreach (ClassSettingsProject.SettingItem sett in Settings)
                {
                    rez[sett.Name] = sett.GetValue();
                }

                PSResult res = PSResult.Success();
                res.RawResult = rez;
                return res;
            }
            catch (Exception ex)
            {
                return PSResult.Error(ex);
            }
        }

        // Load the remote settings
        private void LoadRemoteSettings()
        {
            try
            {

                foreach (SettingItem item in Settings)
                {

                    try
                    {
                        // AssetName and AssetGroupId were set by InitializeOrchestrator; an empty
                        // name means that setup did not reach the naming step.
                        string AssetName = item.AssetName;
                        string AssetGroupId = item.AssetGroupId;

                        if (AssetName.IsEmpty())
                        {
                            continue;
                        }

                        ClassOrchestrator.AssetItem ast = null;

                        if (AssetGroupId.IsEmpty())
                        {
                            // An empty group id means group resolution failed, so the provisional
                            // prefixed name is looked up without a group.
                            PSResult rez = Orchestrator.GetAsset(AssetName);
                            if (!rez.IsError)
                            {
                                // The asset arrives in rez.Result as a binary-serialized
                                // AssetItem; a failed call leaves ast null.
                                ast = (ClassOrchestrator.AssetItem)Serializer.Binary.Deserialize(rez.Result);
                            }
                        }
                        else
                        {
                            PSResult rez = Orchestrator.GetAsset(AssetName, AssetGroupId);
                            if (!rez.IsError)
                            {
                                ast = (ClassOrchestrator.AssetItem)Serializer.Binary.Deserialize(rez.Result);
                            }

                            //it is possible that parameters were created for all users and the Asset name was without a user prefix
                            //in this case, we will receive them and copy them in case they need to be updated for a specific user
                            if (ast == null)
                            {
                                // If the asset is not in the user's group, a second lookup tries
                                // the user-prefixed name without a group, the same name used
                                // before group resolution.
                                rez = Orchestrator.GetAsset(UserName + "_" + AssetName);
                                if (!rez.IsError)
                                {
                                    ast = (ClassOrchestrator.AssetItem)Serializer.Binary.Deserialize(rez.Result);
                                }
                            }
                        }

                        // An asset missing everywhere leaves the item with its local value and no
                        // AssetGuid, so the next save creates it instead of updating it.
                        if (ast == null)
                        {
                            continue;
                        }

                        if (item.IsText)
                        {
                            // Storing the asset guid is what later makes SaveRemoteSettings update
                            // this asset rather than create a new one.
                            item.AssetGuid = ast.guid;
                            item.Text = ast.text;
                        }

                        if (item.IsCredentials)
                        {
                            item.AssetGuid = ast.guid;
                            item.Login = ast.login;
                            item.Password = ast.password;
                            // PasswordExpiration comes only from the remote asset; the local file
                            // never stores it.
                            item.PasswordExpiration = ast.PasswordExpiration;
                        }

                    }
                    catch { }

                }
            }
            catch { }
        }

        // Load the local settings
        private void LoadLocalSettings()
        {
            try
            {
                // Each stored entry is matched to the first Settings item with the same name; file
                // entries with no matching item are ignored.
                foreach (SettingItem item in ReadCurrentLocalSettings())
                {
                    foreach (SettingItem subitem in Settings)
                    {
                        if (subitem.Name == item.Name)
                        {
                            // SetDecrypt also copies Name and Type from the file, so a stored Type
                            // replaces the one taken from the settings keys.
                            subitem.SetDecrypt(item);
                            break;
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// The file holds a JSON array of SettingItem with encrypted passwords. A missing file,
        /// unreadable JSON or a literal null array all yield an empty list rather than an error.
        /// </summary>
        public List<SettingItem> ReadCurrentLocalSettings()
        {
            List<SettingItem> list = new List<SettingItem>();

            try
            {
                string fn = Path.Combine(Paths.PathSettingRobot, "settingsproject.json");
                if (File.Exists(fn))
                {
                    SettingItem[] res = JsonConvert.DeserializeObject<SettingItem[]>(File.ReadAllText(fn, Encoding.UTF8));
                    list.AddRange(res);
                }
            }
            catch { }

            return list;
        }

        #endregion

        #region Save

        // Save the settings
        public PSResult Save(dynamic ProjectSettings, string SettingsKeys, bool OnlyLocal, int Timeout)
        {
            try
            {
                if (SettingsKeys.IsEmpty())
                {
                    return PSResult.Error("The settings constants in the project properties are not set.");
                }

                InitializeSettings(SettingsKeys);

                if (!OnlyLocal)
                {
                    InitializeOrchestrator(Timeout);
                }

                // ProjectSettings is enumerated dynamically, and each element must expose Key and
                // Value, as dictionary entries do; an element without them is skipped by the inner
                // catch.
                foreach (dynamic item in ProjectSettings)
                {
                    try
                    {
                        string name = $"{item.Key}";
                        foreach (SettingItem sett in Settings)
                        {
                            if (sett.Name == name)
                            {
                                // There is no break, so every Settings item with this name takes
                                // the value; names with no matching item are dropped.
                                sett.SetValue(item.Value);
                            }
                        }
                    }
                    catch { }
                }

                //save local settings
                SaveLocalSettings();

                //save remote settings
                if (!OnlyLocal)
                {
                    // The local file is always written before the remote assets, so a remote
                    // failure, which is swallowed, still leaves the local copy saved.
                    SaveRemoteSettings();
                }

                return PSResult.Success();
            }
            catch (Exception ex)
            {
                return PSResult.Error(ex);
            }
        }


        // Save the local settings
        private void SaveLocalSettings()
        {

            try
            {
                //Loading the current settings
                List<SettingItem> Mains = ReadCurrentLocalSettings();

                //replace them with new ones and add missing ones
                foreach (SettingItem item in Settings)
                {

                    bool Found = false;
                    foreach (SettingItem mains in Mains)
                    {
                        if (mains.Name == item.Name)
                        {
                            // SetCrypt overwrites the stored entry with this item's values,
                            // encrypting the password.
                            mains.SetCrypt(item);
                            Found = true;
                            break;
                        }
                    }
                    if (!Found)
                    {
                        SettingItem si = new SettingItem();
                        si.SetCrypt(item);
                        Mains.Add(si);
                    }
                }

                //Save to file
                string fn = Path.Combine(Paths.PathSettingRobot, "settingsproject.json");
                // The merged list is written back whole, replacing the previous file contents.
                string json = JsonConvert.SerializeObject(Mains.ToArray());
                File.WriteAllText(fn, json, Encoding.UTF8);

            }
            catch { throw; }
        }

        // Save the remote settings
        private void SaveRemoteSettings()
        {
            try
            {
                foreach (SettingItem item in Settings)
                {
                    try
                    {
                        if (item.AssetName.IsEmpty())
                        {
                            continue;
                        }

                        if (item.IsText)
                        {
                            // An empty AssetGuid means no remote asset was found or created for
                            // this item yet, so one is created in the user's group and bound to
                            // the robot.
                            if (item.AssetGuid.IsEmpty())
                            {
                                PSResult rez = Orchestrator.CreateAssetText(item.AssetName, item.Text, $"{"A parameter from the project settings for the user"} '{UserName}'", item.AssetGroupId, RobotId);

                                if (!rez.IsError)
                                {
                                    ClassOrchestrator.AssetItem ai = (ClassOrchestrator.AssetItem)Serializer.Binary.Deserialize(rez.Result);
                                    // The new guid is kept so a second save in the same session
                                    // updates instead of creating a duplicate; a failed create
                                    // leaves the guid empty and retries next time.
                                    item.AssetGuid = ai?.guid ?? "";
                                }
                            }
                            else
                            {
                                // The update's result is not checked, so a failed update goes
                                // unreported.
                                Orchestrator.UpdateAssetText(item.AssetGuid, item.Text);
                            }
                        }

                        if (item.IsCredentials)
                        {
                            // Credentials follow the same create-or-update rule as text, sending
                            // the plain in-memory password.
                            if (item.AssetGuid.IsEmpty())
                            {
                                PSResult rez = Orchestrator.CreateAssetAuth(item.AssetName, item.Login, item.Password, $"{ "A parameter from the project settings for the user"} '{UserName}'", item.AssetGroupId, RobotId);
                                if (!rez.IsError)
                                {
                                    ClassOrchestrator.AssetItem ai = (ClassOrchestrator.AssetItem)Serializer.Binary.Deserialize(rez.Result);
                                    item.AssetGuid = ai?.guid ?? "";
                                }
                            }
                            else
                            {
                                Orchestrator.UpdateAssetAuth(item.AssetGuid, item.Login, item.Password);
                            }
                        }

                    }
                    catch { }
                }
            }
            catch { }
        }
        #endregion

        #region One Setting
        public SettingItem LoadSetting(string name, string type)
        {
            try
            {
                //reinitialize Settings, Orchestrator
                Settings = null;
                // Both fields are cleared because the initializers return early while they are
                // non-null; this rebuilds them for this single name with a fixed timeout of 300.
                Orchestrator = null;

                // Builds a keys string from just this name and type, so Settings holds only what
                // GetSettings yields for it.
                InitializeSettings(name + "|||" + type);
                InitializeOrchestrator(300);

                LoadLocalSettings();
                LoadRemoteSettings();

                foreach (SettingItem sett in Settings)
                {
                    if (sett.Name == name)
                    {
                        return sett;
                    }
                }

                // Returns null both when no item has this name and when anything throws.
                return null;
            }
            catch
            {
                return null;
            }
        }

        public void SaveSetting(SettingItem mainSettingItem)
        {
            try
            {
                //reinitialize Settings, Orchestrator
                Settings = null;
                // Same reset as in LoadSetting, so the save acts only on this one setting.
                Orchestrator = null;

                InitializeSettings(mainSettingItem.Name + "|||" + mainSettingItem.Type);
                InitializeOrchestrator(300);

                // The existing values are loaded first so the item's remote AssetGuid is known,
                // and the save updates the existing asset instead of creating a new one.
                LoadLocalSettings();
                LoadRemoteSettings();

                //let's change the corresponding item in the local settings to the passed one
                foreach (SettingItem sett in Settings)
                {
                    if (sett.Name == mainSettingItem.Name)
                    {
                        // Only Text, Login and Password are taken from the passed item; its Type,
                        // guid and expiration are ignored.
                        sett.Text = mainSettingItem.Text;
                        sett.Login = mainSettingItem.Login;
                        sett.Password = mainSettingItem.Password;
                        break;
                    }
                }

                //saving settings
                SaveLocalSettings();
                // Errors from either save are swallowed, so the caller gets no sign of failure.
                SaveRemoteSettings();

            }
            catch { }
        }

        #endregion

        #region support

        /// <summary>
        /// One setting: the five JSON properties are what the local file stores, while the ignored
        /// ones exist only in memory and are filled from the orchestrator.
        /// </summary>
        public class SettingItem
        {
            [JsonProperty("Name")]
            public string? Name { get; set; } = "";
            [JsonProperty("Type")]
            public string? Type { get; set; } = "";
            [JsonProperty("Text")]
            public string? Text { get; set; } = "";
            [JsonProperty("Login")]
            public string? Login { get; set; } = "";
            [JsonProperty("Password")]
            public string? Password { get; set; } = "";

            [JsonIgnore]
            public bool IsText => Type.IsEmpty() || Type == "Text";
            [JsonIgnore]
            public bool IsCredentials => Type == "Credentials";
            [JsonIgnore]
            public DateTime PasswordExpiration { get; set; } = DateTime.MinValue;


            [JsonIgnore]
            public string AssetGuid { get; set; } = "";
            [JsonIgnore]
            public string AssetName { get; set; } = "";
            [JsonIgnore]
            public string AssetGroupId { get; set; } = "";

            /// <summary>
            /// Credentials come back as a fresh CredentialsItem carrying the remote expiration;
            /// every other type returns Text.
            /// </summary>
            internal object GetValue()
            {
                if (IsCredentials)
                {
                    return new CredentialsItem
                    {
                        Login = Login,
                        Password = Password,
                        PasswordExpiration = PasswordExpiration
                    };
                }
                return Text;
            }

            internal void SetValue(object obj)
            {
                // A credentials item given anything other than a CredentialsItem falls through and
                // stores the value's string form in Text; a null value gives an empty Text.
                if (IsCredentials)
                {
                    if (obj is CredentialsItem pi)
                    {
                        Login = pi.Login;
                        Password = pi.Password;
                        // PasswordExpiration is not taken from the passed item, since it is only
                        // ever set from the remote asset.
                        return;
                    }
                }
                Text = $"{obj}";
            }

            //Encrypts the one being passed
            internal void SetCrypt(SettingItem mainitem)
            {
                Name = mainitem.Name;
                Type = mainitem.Type;
                Text = mainitem.Text;
                Login = mainitem.Login;
                // An empty password is copied unchanged, so the file stores an empty value rather
                // than an encrypted empty string.
                Password = (mainitem.Password.IsEmpty()) ? mainitem.Password : ClassSystem.Crypt(mainitem.Password);
            }


            //Decrypts the one that is transmitted
            internal void SetDecrypt(SettingItem mainitem)
            {
                Name = mainitem.Name;
                Type = mainitem.Type;
                Text = mainitem.Text;
                Login = mainitem.Login;
                // Mirror of SetCrypt: an empty password stays empty, any other is decrypted, so in
                // memory passwords are always plain.
                Password = (mainitem.Password.IsEmpty()) ? mainitem.Password : ClassSystem.Decrypt(mainitem.Password);
            }
        }

        #endregion
    }

    /// <summary>
    /// The shape in which credential settings are returned by GetValue and accepted by SetValue.
    /// </summary>
    [Serializable]
    public class CredentialsItem
    {
        public string Login { get; set; } = "";
        public string Password { get; set; } = "";
        public DateTime PasswordExpiration { get; set; } = DateTime.MinValue;
    }
}
