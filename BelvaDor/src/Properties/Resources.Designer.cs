namespace BelvaDor.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс был автоматически создан при помощи StronglyTypedResourceBuilder
    // класс с помощью таких средств, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BelvaDor.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Переопределяет свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string Abort {
            get {
                return ResourceManager.GetString("Abort", resourceCulture);
            }
        }
        
        public static string AbortBut {
            get {
                return ResourceManager.GetString("AbortBut", resourceCulture);
            }
        }
        
        public static string Activate {
            get {
                return ResourceManager.GetString("Activate", resourceCulture);
            }
        }
        
        public static string AdditionalPathLog {
            get {
                return ResourceManager.GetString("AdditionalPathLog", resourceCulture);
            }
        }
        
        public static string AdditionalPathLogAddSub {
            get {
                return ResourceManager.GetString("AdditionalPathLogAddSub", resourceCulture);
            }
        }
        
        public static string AddLogScreenshotTime {
            get {
                return ResourceManager.GetString("AddLogScreenshotTime", resourceCulture);
            }
        }
        
        public static string AddRemoteRobot {
            get {
                return ResourceManager.GetString("AddRemoteRobot", resourceCulture);
            }
        }
        
        public static string AddRemoteRobotToolTip {
            get {
                return ResourceManager.GetString("AddRemoteRobotToolTip", resourceCulture);
            }
        }
        
        public static string AddRobot {
            get {
                return ResourceManager.GetString("AddRobot", resourceCulture);
            }
        }
        
        public static string AIServerIP {
            get {
                return ResourceManager.GetString("AIServerIP", resourceCulture);
            }
        }
        
        public static string AIServerToken {
            get {
                return ResourceManager.GetString("AIServerToken", resourceCulture);
            }
        }
        
        public static string AntiCaptchaHelp1 {
            get {
                return ResourceManager.GetString("AntiCaptchaHelp1", resourceCulture);
            }
        }
        
        public static string AntiCaptchaHelp2 {
            get {
                return ResourceManager.GetString("AntiCaptchaHelp2", resourceCulture);
            }
        }
        
        public static string AntiCaptchaKey {
            get {
                return ResourceManager.GetString("AntiCaptchaKey", resourceCulture);
            }
        }
        
        public static string AntiCaptchaVerifySuccess {
            get {
                return ResourceManager.GetString("AntiCaptchaVerifySuccess", resourceCulture);
            }
        }
        
        public static string AskCloseRDPSession {
            get {
                return ResourceManager.GetString("AskCloseRDPSession", resourceCulture);
            }
        }
        
        public static string AutoDeleteLogsDays {
            get {
                return ResourceManager.GetString("AutoDeleteLogsDays", resourceCulture);
            }
        }
        
        public static string AutoDeleteLogsDaysExtra {
            get {
                return ResourceManager.GetString("AutoDeleteLogsDaysExtra", resourceCulture);
            }
        }
        
        public static string BrowserConnectionTimeout {
            get {
                return ResourceManager.GetString("BrowserConnectionTimeout", resourceCulture);
            }
        }
        
        public static string ButActivate {
            get {
                return ResourceManager.GetString("ButActivate", resourceCulture);
            }
        }
        
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        public static string CaptionOfflineActivation {
            get {
                return ResourceManager.GetString("CaptionOfflineActivation", resourceCulture);
            }
        }
        
        public static string CertConnection {
            get {
                return ResourceManager.GetString("CertConnection", resourceCulture);
            }
        }
        
        public static string check_proxy_auth {
            get {
                return ResourceManager.GetString("check_proxy_auth", resourceCulture);
            }
        }
        
        public static string CheckConnection {
            get {
                return ResourceManager.GetString("CheckConnection", resourceCulture);
            }
        }
        
        public static string CheckLimits {
            get {
                return ResourceManager.GetString("CheckLimits", resourceCulture);
            }
        }
        
        public static string CheckLimitsSuccess {
            get {
                return ResourceManager.GetString("CheckLimitsSuccess", resourceCulture);
            }
        }
        
        public static string CheckUpdate {
            get {
                return ResourceManager.GetString("CheckUpdate", resourceCulture);
            }
        }
        
        public static string CheckUpdateError {
            get {
                return ResourceManager.GetString("CheckUpdateError", resourceCulture);
            }
        }
        
        public static string CheckUpdateNoUpdate {
            get {
                return ResourceManager.GetString("CheckUpdateNoUpdate", resourceCulture);
            }
        }
        
        public static string CheckUpdateRunUpdate {
            get {
                return ResourceManager.GetString("CheckUpdateRunUpdate", resourceCulture);
            }
        }
        
        public static string CheckUpdateStartDownload {
            get {
                return ResourceManager.GetString("CheckUpdateStartDownload", resourceCulture);
            }
        }
        
        public static string CheckUpdateYesUpdate {
            get {
                return ResourceManager.GetString("CheckUpdateYesUpdate", resourceCulture);
            }
        }
        
        public static string ChromePluginError {
            get {
                return ResourceManager.GetString("ChromePluginError", resourceCulture);
            }
        }
        
        public static string ClaudeHelp1 {
            get {
                return ResourceManager.GetString("ClaudeHelp1", resourceCulture);
            }
        }
        
        public static string ClaudeHelp2 {
            get {
                return ResourceManager.GetString("ClaudeHelp2", resourceCulture);
            }
        }
        
        public static string ClickAndDrag {
            get {
                return ResourceManager.GetString("ClickAndDrag", resourceCulture);
            }
        }
        
        public static string ClickOnPoint {
            get {
                return ResourceManager.GetString("ClickOnPoint", resourceCulture);
            }
        }
        
        public static string CollectData1 {
            get {
                return ResourceManager.GetString("CollectData1", resourceCulture);
            }
        }
        
        public static string combo_proxy_type {
            get {
                return ResourceManager.GetString("combo_proxy_type", resourceCulture);
            }
        }
        
        public static string Connect {
            get {
                return ResourceManager.GetString("Connect", resourceCulture);
            }
        }
        
        public static string ConnectionSucess {
            get {
                return ResourceManager.GetString("ConnectionSucess", resourceCulture);
            }
        }
        
        public static string CopyKeyClipboard {
            get {
                return ResourceManager.GetString("CopyKeyClipboard", resourceCulture);
            }
        }
        
        public static string CurrentVersionProgram {
            get {
                return ResourceManager.GetString("CurrentVersionProgram", resourceCulture);
            }
        }
        
        public static string DaDataHelp1 {
            get {
                return ResourceManager.GetString("DaDataHelp1", resourceCulture);
            }
        }
        
        public static string DaDataKey {
            get {
                return ResourceManager.GetString("DaDataKey", resourceCulture);
            }
        }
        
        public static string data_listselectors_attributename {
            get {
                return ResourceManager.GetString("data_listselectors_attributename", resourceCulture);
            }
        }
        
        public static string data_listselectors_columnname {
            get {
                return ResourceManager.GetString("data_listselectors_columnname", resourceCulture);
            }
        }
        
        public static string data_listselectors_css {
            get {
                return ResourceManager.GetString("data_listselectors_css", resourceCulture);
            }
        }
        
        public static string data_listselectors_parentindent {
            get {
                return ResourceManager.GetString("data_listselectors_parentindent", resourceCulture);
            }
        }
        
        public static string days {
            get {
                return ResourceManager.GetString("days", resourceCulture);
            }
        }
        
        public static string DebugRemotePortAssistant {
            get {
                return ResourceManager.GetString("DebugRemotePortAssistant", resourceCulture);
            }
        }
        
        public static string DebugRemotePortRobot {
            get {
                return ResourceManager.GetString("DebugRemotePortRobot", resourceCulture);
            }
        }
        
        public static string DebugRemoteServer {
            get {
                return ResourceManager.GetString("DebugRemoteServer", resourceCulture);
            }
        }
        
        public static string DeleteRobot {
            get {
                return ResourceManager.GetString("DeleteRobot", resourceCulture);
            }
        }
        
        public static string DoNotStopDebugUntilStopBut {
            get {
                return ResourceManager.GetString("DoNotStopDebugUntilStopBut", resourceCulture);
            }
        }
        
        public static string DoNotStopDebugUntilStopButToolTip {
            get {
                return ResourceManager.GetString("DoNotStopDebugUntilStopButToolTip", resourceCulture);
            }
        }
        
        public static string DontDeleteOrkestProcess {
            get {
                return ResourceManager.GetString("DontDeleteOrkestProcess", resourceCulture);
            }
        }
        
        public static string DownloadUpdate {
            get {
                return ResourceManager.GetString("DownloadUpdate", resourceCulture);
            }
        }
        
        public static string DragAndDropText1 {
            get {
                return ResourceManager.GetString("DragAndDropText1", resourceCulture);
            }
        }
        
        public static string DragAndDropText2 {
            get {
                return ResourceManager.GetString("DragAndDropText2", resourceCulture);
            }
        }
        
        public static string EnterProductLicenseKey {
            get {
                return ResourceManager.GetString("EnterProductLicenseKey", resourceCulture);
            }
        }
        
        public static string EnterTask {
            get {
                return ResourceManager.GetString("EnterTask", resourceCulture);
            }
        }
        
        public static string FilePath {
            get {
                return ResourceManager.GetString("FilePath", resourceCulture);
            }
        }
        
        public static string FilterAll {
            get {
                return ResourceManager.GetString("FilterAll", resourceCulture);
            }
        }
        
        public static string FilterRobot {
            get {
                return ResourceManager.GetString("FilterRobot", resourceCulture);
            }
        }
        
        public static string GroqChatHelp1 {
            get {
                return ResourceManager.GetString("GroqChatHelp1", resourceCulture);
            }
        }
        
        public static string GroqChatHelp2 {
            get {
                return ResourceManager.GetString("GroqChatHelp2", resourceCulture);
            }
        }
        
        public static string HeaderRequestCode {
            get {
                return ResourceManager.GetString("HeaderRequestCode", resourceCulture);
            }
        }
        
        public static string HeaderResponseCode {
            get {
                return ResourceManager.GetString("HeaderResponseCode", resourceCulture);
            }
        }
        
        public static string HighlightCtrl {
            get {
                return ResourceManager.GetString("HighlightCtrl", resourceCulture);
            }
        }
        
        public static string ifnecessary {
            get {
                return ResourceManager.GetString("ifnecessary", resourceCulture);
            }
        }
        
        public static string InParams {
            get {
                return ResourceManager.GetString("InParams", resourceCulture);
            }
        }
        
        public static string InParamsDescr1 {
            get {
                return ResourceManager.GetString("InParamsDescr1", resourceCulture);
            }
        }
        
        public static string install_plugin_caption {
            get {
                return ResourceManager.GetString("install_plugin_caption", resourceCulture);
            }
        }
        
        public static string install_plugin_chrome {
            get {
                return ResourceManager.GetString("install_plugin_chrome", resourceCulture);
            }
        }
        
        public static string install_plugin_citrix {
            get {
                return ResourceManager.GetString("install_plugin_citrix", resourceCulture);
            }
        }
        
        public static string install_plugin_edge {
            get {
                return ResourceManager.GetString("install_plugin_edge", resourceCulture);
            }
        }
        
        public static string install_plugin_error {
            get {
                return ResourceManager.GetString("install_plugin_error", resourceCulture);
            }
        }
        
        public static string install_plugin_firefox {
            get {
                return ResourceManager.GetString("install_plugin_firefox", resourceCulture);
            }
        }
        
        public static string install_plugin_java {
            get {
                return ResourceManager.GetString("install_plugin_java", resourceCulture);
            }
        }
        
        public static string install_plugin_opera {
            get {
                return ResourceManager.GetString("install_plugin_opera", resourceCulture);
            }
        }
        
        public static string install_plugin_rdp {
            get {
                return ResourceManager.GetString("install_plugin_rdp", resourceCulture);
            }
        }
        
        public static string install_plugin_success {
            get {
                return ResourceManager.GetString("install_plugin_success", resourceCulture);
            }
        }
        
        public static string install_plugin_yandex {
            get {
                return ResourceManager.GetString("install_plugin_yandex", resourceCulture);
            }
        }
        
        public static string InsteadLogOffDisconnect {
            get {
                return ResourceManager.GetString("InsteadLogOffDisconnect", resourceCulture);
            }
        }
        
        public static string InterceptErrorsNormal {
            get {
                return ResourceManager.GetString("InterceptErrorsNormal", resourceCulture);
            }
        }
        
        public static string InterceptErrorsNormalToolTip {
            get {
                return ResourceManager.GetString("InterceptErrorsNormalToolTip", resourceCulture);
            }
        }
        
        public static string JavaAccessBridgeError {
            get {
                return ResourceManager.GetString("JavaAccessBridgeError", resourceCulture);
            }
        }
        
        public static string JavaAccessBridgeNotInstalled {
            get {
                return ResourceManager.GetString("JavaAccessBridgeNotInstalled", resourceCulture);
            }
        }
        
        public static string KeyAll {
            get {
                return ResourceManager.GetString("KeyAll", resourceCulture);
            }
        }
        
        public static string KeyAltMouseDisable {
            get {
                return ResourceManager.GetString("KeyAltMouseDisable", resourceCulture);
            }
        }
        
        public static string KeyAltMouseEnable {
            get {
                return ResourceManager.GetString("KeyAltMouseEnable", resourceCulture);
            }
        }
        
        public static string KeyEscapeCancel {
            get {
                return ResourceManager.GetString("KeyEscapeCancel", resourceCulture);
            }
        }
        
        public static string LaunchOrkestrProcessError {
            get {
                return ResourceManager.GetString("LaunchOrkestrProcessError", resourceCulture);
            }
        }
        
        public static string link_proxy_text {
            get {
                return ResourceManager.GetString("link_proxy_text", resourceCulture);
            }
        }
        
        public static string LogoutUnattendedNotJob {
            get {
                return ResourceManager.GetString("LogoutUnattendedNotJob", resourceCulture);
            }
        }
        
        public static string LogUseDateStartFileRobot {
            get {
                return ResourceManager.GetString("LogUseDateStartFileRobot", resourceCulture);
            }
        }
        
        public static string MessageFillFields {
            get {
                return ResourceManager.GetString("MessageFillFields", resourceCulture);
            }
        }
        
        public static string ModeDebugRemote {
            get {
                return ResourceManager.GetString("ModeDebugRemote", resourceCulture);
            }
        }
        
        public static string NewVersionProgram {
            get {
                return ResourceManager.GetString("NewVersionProgram", resourceCulture);
            }
        }
        
        public static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        public static string OCRSpaceHelp1 {
            get {
                return ResourceManager.GetString("OCRSpaceHelp1", resourceCulture);
            }
        }
        
        public static string OCRSpaceHelp2 {
            get {
                return ResourceManager.GetString("OCRSpaceHelp2", resourceCulture);
            }
        }
        
        public static string OCRSpaceKey {
            get {
                return ResourceManager.GetString("OCRSpaceKey", resourceCulture);
            }
        }
        
        public static string OCRSpaceTimeout {
            get {
                return ResourceManager.GetString("OCRSpaceTimeout", resourceCulture);
            }
        }
        
        public static string OfflineActivation {
            get {
                return ResourceManager.GetString("OfflineActivation", resourceCulture);
            }
        }
        
        public static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        public static string OpenAICheckStep {
            get {
                return ResourceManager.GetString("OpenAICheckStep", resourceCulture);
            }
        }
        
        public static string OpenAIClick {
            get {
                return ResourceManager.GetString("OpenAIClick", resourceCulture);
            }
        }
        
        public static string OpenAIEnd {
            get {
                return ResourceManager.GetString("OpenAIEnd", resourceCulture);
            }
        }
        
        public static string OpenAIHelp1 {
            get {
                return ResourceManager.GetString("OpenAIHelp1", resourceCulture);
            }
        }
        
        public static string OpenAIHelp2 {
            get {
                return ResourceManager.GetString("OpenAIHelp2", resourceCulture);
            }
        }
        
        public static string OpenAIScrollDown {
            get {
                return ResourceManager.GetString("OpenAIScrollDown", resourceCulture);
            }
        }
        
        public static string OpenAIScrollUp {
            get {
                return ResourceManager.GetString("OpenAIScrollUp", resourceCulture);
            }
        }
        
        public static string OpenAIToken {
            get {
                return ResourceManager.GetString("OpenAIToken", resourceCulture);
            }
        }
        
        public static string OpenAIType {
            get {
                return ResourceManager.GetString("OpenAIType", resourceCulture);
            }
        }
        
        public static string OpenAITypeSubmit {
            get {
                return ResourceManager.GetString("OpenAITypeSubmit", resourceCulture);
            }
        }
        
        public static string OpenRouterHelp1 {
            get {
                return ResourceManager.GetString("OpenRouterHelp1", resourceCulture);
            }
        }
        
        public static string OpenRouterHelp2 {
            get {
                return ResourceManager.GetString("OpenRouterHelp2", resourceCulture);
            }
        }
        
        public static string OrkestErrorSendScrshotAttended {
            get {
                return ResourceManager.GetString("OrkestErrorSendScrshotAttended", resourceCulture);
            }
        }
        
        public static string OrkestErrorSendScrshotUnattended {
            get {
                return ResourceManager.GetString("OrkestErrorSendScrshotUnattended", resourceCulture);
            }
        }
        
        public static string orkestr_robotid {
            get {
                return ResourceManager.GetString("orkestr_robotid", resourceCulture);
            }
        }
        
        public static string orkestr_server {
            get {
                return ResourceManager.GetString("orkestr_server", resourceCulture);
            }
        }
        
        public static string OrkestrTimeout {
            get {
                return ResourceManager.GetString("OrkestrTimeout", resourceCulture);
            }
        }
        
        public static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }
        
        public static string Pause {
            get {
                return ResourceManager.GetString("Pause", resourceCulture);
            }
        }
        
        public static string PiPErorStartChildSession {
            get {
                return ResourceManager.GetString("PiPErorStartChildSession", resourceCulture);
            }
        }
        
        public static string QuestionRobotAbort {
            get {
                return ResourceManager.GetString("QuestionRobotAbort", resourceCulture);
            }
        }
        
        public static string QuestionRobotDelete {
            get {
                return ResourceManager.GetString("QuestionRobotDelete", resourceCulture);
            }
        }
        
        public static string QuestionRobotLaunch {
            get {
                return ResourceManager.GetString("QuestionRobotLaunch", resourceCulture);
            }
        }
        
        public static string QuestionRobotLaunchPiP {
            get {
                return ResourceManager.GetString("QuestionRobotLaunchPiP", resourceCulture);
            }
        }
        
        public static string QuestionRobotPause {
            get {
                return ResourceManager.GetString("QuestionRobotPause", resourceCulture);
            }
        }
        
        public static string QuestionRobotPauseAll {
            get {
                return ResourceManager.GetString("QuestionRobotPauseAll", resourceCulture);
            }
        }
        
        public static string QuestionRobotStop {
            get {
                return ResourceManager.GetString("QuestionRobotStop", resourceCulture);
            }
        }
        
        public static string QuestionRobotStopAll {
            get {
                return ResourceManager.GetString("QuestionRobotStopAll", resourceCulture);
            }
        }
        
        public static string radio_proxy_default {
            get {
                return ResourceManager.GetString("radio_proxy_default", resourceCulture);
            }
        }
        
        public static string radio_proxy_manualproxy {
            get {
                return ResourceManager.GetString("radio_proxy_manualproxy", resourceCulture);
            }
        }
        
        public static string radio_proxy_noproxy {
            get {
                return ResourceManager.GetString("radio_proxy_noproxy", resourceCulture);
            }
        }
        
        public static string radio_proxy_systemproxy {
            get {
                return ResourceManager.GetString("radio_proxy_systemproxy", resourceCulture);
            }
        }
        
        public static string RdpClientsConnect {
            get {
                return ResourceManager.GetString("RdpClientsConnect", resourceCulture);
            }
        }
        
        public static string RdpDownloadFile {
            get {
                return ResourceManager.GetString("RdpDownloadFile", resourceCulture);
            }
        }
        
        public static string RdpRunScript {
            get {
                return ResourceManager.GetString("RdpRunScript", resourceCulture);
            }
        }
        
        public static string RdpUploadFile {
            get {
                return ResourceManager.GetString("RdpUploadFile", resourceCulture);
            }
        }
        
        public static string register_EnterSerial {
            get {
                return ResourceManager.GetString("register_EnterSerial", resourceCulture);
            }
        }
        
        public static string register_ERROR_ACCESS {
            get {
                return ResourceManager.GetString("register_ERROR_ACCESS", resourceCulture);
            }
        }
        
        public static string register_ERROR_FORMAT {
            get {
                return ResourceManager.GetString("register_ERROR_FORMAT", resourceCulture);
            }
        }
        
        public static string register_ERROR_NONE {
            get {
                return ResourceManager.GetString("register_ERROR_NONE", resourceCulture);
            }
        }
        
        public static string register_ERROR_NOT_FOUND {
            get {
                return ResourceManager.GetString("register_ERROR_NOT_FOUND", resourceCulture);
            }
        }
        
        public static string register_ERROR_OTHER {
            get {
                return ResourceManager.GetString("register_ERROR_OTHER", resourceCulture);
            }
        }
        
        public static string register_ERROR_REGISTER {
            get {
                return ResourceManager.GetString("register_ERROR_REGISTER", resourceCulture);
            }
        }
        
        public static string register_ERROR_REQUEST {
            get {
                return ResourceManager.GetString("register_ERROR_REQUEST", resourceCulture);
            }
        }
        
        public static string register_ERROR_REVOKED {
            get {
                return ResourceManager.GetString("register_ERROR_REVOKED", resourceCulture);
            }
        }
        
        public static string register_Expiring {
            get {
                return ResourceManager.GetString("register_Expiring", resourceCulture);
            }
        }
        
        public static string RemoveActivation {
            get {
                return ResourceManager.GetString("RemoveActivation", resourceCulture);
            }
        }
        
        public static string RemoveProgramActivation {
            get {
                return ResourceManager.GetString("RemoveProgramActivation", resourceCulture);
            }
        }
        
        public static string RobotLaunch {
            get {
                return ResourceManager.GetString("RobotLaunch", resourceCulture);
            }
        }
        
        public static string RobotLaunchPiP {
            get {
                return ResourceManager.GetString("RobotLaunchPiP", resourceCulture);
            }
        }
        
        public static string RobotName {
            get {
                return ResourceManager.GetString("RobotName", resourceCulture);
            }
        }
        
        public static string RobotOpenFolder {
            get {
                return ResourceManager.GetString("RobotOpenFolder", resourceCulture);
            }
        }
        
        public static string Robots {
            get {
                return ResourceManager.GetString("Robots", resourceCulture);
            }
        }
        
        public static string RobotShowOption {
            get {
                return ResourceManager.GetString("RobotShowOption", resourceCulture);
            }
        }
        
        public static string RobotStop {
            get {
                return ResourceManager.GetString("RobotStop", resourceCulture);
            }
        }
        
        public static string SberGigaChatHelp1 {
            get {
                return ResourceManager.GetString("SberGigaChatHelp1", resourceCulture);
            }
        }
        
        public static string SberGigaChatHelp2 {
            get {
                return ResourceManager.GetString("SberGigaChatHelp2", resourceCulture);
            }
        }
        
        public static string SberGigaChatToken {
            get {
                return ResourceManager.GetString("SberGigaChatToken", resourceCulture);
            }
        }
        
        public static string ScrollCenterInternet {
            get {
                return ResourceManager.GetString("ScrollCenterInternet", resourceCulture);
            }
        }
        
        public static string seconds {
            get {
                return ResourceManager.GetString("seconds", resourceCulture);
            }
        }
        
        public static string Select {
            get {
                return ResourceManager.GetString("Select", resourceCulture);
            }
        }
        
        public static string SelectFileRobot {
            get {
                return ResourceManager.GetString("SelectFileRobot", resourceCulture);
            }
        }
        
        public static string SelectFolder {
            get {
                return ResourceManager.GetString("SelectFolder", resourceCulture);
            }
        }
        
        public static string SelectWindow {
            get {
                return ResourceManager.GetString("SelectWindow", resourceCulture);
            }
        }
        
        public static string ServerError {
            get {
                return ResourceManager.GetString("ServerError", resourceCulture);
            }
        }
        
        public static string Settings {
            get {
                return ResourceManager.GetString("Settings", resourceCulture);
            }
        }
        
        public static string ShowTextOverlay1 {
            get {
                return ResourceManager.GetString("ShowTextOverlay1", resourceCulture);
            }
        }
        
        public static string ShowTextOverlay2 {
            get {
                return ResourceManager.GetString("ShowTextOverlay2", resourceCulture);
            }
        }
        
        public static string StartRobotIsAlready {
            get {
                return ResourceManager.GetString("StartRobotIsAlready", resourceCulture);
            }
        }
        
        public static string StartRobotIsUse {
            get {
                return ResourceManager.GetString("StartRobotIsUse", resourceCulture);
            }
        }
        
        public static string Stop {
            get {
                return ResourceManager.GetString("Stop", resourceCulture);
            }
        }
        
        public static string TabAbout {
            get {
                return ResourceManager.GetString("TabAbout", resourceCulture);
            }
        }
        
        public static string TabAIServer {
            get {
                return ResourceManager.GetString("TabAIServer", resourceCulture);
            }
        }
        
        public static string TabAntiCaptcha {
            get {
                return ResourceManager.GetString("TabAntiCaptcha", resourceCulture);
            }
        }
        
        public static string TabClaude {
            get {
                return ResourceManager.GetString("TabClaude", resourceCulture);
            }
        }
        
        public static string TabDaData {
            get {
                return ResourceManager.GetString("TabDaData", resourceCulture);
            }
        }
        
        public static string TabDebugRemote {
            get {
                return ResourceManager.GetString("TabDebugRemote", resourceCulture);
            }
        }
        
        public static string TabExecution {
            get {
                return ResourceManager.GetString("TabExecution", resourceCulture);
            }
        }
        
        public static string TabGroqChat {
            get {
                return ResourceManager.GetString("TabGroqChat", resourceCulture);
            }
        }
        
        public static string TabMailProxy {
            get {
                return ResourceManager.GetString("TabMailProxy", resourceCulture);
            }
        }
        
        public static string TabMain {
            get {
                return ResourceManager.GetString("TabMain", resourceCulture);
            }
        }
        
        public static string TabMainProxy {
            get {
                return ResourceManager.GetString("TabMainProxy", resourceCulture);
            }
        }
        
        public static string TabOCRSpace {
            get {
                return ResourceManager.GetString("TabOCRSpace", resourceCulture);
            }
        }
        
        public static string TabOpenAI {
            get {
                return ResourceManager.GetString("TabOpenAI", resourceCulture);
            }
        }
        
        public static string TabOpenRouter {
            get {
                return ResourceManager.GetString("TabOpenRouter", resourceCulture);
            }
        }
        
        public static string TabOrchestrator {
            get {
                return ResourceManager.GetString("TabOrchestrator", resourceCulture);
            }
        }
        
        public static string TabProxy {
            get {
                return ResourceManager.GetString("TabProxy", resourceCulture);
            }
        }
        
        public static string TabRegister {
            get {
                return ResourceManager.GetString("TabRegister", resourceCulture);
            }
        }
        
        public static string TabRobotLog {
            get {
                return ResourceManager.GetString("TabRobotLog", resourceCulture);
            }
        }
        
        public static string TabSberGigaChat {
            get {
                return ResourceManager.GetString("TabSberGigaChat", resourceCulture);
            }
        }
        
        public static string TabScriptExecution {
            get {
                return ResourceManager.GetString("TabScriptExecution", resourceCulture);
            }
        }
        
        public static string TabSelectors {
            get {
                return ResourceManager.GetString("TabSelectors", resourceCulture);
            }
        }
        
        public static string TabServices {
            get {
                return ResourceManager.GetString("TabServices", resourceCulture);
            }
        }
        
        public static string TabTelegramProxy {
            get {
                return ResourceManager.GetString("TabTelegramProxy", resourceCulture);
            }
        }
        
        public static string TabYandexCloud {
            get {
                return ResourceManager.GetString("TabYandexCloud", resourceCulture);
            }
        }
        
        public static string tAssistant {
            get {
                return ResourceManager.GetString("tAssistant", resourceCulture);
            }
        }
        
        public static string tAssistantTraining {
            get {
                return ResourceManager.GetString("tAssistantTraining", resourceCulture);
            }
        }
        
        public static string tCancel {
            get {
                return ResourceManager.GetString("tCancel", resourceCulture);
            }
        }
        
        public static string tClickImageControl {
            get {
                return ResourceManager.GetString("tClickImageControl", resourceCulture);
            }
        }
        
        public static string tClickImageScreen {
            get {
                return ResourceManager.GetString("tClickImageScreen", resourceCulture);
            }
        }
        
        public static string tClickOCRText {
            get {
                return ResourceManager.GetString("tClickOCRText", resourceCulture);
            }
        }
        
        public static string tClickUIAuto {
            get {
                return ResourceManager.GetString("tClickUIAuto", resourceCulture);
            }
        }
        
        public static string tCollectData {
            get {
                return ResourceManager.GetString("tCollectData", resourceCulture);
            }
        }
        
        public static string tColumn {
            get {
                return ResourceManager.GetString("tColumn", resourceCulture);
            }
        }
        
        public static string tColumnSelectSelector1 {
            get {
                return ResourceManager.GetString("tColumnSelectSelector1", resourceCulture);
            }
        }
        
        public static string tCopyToClipboard {
            get {
                return ResourceManager.GetString("tCopyToClipboard", resourceCulture);
            }
        }
        
        public static string tDoubleClick {
            get {
                return ResourceManager.GetString("tDoubleClick", resourceCulture);
            }
        }
        
        public static string tDragAndDrop {
            get {
                return ResourceManager.GetString("tDragAndDrop", resourceCulture);
            }
        }
        
        public static string TelegramProxyHelp1 {
            get {
                return ResourceManager.GetString("TelegramProxyHelp1", resourceCulture);
            }
        }
        
        public static string TelegramProxyHelp2 {
            get {
                return ResourceManager.GetString("TelegramProxyHelp2", resourceCulture);
            }
        }
        
        public static string text_proxy_address {
            get {
                return ResourceManager.GetString("text_proxy_address", resourceCulture);
            }
        }
        
        public static string text_proxy_password {
            get {
                return ResourceManager.GetString("text_proxy_password", resourceCulture);
            }
        }
        
        public static string text_proxy_port {
            get {
                return ResourceManager.GetString("text_proxy_port", resourceCulture);
            }
        }
        
        public static string text_proxy_username {
            get {
                return ResourceManager.GetString("text_proxy_username", resourceCulture);
            }
        }
        
        public static string tGetOCRText {
            get {
                return ResourceManager.GetString("tGetOCRText", resourceCulture);
            }
        }
        
        public static string tGetUIText {
            get {
                return ResourceManager.GetString("tGetUIText", resourceCulture);
            }
        }
        
        public static string TitleWindowUpdate {
            get {
                return ResourceManager.GetString("TitleWindowUpdate", resourceCulture);
            }
        }
        
        public static string tLaunchApp {
            get {
                return ResourceManager.GetString("tLaunchApp", resourceCulture);
            }
        }
        
        public static string tLeftClick {
            get {
                return ResourceManager.GetString("tLeftClick", resourceCulture);
            }
        }
        
        public static string tMainSelectEnd {
            get {
                return ResourceManager.GetString("tMainSelectEnd", resourceCulture);
            }
        }
        
        public static string tMainSelectIsTD {
            get {
                return ResourceManager.GetString("tMainSelectIsTD", resourceCulture);
            }
        }
        
        public static string tMainSelectSelector1 {
            get {
                return ResourceManager.GetString("tMainSelectSelector1", resourceCulture);
            }
        }
        
        public static string tMainSelectSelector1Error {
            get {
                return ResourceManager.GetString("tMainSelectSelector1Error", resourceCulture);
            }
        }
        
        public static string tMainSelectSelector2 {
            get {
                return ResourceManager.GetString("tMainSelectSelector2", resourceCulture);
            }
        }
        
        public static string tMouseOver {
            get {
                return ResourceManager.GetString("tMouseOver", resourceCulture);
            }
        }
        
        public static string torkestr_connect_connect {
            get {
                return ResourceManager.GetString("torkestr_connect_connect", resourceCulture);
            }
        }
        
        public static string torkestr_connect_disconnect {
            get {
                return ResourceManager.GetString("torkestr_connect_disconnect", resourceCulture);
            }
        }
        
        public static string torkestr_status_connected {
            get {
                return ResourceManager.GetString("torkestr_status_connected", resourceCulture);
            }
        }
        
        public static string torkestr_status_connecting {
            get {
                return ResourceManager.GetString("torkestr_status_connecting", resourceCulture);
            }
        }
        
        public static string torkestr_status_connectionfailed {
            get {
                return ResourceManager.GetString("torkestr_status_connectionfailed", resourceCulture);
            }
        }
        
        public static string torkestr_status_notconnected {
            get {
                return ResourceManager.GetString("torkestr_status_notconnected", resourceCulture);
            }
        }
        
        public static string torkestr_status_wrongrobotid {
            get {
                return ResourceManager.GetString("torkestr_status_wrongrobotid", resourceCulture);
            }
        }
        
        public static string tPasteFromClipboard {
            get {
                return ResourceManager.GetString("tPasteFromClipboard", resourceCulture);
            }
        }
        
        public static string tPressKeys {
            get {
                return ResourceManager.GetString("tPressKeys", resourceCulture);
            }
        }
        
        public static string tray_menu_about {
            get {
                return ResourceManager.GetString("tray_menu_about", resourceCulture);
            }
        }
        
        public static string tray_menu_close {
            get {
                return ResourceManager.GetString("tray_menu_close", resourceCulture);
            }
        }
        
        public static string tray_menu_log {
            get {
                return ResourceManager.GetString("tray_menu_log", resourceCulture);
            }
        }
        
        public static string tray_menu_pause {
            get {
                return ResourceManager.GetString("tray_menu_pause", resourceCulture);
            }
        }
        
        public static string tray_menu_plugins {
            get {
                return ResourceManager.GetString("tray_menu_plugins", resourceCulture);
            }
        }
        
        public static string tray_menu_plugins_chrome {
            get {
                return ResourceManager.GetString("tray_menu_plugins_chrome", resourceCulture);
            }
        }
        
        public static string tray_menu_plugins_citrix {
            get {
                return ResourceManager.GetString("tray_menu_plugins_citrix", resourceCulture);
            }
        }
        
        public static string tray_menu_plugins_edge {
            get {
                return ResourceManager.GetString("tray_menu_plugins_edge", resourceCulture);
            }
        }
        
        public static string tray_menu_plugins_firefox {
            get {
                return ResourceManager.GetString("tray_menu_plugins_firefox", resourceCulture);
            }
        }
        
        public static string tray_menu_plugins_java {
            get {
                return ResourceManager.GetString("tray_menu_plugins_java", resourceCulture);
            }
        }
        
        public static string tray_menu_plugins_opera {
            get {
                return ResourceManager.GetString("tray_menu_plugins_opera", resourceCulture);
            }
        }
        
        public static string tray_menu_plugins_rdp {
            get {
                return ResourceManager.GetString("tray_menu_plugins_rdp", resourceCulture);
            }
        }
        
        public static string tray_menu_plugins_yandex {
            get {
                return ResourceManager.GetString("tray_menu_plugins_yandex", resourceCulture);
            }
        }
        
        public static string tray_menu_register {
            get {
                return ResourceManager.GetString("tray_menu_register", resourceCulture);
            }
        }
        
        public static string tray_menu_run {
            get {
                return ResourceManager.GetString("tray_menu_run", resourceCulture);
            }
        }
        
        public static string tray_menu_scripts {
            get {
                return ResourceManager.GetString("tray_menu_scripts", resourceCulture);
            }
        }
        
        public static string tray_menu_setting {
            get {
                return ResourceManager.GetString("tray_menu_setting", resourceCulture);
            }
        }
        
        public static string tray_menu_stop {
            get {
                return ResourceManager.GetString("tray_menu_stop", resourceCulture);
            }
        }
        
        public static string tray_menu_stopforce {
            get {
                return ResourceManager.GetString("tray_menu_stopforce", resourceCulture);
            }
        }
        
        public static string tray_menu_tools {
            get {
                return ResourceManager.GetString("tray_menu_tools", resourceCulture);
            }
        }
        
        public static string tray_menu_tools_closerdp {
            get {
                return ResourceManager.GetString("tray_menu_tools_closerdp", resourceCulture);
            }
        }
        
        public static string tray_menu_tools_closerdp_tooltip {
            get {
                return ResourceManager.GetString("tray_menu_tools_closerdp_tooltip", resourceCulture);
            }
        }
        
        public static string tray_menu_tools_repairsap {
            get {
                return ResourceManager.GetString("tray_menu_tools_repairsap", resourceCulture);
            }
        }
        
        public static string tray_menu_tools_repairsap_tooltip {
            get {
                return ResourceManager.GetString("tray_menu_tools_repairsap_tooltip", resourceCulture);
            }
        }
        
        public static string tray_menu_wait {
            get {
                return ResourceManager.GetString("tray_menu_wait", resourceCulture);
            }
        }
        
        public static string tray_orkest_setting {
            get {
                return ResourceManager.GetString("tray_orkest_setting", resourceCulture);
            }
        }
        
        public static string tRightClick {
            get {
                return ResourceManager.GetString("tRightClick", resourceCulture);
            }
        }
        
        public static string tSelectTableQuestion {
            get {
                return ResourceManager.GetString("tSelectTableQuestion", resourceCulture);
            }
        }
        
        public static string tSetUIText {
            get {
                return ResourceManager.GetString("tSetUIText", resourceCulture);
            }
        }
        
        public static string tStopSave {
            get {
                return ResourceManager.GetString("tStopSave", resourceCulture);
            }
        }
        
        public static string tUndo {
            get {
                return ResourceManager.GetString("tUndo", resourceCulture);
            }
        }
        
        public static string tWaitAppearControl {
            get {
                return ResourceManager.GetString("tWaitAppearControl", resourceCulture);
            }
        }
        
        public static string tWaitDisappearControl {
            get {
                return ResourceManager.GetString("tWaitDisappearControl", resourceCulture);
            }
        }
        
        public static string VerifyMessageError {
            get {
                return ResourceManager.GetString("VerifyMessageError", resourceCulture);
            }
        }
        
        public static string VerifyMessageSuccess {
            get {
                return ResourceManager.GetString("VerifyMessageSuccess", resourceCulture);
            }
        }
        
        public static string VerifyProxyError {
            get {
                return ResourceManager.GetString("VerifyProxyError", resourceCulture);
            }
        }
        
        public static string VerifyProxySuccess {
            get {
                return ResourceManager.GetString("VerifyProxySuccess", resourceCulture);
            }
        }
        
        public static string WaitFirstTimeout {
            get {
                return ResourceManager.GetString("WaitFirstTimeout", resourceCulture);
            }
        }
        
        public static string YandexApiKey {
            get {
                return ResourceManager.GetString("YandexApiKey", resourceCulture);
            }
        }
        
        public static string YandexCloudHelp1 {
            get {
                return ResourceManager.GetString("YandexCloudHelp1", resourceCulture);
            }
        }
        
        public static string YandexCloudHelp2 {
            get {
                return ResourceManager.GetString("YandexCloudHelp2", resourceCulture);
            }
        }
        
        public static string YandexFolderId {
            get {
                return ResourceManager.GetString("YandexFolderId", resourceCulture);
            }
        }
        
        public static string YandexPassportOauthToken {
            get {
                return ResourceManager.GetString("YandexPassportOauthToken", resourceCulture);
            }
        }
        
        public static string YandexTimeout {
            get {
                return ResourceManager.GetString("YandexTimeout", resourceCulture);
            }
        }
        
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
        
        public static string СonditionCheckError {
            get {
                return ResourceManager.GetString("СonditionCheckError", resourceCulture);
            }
        }
    }
}
