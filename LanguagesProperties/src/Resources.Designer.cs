namespace Languages.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Languages.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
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
        
        public static string Add {
            get {
                return ResourceManager.GetString("Add", resourceCulture);
            }
        }
        
        public static string AddColumn {
            get {
                return ResourceManager.GetString("AddColumn", resourceCulture);
            }
        }
        
        public static string AddConnector {
            get {
                return ResourceManager.GetString("AddConnector", resourceCulture);
            }
        }
        
        public static string AddCurrentDiagramIntoProject {
            get {
                return ResourceManager.GetString("AddCurrentDiagramIntoProject", resourceCulture);
            }
        }
        
        public static string AddDiagramToLibrary {
            get {
                return ResourceManager.GetString("AddDiagramToLibrary", resourceCulture);
            }
        }
        
        public static string AddFilesAsLink {
            get {
                return ResourceManager.GetString("AddFilesAsLink", resourceCulture);
            }
        }
        
        public static string AddFromLocalSetting {
            get {
                return ResourceManager.GetString("AddFromLocalSetting", resourceCulture);
            }
        }
        
        public static string AdditionallyTitle {
            get {
                return ResourceManager.GetString("AdditionallyTitle", resourceCulture);
            }
        }
        
        public static string AddProjectMenu {
            get {
                return ResourceManager.GetString("AddProjectMenu", resourceCulture);
            }
        }
        
        public static string AddProjectToSolutionChoiceMessage {
            get {
                return ResourceManager.GetString("AddProjectToSolutionChoiceMessage", resourceCulture);
            }
        }
        
        public static string AddProjectToSolutionChoiceTitle {
            get {
                return ResourceManager.GetString("AddProjectToSolutionChoiceTitle", resourceCulture);
            }
        }
        
        public static string AddProjectToSolutionMenu {
            get {
                return ResourceManager.GetString("AddProjectToSolutionMenu", resourceCulture);
            }
        }
        
        public static string AddProperty {
            get {
                return ResourceManager.GetString("AddProperty", resourceCulture);
            }
        }
        
        public static string AddReference {
            get {
                return ResourceManager.GetString("AddReference", resourceCulture);
            }
        }
        
        public static string AddReferenceWindow {
            get {
                return ResourceManager.GetString("AddReferenceWindow", resourceCulture);
            }
        }
        
        public static string AddRow {
            get {
                return ResourceManager.GetString("AddRow", resourceCulture);
            }
        }
        
        public static string AddRowCSS {
            get {
                return ResourceManager.GetString("AddRowCSS", resourceCulture);
            }
        }
        
        public static string AddRowUI {
            get {
                return ResourceManager.GetString("AddRowUI", resourceCulture);
            }
        }
        
        public static string AddWebLinkWindowName {
            get {
                return ResourceManager.GetString("AddWebLinkWindowName", resourceCulture);
            }
        }
        
        public static string AddWebLinkWindowTitle {
            get {
                return ResourceManager.GetString("AddWebLinkWindowTitle", resourceCulture);
            }
        }
        
        public static string AddWebLinkWindowTitleEdit {
            get {
                return ResourceManager.GetString("AddWebLinkWindowTitleEdit", resourceCulture);
            }
        }
        
        public static string AddWebLinkWindowUpdateMode {
            get {
                return ResourceManager.GetString("AddWebLinkWindowUpdateMode", resourceCulture);
            }
        }
        
        public static string AddWebLinkWindowWebLink {
            get {
                return ResourceManager.GetString("AddWebLinkWindowWebLink", resourceCulture);
            }
        }
        
        public static string AddWebLinkWindowWebLinkUpdateOpenProject {
            get {
                return ResourceManager.GetString("AddWebLinkWindowWebLinkUpdateOpenProject", resourceCulture);
            }
        }
        
        public static string AddWebLinkWindowWebLinkUpdatePublish {
            get {
                return ResourceManager.GetString("AddWebLinkWindowWebLinkUpdatePublish", resourceCulture);
            }
        }
        
        public static string Aligment {
            get {
                return ResourceManager.GetString("Aligment", resourceCulture);
            }
        }
        
        public static string AlignBottomToolTip {
            get {
                return ResourceManager.GetString("AlignBottomToolTip", resourceCulture);
            }
        }
        
        public static string AlignHorizontalCenterToolTip {
            get {
                return ResourceManager.GetString("AlignHorizontalCenterToolTip", resourceCulture);
            }
        }
        
        public static string AlignLeftToolTip {
            get {
                return ResourceManager.GetString("AlignLeftToolTip", resourceCulture);
            }
        }
        
        public static string AlignRightToolTip {
            get {
                return ResourceManager.GetString("AlignRightToolTip", resourceCulture);
            }
        }
        
        public static string AlignToGrid {
            get {
                return ResourceManager.GetString("AlignToGrid", resourceCulture);
            }
        }
        
        public static string AlignToGridToolTip {
            get {
                return ResourceManager.GetString("AlignToGridToolTip", resourceCulture);
            }
        }
        
        public static string AlignToolTip {
            get {
                return ResourceManager.GetString("AlignToolTip", resourceCulture);
            }
        }
        
        public static string AlignTopToolTip {
            get {
                return ResourceManager.GetString("AlignTopToolTip", resourceCulture);
            }
        }
        
        public static string AlignVerticalCenterToolTip {
            get {
                return ResourceManager.GetString("AlignVerticalCenterToolTip", resourceCulture);
            }
        }
        
        public static string AllFiles {
            get {
                return ResourceManager.GetString("AllFiles", resourceCulture);
            }
        }
        
        public static string Alphabetical {
            get {
                return ResourceManager.GetString("Alphabetical", resourceCulture);
            }
        }
        
        public static string AlreadyRunnedCaption {
            get {
                return ResourceManager.GetString("AlreadyRunnedCaption", resourceCulture);
            }
        }
        
        public static string AlreadyRunnedText {
            get {
                return ResourceManager.GetString("AlreadyRunnedText", resourceCulture);
            }
        }
        
        public static string AlwaysShowToolTip {
            get {
                return ResourceManager.GetString("AlwaysShowToolTip", resourceCulture);
            }
        }
        
        public static string AppendToolboxFile {
            get {
                return ResourceManager.GetString("AppendToolboxFile", resourceCulture);
            }
        }
        
        public static string AreYouSureDeleteObjectFromLibrary {
            get {
                return ResourceManager.GetString("AreYouSureDeleteObjectFromLibrary", resourceCulture);
            }
        }
        
        public static string ArgsOpenProjectMessage {
            get {
                return ResourceManager.GetString("ArgsOpenProjectMessage", resourceCulture);
            }
        }
        
        public static string ArgsOpenProjectTitle {
            get {
                return ResourceManager.GetString("ArgsOpenProjectTitle", resourceCulture);
            }
        }
        
        public static string ArgumentAddRow {
            get {
                return ResourceManager.GetString("ArgumentAddRow", resourceCulture);
            }
        }
        
        public static string ArgumentCaption {
            get {
                return ResourceManager.GetString("ArgumentCaption", resourceCulture);
            }
        }
        
        public static string ArgumentCaptionDirection {
            get {
                return ResourceManager.GetString("ArgumentCaptionDirection", resourceCulture);
            }
        }
        
        public static string ArgumentCaptionExpression {
            get {
                return ResourceManager.GetString("ArgumentCaptionExpression", resourceCulture);
            }
        }
        
        public static string ArgumentCaptionName {
            get {
                return ResourceManager.GetString("ArgumentCaptionName", resourceCulture);
            }
        }
        
        public static string ArgumentCaptionNameRobot {
            get {
                return ResourceManager.GetString("ArgumentCaptionNameRobot", resourceCulture);
            }
        }
        
        public static string ArgumentCaptionRobot {
            get {
                return ResourceManager.GetString("ArgumentCaptionRobot", resourceCulture);
            }
        }
        
        public static string ArgumentCaptionType {
            get {
                return ResourceManager.GetString("ArgumentCaptionType", resourceCulture);
            }
        }
        
        public static string ArgumentDeleteRow {
            get {
                return ResourceManager.GetString("ArgumentDeleteRow", resourceCulture);
            }
        }
        
        public static string ArgumentImportArguments {
            get {
                return ResourceManager.GetString("ArgumentImportArguments", resourceCulture);
            }
        }
        
        public static string Arguments {
            get {
                return ResourceManager.GetString("Arguments", resourceCulture);
            }
        }
        
        public static string ArgumentTooltip {
            get {
                return ResourceManager.GetString("ArgumentTooltip", resourceCulture);
            }
        }
        
        public static string Arrange {
            get {
                return ResourceManager.GetString("Arrange", resourceCulture);
            }
        }
        
        public static string ArrangeToolTip {
            get {
                return ResourceManager.GetString("ArrangeToolTip", resourceCulture);
            }
        }
        
        public static string Array {
            get {
                return ResourceManager.GetString("Array", resourceCulture);
            }
        }
        
        public static string AskClearDiagram {
            get {
                return ResourceManager.GetString("AskClearDiagram", resourceCulture);
            }
        }
        
        public static string AskDeleteChat {
            get {
                return ResourceManager.GetString("AskDeleteChat", resourceCulture);
            }
        }
        
        public static string AskOpenPortDebugRemote {
            get {
                return ResourceManager.GetString("AskOpenPortDebugRemote", resourceCulture);
            }
        }
        
        public static string AskRemoveSelectedProperties {
            get {
                return ResourceManager.GetString("AskRemoveSelectedProperties", resourceCulture);
            }
        }
        
        public static string Attributes {
            get {
                return ResourceManager.GetString("Attributes", resourceCulture);
            }
        }
        
        public static string Attributes_DisplayName {
            get {
                return ResourceManager.GetString("Attributes.DisplayName", resourceCulture);
            }
        }
        
        public static string Attributes_FriendlyName {
            get {
                return ResourceManager.GetString("Attributes.FriendlyName", resourceCulture);
            }
        }
        
        public static string Attributes_Height {
            get {
                return ResourceManager.GetString("Attributes.Height", resourceCulture);
            }
        }
        
        public static string Attributes_Image {
            get {
                return ResourceManager.GetString("Attributes.Image", resourceCulture);
            }
        }
        
        public static string Attributes_Version {
            get {
                return ResourceManager.GetString("Attributes.Version", resourceCulture);
            }
        }
        
        public static string Attributes_Width {
            get {
                return ResourceManager.GetString("Attributes.Width", resourceCulture);
            }
        }
        
        public static string AutoConnectDragonBlocks {
            get {
                return ResourceManager.GetString("AutoConnectDragonBlocks", resourceCulture);
            }
        }
        
        public static string AutoConnectDragonBlocksQuation {
            get {
                return ResourceManager.GetString("AutoConnectDragonBlocksQuation", resourceCulture);
            }
        }
        
        public static string AutoConnectDragonBlocksToolTip {
            get {
                return ResourceManager.GetString("AutoConnectDragonBlocksToolTip", resourceCulture);
            }
        }
        
        public static string AutoIncrementVersionOnPublic {
            get {
                return ResourceManager.GetString("AutoIncrementVersionOnPublic", resourceCulture);
            }
        }
        
        public static string AutoIncrementVersionOnPublicToolTip {
            get {
                return ResourceManager.GetString("AutoIncrementVersionOnPublicToolTip", resourceCulture);
            }
        }
        
        public static string AutoPlacementBlocks {
            get {
                return ResourceManager.GetString("AutoPlacementBlocks", resourceCulture);
            }
        }
        
        public static string AutoPlacementBlocksQuation {
            get {
                return ResourceManager.GetString("AutoPlacementBlocksQuation", resourceCulture);
            }
        }
        
        public static string AutoPlacementBlocksToolTip {
            get {
                return ResourceManager.GetString("AutoPlacementBlocksToolTip", resourceCulture);
            }
        }
        
        public static string AutoSaveRecoveryQuestion {
            get {
                return ResourceManager.GetString("AutoSaveRecoveryQuestion", resourceCulture);
            }
        }
        
        public static string AutoScrollList {
            get {
                return ResourceManager.GetString("AutoScrollList", resourceCulture);
            }
        }
        
        public static string AutoUpdate {
            get {
                return ResourceManager.GetString("AutoUpdate", resourceCulture);
            }
        }
        
        public static string Backward {
            get {
                return ResourceManager.GetString("Backward", resourceCulture);
            }
        }
        
        public static string BackwardToolTip {
            get {
                return ResourceManager.GetString("BackwardToolTip", resourceCulture);
            }
        }
        
        public static string BadFile {
            get {
                return ResourceManager.GetString("BadFile", resourceCulture);
            }
        }
        
        public static string Blocks {
            get {
                return ResourceManager.GetString("Blocks", resourceCulture);
            }
        }
        
        public static string Breakpoint {
            get {
                return ResourceManager.GetString("Breakpoint", resourceCulture);
            }
        }
        
        public static string BreakpointMenu {
            get {
                return ResourceManager.GetString("BreakpointMenu", resourceCulture);
            }
        }
        
        public static string BreakpointToolTip {
            get {
                return ResourceManager.GetString("BreakpointToolTip", resourceCulture);
            }
        }
        
        public static string BringForward {
            get {
                return ResourceManager.GetString("BringForward", resourceCulture);
            }
        }
        
        public static string BringToFront {
            get {
                return ResourceManager.GetString("BringToFront", resourceCulture);
            }
        }
        
        public static string Browse {
            get {
                return ResourceManager.GetString("Browse", resourceCulture);
            }
        }
        
        public static string ButExecute {
            get {
                return ResourceManager.GetString("ButExecute", resourceCulture);
            }
        }
        
        public static string ButLocalModeToolTip {
            get {
                return ResourceManager.GetString("ButLocalModeToolTip", resourceCulture);
            }
        }
        
        public static string ButRemoteModeToolTip {
            get {
                return ResourceManager.GetString("ButRemoteModeToolTip", resourceCulture);
            }
        }
        
        public static string ButScriptGenerator {
            get {
                return ResourceManager.GetString("ButScriptGenerator", resourceCulture);
            }
        }
        
        public static string ButSend {
            get {
                return ResourceManager.GetString("ButSend", resourceCulture);
            }
        }
        
        public static string ButtonClose {
            get {
                return ResourceManager.GetString("ButtonClose", resourceCulture);
            }
        }
        
        public static string ButtonDebug {
            get {
                return ResourceManager.GetString("ButtonDebug", resourceCulture);
            }
        }
        
        public static string ButtonDebugActiveBlock {
            get {
                return ResourceManager.GetString("ButtonDebugActiveBlock", resourceCulture);
            }
        }
        
        public static string ButtonDebugActiveDiagram {
            get {
                return ResourceManager.GetString("ButtonDebugActiveDiagram", resourceCulture);
            }
        }
        
        public static string ButtonDebugStepIntoBlock {
            get {
                return ResourceManager.GetString("ButtonDebugStepIntoBlock", resourceCulture);
            }
        }
        
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        public static string Capture {
            get {
                return ResourceManager.GetString("Capture", resourceCulture);
            }
        }
        
        public static string CaptureBreak {
            get {
                return ResourceManager.GetString("CaptureBreak", resourceCulture);
            }
        }
        
        public static string CaptureChrome {
            get {
                return ResourceManager.GetString("CaptureChrome", resourceCulture);
            }
        }
        
        public static string CaptureCV {
            get {
                return ResourceManager.GetString("CaptureCV", resourceCulture);
            }
        }
        
        public static string CaptureDefault {
            get {
                return ResourceManager.GetString("CaptureDefault", resourceCulture);
            }
        }
        
        public static string CaptureIE {
            get {
                return ResourceManager.GetString("CaptureIE", resourceCulture);
            }
        }
        
        public static string CaptureImage {
            get {
                return ResourceManager.GetString("CaptureImage", resourceCulture);
            }
        }
        
        public static string CaptureJava {
            get {
                return ResourceManager.GetString("CaptureJava", resourceCulture);
            }
        }
        
        public static string CaptureOCR {
            get {
                return ResourceManager.GetString("CaptureOCR", resourceCulture);
            }
        }
        
        public static string CaptureRDP {
            get {
                return ResourceManager.GetString("CaptureRDP", resourceCulture);
            }
        }
        
        public static string CaptureSAP {
            get {
                return ResourceManager.GetString("CaptureSAP", resourceCulture);
            }
        }
        
        public static string CaptureTitle {
            get {
                return ResourceManager.GetString("CaptureTitle", resourceCulture);
            }
        }
        
        public static string CaptureToolTip {
            get {
                return ResourceManager.GetString("CaptureToolTip", resourceCulture);
            }
        }
        
        public static string Categorized {
            get {
                return ResourceManager.GetString("Categorized", resourceCulture);
            }
        }
        
        public static string Category {
            get {
                return ResourceManager.GetString("Category", resourceCulture);
            }
        }
        
        public static string CategoryCustomProperties {
            get {
                return ResourceManager.GetString("CategoryCustomProperties", resourceCulture);
            }
        }
        
        public static string CategoryErrorProcessing {
            get {
                return ResourceManager.GetString("CategoryErrorProcessing", resourceCulture);
            }
        }
        
        public static string CategoryMainProperties {
            get {
                return ResourceManager.GetString("CategoryMainProperties", resourceCulture);
            }
        }
        
        public static string CategoryOutput {
            get {
                return ResourceManager.GetString("CategoryOutput", resourceCulture);
            }
        }
        
        public static string CertConnection {
            get {
                return ResourceManager.GetString("CertConnection", resourceCulture);
            }
        }
        
        public static string ChangeColumnColumn1 {
            get {
                return ResourceManager.GetString("ChangeColumnColumn1", resourceCulture);
            }
        }
        
        public static string ChangeColumnColumn2 {
            get {
                return ResourceManager.GetString("ChangeColumnColumn2", resourceCulture);
            }
        }
        
        public static string ChangeColumnTypes {
            get {
                return ResourceManager.GetString("ChangeColumnTypes", resourceCulture);
            }
        }
        
        public static string CheckBlockVersionMessage {
            get {
                return ResourceManager.GetString("CheckBlockVersionMessage", resourceCulture);
            }
        }
        
        public static string CheckReplaceBlock {
            get {
                return ResourceManager.GetString("CheckReplaceBlock", resourceCulture);
            }
        }
        
        public static string Clear {
            get {
                return ResourceManager.GetString("Clear", resourceCulture);
            }
        }
        
        public static string ClearDiagram {
            get {
                return ResourceManager.GetString("ClearDiagram", resourceCulture);
            }
        }
        
        public static string ClearDiagramError {
            get {
                return ResourceManager.GetString("ClearDiagramError", resourceCulture);
            }
        }
        
        public static string ClearToolTip {
            get {
                return ResourceManager.GetString("ClearToolTip", resourceCulture);
            }
        }
        
        public static string ClickFindBlocksType {
            get {
                return ResourceManager.GetString("ClickFindBlocksType", resourceCulture);
            }
        }
        
        public static string ClickItemToSeeDescription {
            get {
                return ResourceManager.GetString("ClickItemToSeeDescription", resourceCulture);
            }
        }
        
        public static string ClickLink {
            get {
                return ResourceManager.GetString("ClickLink", resourceCulture);
            }
        }
        
        public static string ClickOCRText {
            get {
                return ResourceManager.GetString("ClickOCRText", resourceCulture);
            }
        }
        
        public static string ClickOCRTextToolTip {
            get {
                return ResourceManager.GetString("ClickOCRTextToolTip", resourceCulture);
            }
        }
        
        public static string ClickPropertyForView {
            get {
                return ResourceManager.GetString("ClickPropertyForView", resourceCulture);
            }
        }
        
        public static string ClickToChange {
            get {
                return ResourceManager.GetString("ClickToChange", resourceCulture);
            }
        }
        
        public static string ClickToOpen {
            get {
                return ResourceManager.GetString("ClickToOpen", resourceCulture);
            }
        }
        
        public static string ClickToSetNewImage {
            get {
                return ResourceManager.GetString("ClickToSetNewImage", resourceCulture);
            }
        }
        
        public static string ClickToView {
            get {
                return ResourceManager.GetString("ClickToView", resourceCulture);
            }
        }
        
        public static string ClipboardInvalidData {
            get {
                return ResourceManager.GetString("ClipboardInvalidData", resourceCulture);
            }
        }
        
        public static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }
        
        public static string Code {
            get {
                return ResourceManager.GetString("Code", resourceCulture);
            }
        }
        
        public static string CollapsedBlockHidden {
            get {
                return ResourceManager.GetString("CollapsedBlockHidden", resourceCulture);
            }
        }
        
        public static string CollapsedBlocks {
            get {
                return ResourceManager.GetString("CollapsedBlocks", resourceCulture);
            }
        }
        
        public static string CollapsedBlockVisible {
            get {
                return ResourceManager.GetString("CollapsedBlockVisible", resourceCulture);
            }
        }
        
        public static string CommentOptional {
            get {
                return ResourceManager.GetString("CommentOptional", resourceCulture);
            }
        }
        
        public static string Compilation {
            get {
                return ResourceManager.GetString("Compilation", resourceCulture);
            }
        }
        
        public static string CompileCode {
            get {
                return ResourceManager.GetString("CompileCode", resourceCulture);
            }
        }
        
        public static string CompileConfigSuccess {
            get {
                return ResourceManager.GetString("CompileConfigSuccess", resourceCulture);
            }
        }
        
        public static string CompileEnd {
            get {
                return ResourceManager.GetString("CompileEnd", resourceCulture);
            }
        }
        
        public static string CompileError {
            get {
                return ResourceManager.GetString("CompileError", resourceCulture);
            }
        }
        
        public static string CompileInvokeCodeBlocks {
            get {
                return ResourceManager.GetString("CompileInvokeCodeBlocks", resourceCulture);
            }
        }
        
        public static string CompileInvokeCodeBlocksAfterClose {
            get {
                return ResourceManager.GetString("CompileInvokeCodeBlocksAfterClose", resourceCulture);
            }
        }
        
        public static string CompileInvokeCodeBlocksAfterCloseToolTip {
            get {
                return ResourceManager.GetString("CompileInvokeCodeBlocksAfterCloseToolTip", resourceCulture);
            }
        }
        
        public static string CompileInvokeCodeBlocksAnswer1 {
            get {
                return ResourceManager.GetString("CompileInvokeCodeBlocksAnswer1", resourceCulture);
            }
        }
        
        public static string CompileInvokeCodeBlocksAnswer2 {
            get {
                return ResourceManager.GetString("CompileInvokeCodeBlocksAnswer2", resourceCulture);
            }
        }
        
        public static string CompileInvokeCodeBlocksCount {
            get {
                return ResourceManager.GetString("CompileInvokeCodeBlocksCount", resourceCulture);
            }
        }
        
        public static string CompileInvokeCodeBlocksEnd {
            get {
                return ResourceManager.GetString("CompileInvokeCodeBlocksEnd", resourceCulture);
            }
        }
        
        public static string CompileInvokeCodeBlocksStart {
            get {
                return ResourceManager.GetString("CompileInvokeCodeBlocksStart", resourceCulture);
            }
        }
        
        public static string CompileInvokeCodeBlocksToolTip {
            get {
                return ResourceManager.GetString("CompileInvokeCodeBlocksToolTip", resourceCulture);
            }
        }
        
        public static string CompileStart {
            get {
                return ResourceManager.GetString("CompileStart", resourceCulture);
            }
        }
        
        public static string ConfigureNewProject {
            get {
                return ResourceManager.GetString("ConfigureNewProject", resourceCulture);
            }
        }
        
        public static string ConfirmDeleteAll {
            get {
                return ResourceManager.GetString("ConfirmDeleteAll", resourceCulture);
            }
        }
        
        public static string ConfirmOpenFile {
            get {
                return ResourceManager.GetString("ConfirmOpenFile", resourceCulture);
            }
        }
        
        public static string ConfirmSaveChanged {
            get {
                return ResourceManager.GetString("ConfirmSaveChanged", resourceCulture);
            }
        }
        
        public static string Console {
            get {
                return ResourceManager.GetString("Console", resourceCulture);
            }
        }
        
        public static string ConsoleExecuteCommandError {
            get {
                return ResourceManager.GetString("ConsoleExecuteCommandError", resourceCulture);
            }
        }
        
        public static string ConsoleLocalMode {
            get {
                return ResourceManager.GetString("ConsoleLocalMode", resourceCulture);
            }
        }
        
        public static string ConsoleRemoteMode {
            get {
                return ResourceManager.GetString("ConsoleRemoteMode", resourceCulture);
            }
        }
        
        public static string ContainerCaptionIsClearMessage {
            get {
                return ResourceManager.GetString("ContainerCaptionIsClearMessage", resourceCulture);
            }
        }
        
        public static string ContainerCaptionIsClearTitle {
            get {
                return ResourceManager.GetString("ContainerCaptionIsClearTitle", resourceCulture);
            }
        }
        
        public static string ContainerNotWorkOpenDiagramMessage {
            get {
                return ResourceManager.GetString("ContainerNotWorkOpenDiagramMessage", resourceCulture);
            }
        }
        
        public static string ContainerNotWorkOpenDiagramTitle {
            get {
                return ResourceManager.GetString("ContainerNotWorkOpenDiagramTitle", resourceCulture);
            }
        }
        
        public static string ContainerNotWorkOpenInvokeMessage {
            get {
                return ResourceManager.GetString("ContainerNotWorkOpenInvokeMessage", resourceCulture);
            }
        }
        
        public static string ContainerNotWorkOpenInvokeTitle {
            get {
                return ResourceManager.GetString("ContainerNotWorkOpenInvokeTitle", resourceCulture);
            }
        }
        
        public static string ConvertProcessErrorInMore1 {
            get {
                return ResourceManager.GetString("ConvertProcessErrorInMore1", resourceCulture);
            }
        }
        
        public static string ConvertProcessErrorInZero {
            get {
                return ResourceManager.GetString("ConvertProcessErrorInZero", resourceCulture);
            }
        }
        
        public static string ConvertProcessErrorOutMore1 {
            get {
                return ResourceManager.GetString("ConvertProcessErrorOutMore1", resourceCulture);
            }
        }
        
        public static string ConvertProcessErrorOutZero {
            get {
                return ResourceManager.GetString("ConvertProcessErrorOutZero", resourceCulture);
            }
        }
        
        public static string ConvertToProcess {
            get {
                return ResourceManager.GetString("ConvertToProcess", resourceCulture);
            }
        }
        
        public static string ConvertToPSButton {
            get {
                return ResourceManager.GetString("ConvertToPSButton", resourceCulture);
            }
        }
        
        public static string ConvertToPSCaption {
            get {
                return ResourceManager.GetString("ConvertToPSCaption", resourceCulture);
            }
        }
        
        public static string ConvertToPSHelp1 {
            get {
                return ResourceManager.GetString("ConvertToPSHelp1", resourceCulture);
            }
        }
        
        public static string ConvertToPSHelp2 {
            get {
                return ResourceManager.GetString("ConvertToPSHelp2", resourceCulture);
            }
        }
        
        public static string Copy {
            get {
                return ResourceManager.GetString("Copy", resourceCulture);
            }
        }
        
        public static string CopyID {
            get {
                return ResourceManager.GetString("CopyID", resourceCulture);
            }
        }
        
        public static string CopyMenu {
            get {
                return ResourceManager.GetString("CopyMenu", resourceCulture);
            }
        }
        
        public static string CopyToClipboard {
            get {
                return ResourceManager.GetString("CopyToClipboard", resourceCulture);
            }
        }
        
        public static string CopyToClipboardToolTip {
            get {
                return ResourceManager.GetString("CopyToClipboardToolTip", resourceCulture);
            }
        }
        
        public static string CopyToolTip {
            get {
                return ResourceManager.GetString("CopyToolTip", resourceCulture);
            }
        }
        
        public static string CorrectBlockNames {
            get {
                return ResourceManager.GetString("CorrectBlockNames", resourceCulture);
            }
        }
        
        public static string CorrectNamesWarning {
            get {
                return ResourceManager.GetString("CorrectNamesWarning", resourceCulture);
            }
        }
        
        public static string CorrectPathLinks {
            get {
                return ResourceManager.GetString("CorrectPathLinks", resourceCulture);
            }
        }
        
        public static string Create {
            get {
                return ResourceManager.GetString("Create", resourceCulture);
            }
        }
        
        public static string CreateFileArgs {
            get {
                return ResourceManager.GetString("CreateFileArgs", resourceCulture);
            }
        }
        
        public static string CreateNewChat {
            get {
                return ResourceManager.GetString("CreateNewChat", resourceCulture);
            }
        }
        
        public static string CreateProjectCreateDirectory {
            get {
                return ResourceManager.GetString("CreateProjectCreateDirectory", resourceCulture);
            }
        }
        
        public static string CreateProjectLocation {
            get {
                return ResourceManager.GetString("CreateProjectLocation", resourceCulture);
            }
        }
        
        public static string CreateProjectLocationHelp {
            get {
                return ResourceManager.GetString("CreateProjectLocationHelp", resourceCulture);
            }
        }
        
        public static string CreateProjectProjectName {
            get {
                return ResourceManager.GetString("CreateProjectProjectName", resourceCulture);
            }
        }
        
        public static string CreateProjectTitle {
            get {
                return ResourceManager.GetString("CreateProjectTitle", resourceCulture);
            }
        }
        
        public static string CreateSolutionMenu {
            get {
                return ResourceManager.GetString("CreateSolutionMenu", resourceCulture);
            }
        }
        
        public static string CreateVariable {
            get {
                return ResourceManager.GetString("CreateVariable", resourceCulture);
            }
        }
        
        public static string CreateWithAI {
            get {
                return ResourceManager.GetString("CreateWithAI", resourceCulture);
            }
        }
        
        public static string CreateWithBlank {
            get {
                return ResourceManager.GetString("CreateWithBlank", resourceCulture);
            }
        }
        
        public static string CreateWithBluePrism {
            get {
                return ResourceManager.GetString("CreateWithBluePrism", resourceCulture);
            }
        }
        
        public static string CreateWithCaption {
            get {
                return ResourceManager.GetString("CreateWithCaption", resourceCulture);
            }
        }
        
        public static string CreateWithFramework {
            get {
                return ResourceManager.GetString("CreateWithFramework", resourceCulture);
            }
        }
        
        public static string CreateWithUIPath {
            get {
                return ResourceManager.GetString("CreateWithUIPath", resourceCulture);
            }
        }
        
        public static string CSName {
            get {
                return ResourceManager.GetString("CSName", resourceCulture);
            }
        }
        
        public static string CurrentValue {
            get {
                return ResourceManager.GetString("CurrentValue", resourceCulture);
            }
        }
        
        public static string Cut {
            get {
                return ResourceManager.GetString("Cut", resourceCulture);
            }
        }
        
        public static string CutMenu {
            get {
                return ResourceManager.GetString("CutMenu", resourceCulture);
            }
        }
        
        public static string CutToolTip {
            get {
                return ResourceManager.GetString("CutToolTip", resourceCulture);
            }
        }
        
        public static string DataTable {
            get {
                return ResourceManager.GetString("DataTable", resourceCulture);
            }
        }
        
        public static string DataTableCsvFiles {
            get {
                return ResourceManager.GetString("DataTableCsvFiles", resourceCulture);
            }
        }
        
        public static string DataTableXlsxFiles {
            get {
                return ResourceManager.GetString("DataTableXlsxFiles", resourceCulture);
            }
        }
        
        public static string DateTime {
            get {
                return ResourceManager.GetString("DateTime", resourceCulture);
            }
        }
        
        public static string Debug {
            get {
                return ResourceManager.GetString("Debug", resourceCulture);
            }
        }
        
        public static string DebugActiveBlockText {
            get {
                return ResourceManager.GetString("DebugActiveBlockText", resourceCulture);
            }
        }
        
        public static string DebugActiveDiagramText {
            get {
                return ResourceManager.GetString("DebugActiveDiagramText", resourceCulture);
            }
        }
        
        public static string DebuggingSettings {
            get {
                return ResourceManager.GetString("DebuggingSettings", resourceCulture);
            }
        }
        
        public static string DebuggingSettingsHelp {
            get {
                return ResourceManager.GetString("DebuggingSettingsHelp", resourceCulture);
            }
        }
        
        public static string DebugLocal {
            get {
                return ResourceManager.GetString("DebugLocal", resourceCulture);
            }
        }
        
        public static string DebugRemote {
            get {
                return ResourceManager.GetString("DebugRemote", resourceCulture);
            }
        }
        
        public static string DebugRemoteColumnFavoriteTooltip {
            get {
                return ResourceManager.GetString("DebugRemoteColumnFavoriteTooltip", resourceCulture);
            }
        }
        
        public static string DebugRemoteColumnIP {
            get {
                return ResourceManager.GetString("DebugRemoteColumnIP", resourceCulture);
            }
        }
        
        public static string DebugRemoteColumnName {
            get {
                return ResourceManager.GetString("DebugRemoteColumnName", resourceCulture);
            }
        }
        
        public static string DebugRemoteColumnRemoveTooltip {
            get {
                return ResourceManager.GetString("DebugRemoteColumnRemoveTooltip", resourceCulture);
            }
        }
        
        public static string DebugRemoteColumnScreenTooltip {
            get {
                return ResourceManager.GetString("DebugRemoteColumnScreenTooltip", resourceCulture);
            }
        }
        
        public static string DebugRemoteColumnStatus {
            get {
                return ResourceManager.GetString("DebugRemoteColumnStatus", resourceCulture);
            }
        }
        
        public static string DebugRemoteIncorrectMode {
            get {
                return ResourceManager.GetString("DebugRemoteIncorrectMode", resourceCulture);
            }
        }
        
        public static string DebugRemoteNeedRestart {
            get {
                return ResourceManager.GetString("DebugRemoteNeedRestart", resourceCulture);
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
        
        public static string DebugRemoteRemoveQuestion {
            get {
                return ResourceManager.GetString("DebugRemoteRemoveQuestion", resourceCulture);
            }
        }
        
        public static string DebugRemoteServerNotFoundDefaultClient {
            get {
                return ResourceManager.GetString("DebugRemoteServerNotFoundDefaultClient", resourceCulture);
            }
        }
        
        public static string DebugRemoteServerNotStart {
            get {
                return ResourceManager.GetString("DebugRemoteServerNotStart", resourceCulture);
            }
        }
        
        public static string DebugRemoteServerSelectDefaultClient {
            get {
                return ResourceManager.GetString("DebugRemoteServerSelectDefaultClient", resourceCulture);
            }
        }
        
        public static string DebugRemoteServerSessionsZero {
            get {
                return ResourceManager.GetString("DebugRemoteServerSessionsZero", resourceCulture);
            }
        }
        
        public static string DebugRemoteSettingTooltip {
            get {
                return ResourceManager.GetString("DebugRemoteSettingTooltip", resourceCulture);
            }
        }
        
        public static string DebugRemoteStart {
            get {
                return ResourceManager.GetString("DebugRemoteStart", resourceCulture);
            }
        }
        
        public static string DebugRemoteTitle {
            get {
                return ResourceManager.GetString("DebugRemoteTitle", resourceCulture);
            }
        }
        
        public static string DebugStepIntoBlockText {
            get {
                return ResourceManager.GetString("DebugStepIntoBlockText", resourceCulture);
            }
        }
        
        public static string DebugTitle {
            get {
                return ResourceManager.GetString("DebugTitle", resourceCulture);
            }
        }
        
        public static string DebugToolTip {
            get {
                return ResourceManager.GetString("DebugToolTip", resourceCulture);
            }
        }
        
        public static string DefaultValue {
            get {
                return ResourceManager.GetString("DefaultValue", resourceCulture);
            }
        }
        
        public static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        public static string DeleteAll {
            get {
                return ResourceManager.GetString("DeleteAll", resourceCulture);
            }
        }
        
        public static string DeleteAllBlocks {
            get {
                return ResourceManager.GetString("DeleteAllBlocks", resourceCulture);
            }
        }
        
        public static string DeleteAllBreakpoints {
            get {
                return ResourceManager.GetString("DeleteAllBreakpoints", resourceCulture);
            }
        }
        
        public static string DeleteAllSetting {
            get {
                return ResourceManager.GetString("DeleteAllSetting", resourceCulture);
            }
        }
        
        public static string DeleteBlock {
            get {
                return ResourceManager.GetString("DeleteBlock", resourceCulture);
            }
        }
        
        public static string DeleteCollapsedBlocksAsk {
            get {
                return ResourceManager.GetString("DeleteCollapsedBlocksAsk", resourceCulture);
            }
        }
        
        public static string DeleteColumn {
            get {
                return ResourceManager.GetString("DeleteColumn", resourceCulture);
            }
        }
        
        public static string DeleteCurrentDiagramFromProject {
            get {
                return ResourceManager.GetString("DeleteCurrentDiagramFromProject", resourceCulture);
            }
        }
        
        public static string DeleteDiagramFromProjectMessage {
            get {
                return ResourceManager.GetString("DeleteDiagramFromProjectMessage", resourceCulture);
            }
        }
        
        public static string DeleteFolder {
            get {
                return ResourceManager.GetString("DeleteFolder", resourceCulture);
            }
        }
        
        public static string DeleteMenu {
            get {
                return ResourceManager.GetString("DeleteMenu", resourceCulture);
            }
        }
        
        public static string DeleteObject {
            get {
                return ResourceManager.GetString("DeleteObject", resourceCulture);
            }
        }
        
        public static string DeleteProperty {
            get {
                return ResourceManager.GetString("DeleteProperty", resourceCulture);
            }
        }
        
        public static string DeleteRow {
            get {
                return ResourceManager.GetString("DeleteRow", resourceCulture);
            }
        }
        
        public static string DeleteSelector {
            get {
                return ResourceManager.GetString("DeleteSelector", resourceCulture);
            }
        }
        
        public static string DeleteToolTip {
            get {
                return ResourceManager.GetString("DeleteToolTip", resourceCulture);
            }
        }
        
        public static string DeleteUnusedImages {
            get {
                return ResourceManager.GetString("DeleteUnusedImages", resourceCulture);
            }
        }
        
        public static string DeleteUnusedImagesToolTip {
            get {
                return ResourceManager.GetString("DeleteUnusedImagesToolTip", resourceCulture);
            }
        }
        
        public static string DeleteUnusedVariable {
            get {
                return ResourceManager.GetString("DeleteUnusedVariable", resourceCulture);
            }
        }
        
        public static string DeleteUnusedVariableToolTip {
            get {
                return ResourceManager.GetString("DeleteUnusedVariableToolTip", resourceCulture);
            }
        }
        
        public static string DeleteVariable {
            get {
                return ResourceManager.GetString("DeleteVariable", resourceCulture);
            }
        }
        
        public static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }
        
        public static string Develop {
            get {
                return ResourceManager.GetString("Develop", resourceCulture);
            }
        }
        
        public static string Diagram {
            get {
                return ResourceManager.GetString("Diagram", resourceCulture);
            }
        }
        
        public static string DiagramDesigner {
            get {
                return ResourceManager.GetString("DiagramDesigner", resourceCulture);
            }
        }
        
        public static string DiagramFiles {
            get {
                return ResourceManager.GetString("DiagramFiles", resourceCulture);
            }
        }
        
        public static string DiagramNotFoundCount {
            get {
                return ResourceManager.GetString("DiagramNotFoundCount", resourceCulture);
            }
        }
        
        public static string Diagrams {
            get {
                return ResourceManager.GetString("Diagrams", resourceCulture);
            }
        }
        
        public static string DifferentVersionItem {
            get {
                return ResourceManager.GetString("DifferentVersionItem", resourceCulture);
            }
        }
        
        public static string Direction {
            get {
                return ResourceManager.GetString("Direction", resourceCulture);
            }
        }
        
        public static string DirectoryAlreadyExists {
            get {
                return ResourceManager.GetString("DirectoryAlreadyExists", resourceCulture);
            }
        }
        
        public static string DistributeHorizontally {
            get {
                return ResourceManager.GetString("DistributeHorizontally", resourceCulture);
            }
        }
        
        public static string DistributeHorizontallyToolTip {
            get {
                return ResourceManager.GetString("DistributeHorizontallyToolTip", resourceCulture);
            }
        }
        
        public static string DistributeVertically {
            get {
                return ResourceManager.GetString("DistributeVertically", resourceCulture);
            }
        }
        
        public static string DistributeVerticallyToolTip {
            get {
                return ResourceManager.GetString("DistributeVerticallyToolTip", resourceCulture);
            }
        }
        
        public static string DoNotStopDebugUntilStopBut {
            get {
                return ResourceManager.GetString("DoNotStopDebugUntilStopBut", resourceCulture);
            }
        }
        
        public static string DoNotStopDebugUntilStopButTooltip {
            get {
                return ResourceManager.GetString("DoNotStopDebugUntilStopButTooltip", resourceCulture);
            }
        }
        
        public static string DontLoaded {
            get {
                return ResourceManager.GetString("DontLoaded", resourceCulture);
            }
        }
        
        public static string DopName {
            get {
                return ResourceManager.GetString("DopName", resourceCulture);
            }
        }
        
        public static string DopValue {
            get {
                return ResourceManager.GetString("DopValue", resourceCulture);
            }
        }
        
        public static string DoubleClickToAddDiagramVariableToExpression {
            get {
                return ResourceManager.GetString("DoubleClickToAddDiagramVariableToExpression", resourceCulture);
            }
        }
        
        public static string DoubleClickToInsert {
            get {
                return ResourceManager.GetString("DoubleClickToInsert", resourceCulture);
            }
        }
        
        public static string DoubleClickToInsertConsole {
            get {
                return ResourceManager.GetString("DoubleClickToInsertConsole", resourceCulture);
            }
        }
        
        public static string DublicateProperties {
            get {
                return ResourceManager.GetString("DublicateProperties", resourceCulture);
            }
        }
        
        public static string DuplicatesNameMessage {
            get {
                return ResourceManager.GetString("DuplicatesNameMessage", resourceCulture);
            }
        }
        
        public static string Edit {
            get {
                return ResourceManager.GetString("Edit", resourceCulture);
            }
        }
        
        public static string EditDescriptionItem {
            get {
                return ResourceManager.GetString("EditDescriptionItem", resourceCulture);
            }
        }
        
        public static string EditDescriptionItemMenu {
            get {
                return ResourceManager.GetString("EditDescriptionItemMenu", resourceCulture);
            }
        }
        
        public static string EditExpression {
            get {
                return ResourceManager.GetString("EditExpression", resourceCulture);
            }
        }
        
        public static string EditImage {
            get {
                return ResourceManager.GetString("EditImage", resourceCulture);
            }
        }
        
        public static string EditorCSharp {
            get {
                return ResourceManager.GetString("EditorCSharp", resourceCulture);
            }
        }
        
        public static string EditorJavaScript {
            get {
                return ResourceManager.GetString("EditorJavaScript", resourceCulture);
            }
        }
        
        public static string EditorPython {
            get {
                return ResourceManager.GetString("EditorPython", resourceCulture);
            }
        }
        
        public static string EditorVB {
            get {
                return ResourceManager.GetString("EditorVB", resourceCulture);
            }
        }
        
        public static string EditSelector {
            get {
                return ResourceManager.GetString("EditSelector", resourceCulture);
            }
        }
        
        public static string EmptyNameMessage {
            get {
                return ResourceManager.GetString("EmptyNameMessage", resourceCulture);
            }
        }
        
        public static string Enable {
            get {
                return ResourceManager.GetString("Enable", resourceCulture);
            }
        }
        
        public static string EnabledItem {
            get {
                return ResourceManager.GetString("EnabledItem", resourceCulture);
            }
        }
        
        public static string EnabledItemMenu {
            get {
                return ResourceManager.GetString("EnabledItemMenu", resourceCulture);
            }
        }
        
        public static string EnterNewColumnName {
            get {
                return ResourceManager.GetString("EnterNewColumnName", resourceCulture);
            }
        }
        
        public static string EnterNewDiagramTemplateName {
            get {
                return ResourceManager.GetString("EnterNewDiagramTemplateName", resourceCulture);
            }
        }
        
        public static string EnterNewFolderName {
            get {
                return ResourceManager.GetString("EnterNewFolderName", resourceCulture);
            }
        }
        
        public static string EnterReferenceName {
            get {
                return ResourceManager.GetString("EnterReferenceName", resourceCulture);
            }
        }
        
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        public static string ErrorFileOrDirectoryNotFound {
            get {
                return ResourceManager.GetString("ErrorFileOrDirectoryNotFound", resourceCulture);
            }
        }
        
        public static string ErrorImport {
            get {
                return ResourceManager.GetString("ErrorImport", resourceCulture);
            }
        }
        
        public static string ErrorImportMessage {
            get {
                return ResourceManager.GetString("ErrorImportMessage", resourceCulture);
            }
        }
        
        public static string ErrorLoadDiagram {
            get {
                return ResourceManager.GetString("ErrorLoadDiagram", resourceCulture);
            }
        }
        
        public static string ErrorLoadDiagramWrongVersion {
            get {
                return ResourceManager.GetString("ErrorLoadDiagramWrongVersion", resourceCulture);
            }
        }
        
        public static string ErrorLoadMyBlocks {
            get {
                return ResourceManager.GetString("ErrorLoadMyBlocks", resourceCulture);
            }
        }
        
        public static string ErrorsNotFound {
            get {
                return ResourceManager.GetString("ErrorsNotFound", resourceCulture);
            }
        }
        
        public static string ExampleScript {
            get {
                return ResourceManager.GetString("ExampleScript", resourceCulture);
            }
        }
        
        public static string ExportToFile {
            get {
                return ResourceManager.GetString("ExportToFile", resourceCulture);
            }
        }
        
        public static string Expression {
            get {
                return ResourceManager.GetString("Expression", resourceCulture);
            }
        }
        
        public static string ExpressionOnPauseToolTip {
            get {
                return ResourceManager.GetString("ExpressionOnPauseToolTip", resourceCulture);
            }
        }
        
        public static string ExpressionWindowUseOwner {
            get {
                return ResourceManager.GetString("ExpressionWindowUseOwner", resourceCulture);
            }
        }
        
        public static string ExpressionWindowUseOwnerToolTip {
            get {
                return ResourceManager.GetString("ExpressionWindowUseOwnerToolTip", resourceCulture);
            }
        }
        
        public static string ExtractByTemplate {
            get {
                return ResourceManager.GetString("ExtractByTemplate", resourceCulture);
            }
        }
        
        public static string ExtractByTemplate1 {
            get {
                return ResourceManager.GetString("ExtractByTemplate1", resourceCulture);
            }
        }
        
        public static string ExtractByTemplateToolTip {
            get {
                return ResourceManager.GetString("ExtractByTemplateToolTip", resourceCulture);
            }
        }
        
        public static string False {
            get {
                return ResourceManager.GetString("False", resourceCulture);
            }
        }
        
        public static string FeedbackReasonCaption {
            get {
                return ResourceManager.GetString("FeedbackReasonCaption", resourceCulture);
            }
        }
        
        public static string FeedbackReasonValue1 {
            get {
                return ResourceManager.GetString("FeedbackReasonValue1", resourceCulture);
            }
        }
        
        public static string FeedbackReasonValue2 {
            get {
                return ResourceManager.GetString("FeedbackReasonValue2", resourceCulture);
            }
        }
        
        public static string FeedbackReasonValue3 {
            get {
                return ResourceManager.GetString("FeedbackReasonValue3", resourceCulture);
            }
        }
        
        public static string File {
            get {
                return ResourceManager.GetString("File", resourceCulture);
            }
        }
        
        public static string FileArgsHelp {
            get {
                return ResourceManager.GetString("FileArgsHelp", resourceCulture);
            }
        }
        
        public static string FileExists {
            get {
                return ResourceManager.GetString("FileExists", resourceCulture);
            }
        }
        
        public static string FileNotFound {
            get {
                return ResourceManager.GetString("FileNotFound", resourceCulture);
            }
        }
        
        public static string FilePath {
            get {
                return ResourceManager.GetString("FilePath", resourceCulture);
            }
        }
        
        public static string Filter {
            get {
                return ResourceManager.GetString("Filter", resourceCulture);
            }
        }
        
        public static string FilterReferences {
            get {
                return ResourceManager.GetString("FilterReferences", resourceCulture);
            }
        }
        
        public static string FilterRobot {
            get {
                return ResourceManager.GetString("FilterRobot", resourceCulture);
            }
        }
        
        public static string Find {
            get {
                return ResourceManager.GetString("Find", resourceCulture);
            }
        }
        
        public static string FindAllCompleted {
            get {
                return ResourceManager.GetString("FindAllCompleted", resourceCulture);
            }
        }
        
        public static string FindAllStart {
            get {
                return ResourceManager.GetString("FindAllStart", resourceCulture);
            }
        }
        
        public static string FindArea {
            get {
                return ResourceManager.GetString("FindArea", resourceCulture);
            }
        }
        
        public static string FindAreaBlockName {
            get {
                return ResourceManager.GetString("FindAreaBlockName", resourceCulture);
            }
        }
        
        public static string FindAreaBlockNameItemText {
            get {
                return ResourceManager.GetString("FindAreaBlockNameItemText", resourceCulture);
            }
        }
        
        public static string FindAreaBlockProperty {
            get {
                return ResourceManager.GetString("FindAreaBlockProperty", resourceCulture);
            }
        }
        
        public static string FindAreaBlockPropertyItemText {
            get {
                return ResourceManager.GetString("FindAreaBlockPropertyItemText", resourceCulture);
            }
        }
        
        public static string FindAreaDisplayName {
            get {
                return ResourceManager.GetString("FindAreaDisplayName", resourceCulture);
            }
        }
        
        public static string FindAreaDisplayNameItemText {
            get {
                return ResourceManager.GetString("FindAreaDisplayNameItemText", resourceCulture);
            }
        }
        
        public static string FindAreaSelector {
            get {
                return ResourceManager.GetString("FindAreaSelector", resourceCulture);
            }
        }
        
        public static string FindAreaSelectorItemText {
            get {
                return ResourceManager.GetString("FindAreaSelectorItemText", resourceCulture);
            }
        }
        
        public static string FindAreaValueDefault {
            get {
                return ResourceManager.GetString("FindAreaValueDefault", resourceCulture);
            }
        }
        
        public static string FindAreaValueDefaultItemText {
            get {
                return ResourceManager.GetString("FindAreaValueDefaultItemText", resourceCulture);
            }
        }
        
        public static string FindAreaVariable {
            get {
                return ResourceManager.GetString("FindAreaVariable", resourceCulture);
            }
        }
        
        public static string FindAreaVariableItemText1 {
            get {
                return ResourceManager.GetString("FindAreaVariableItemText1", resourceCulture);
            }
        }
        
        public static string FindAreaVariableItemText2 {
            get {
                return ResourceManager.GetString("FindAreaVariableItemText2", resourceCulture);
            }
        }
        
        public static string FindButtonClose {
            get {
                return ResourceManager.GetString("FindButtonClose", resourceCulture);
            }
        }
        
        public static string FindButtonFindAll {
            get {
                return ResourceManager.GetString("FindButtonFindAll", resourceCulture);
            }
        }
        
        public static string FindButtonFindNext {
            get {
                return ResourceManager.GetString("FindButtonFindNext", resourceCulture);
            }
        }
        
        public static string FindButtonReplace {
            get {
                return ResourceManager.GetString("FindButtonReplace", resourceCulture);
            }
        }
        
        public static string FindButtonReplaceAll {
            get {
                return ResourceManager.GetString("FindButtonReplaceAll", resourceCulture);
            }
        }
        
        public static string FindCaption {
            get {
                return ResourceManager.GetString("FindCaption", resourceCulture);
            }
        }
        
        public static string FindMatchCase {
            get {
                return ResourceManager.GetString("FindMatchCase", resourceCulture);
            }
        }
        
        public static string FindMatchWholeWord {
            get {
                return ResourceManager.GetString("FindMatchWholeWord", resourceCulture);
            }
        }
        
        public static string FindNext {
            get {
                return ResourceManager.GetString("FindNext", resourceCulture);
            }
        }
        
        public static string FindNextToolTip {
            get {
                return ResourceManager.GetString("FindNextToolTip", resourceCulture);
            }
        }
        
        public static string FindNotFound {
            get {
                return ResourceManager.GetString("FindNotFound", resourceCulture);
            }
        }
        
        public static string FindReplaceAllCompleted {
            get {
                return ResourceManager.GetString("FindReplaceAllCompleted", resourceCulture);
            }
        }
        
        public static string FindReplaceAllQuestion {
            get {
                return ResourceManager.GetString("FindReplaceAllQuestion", resourceCulture);
            }
        }
        
        public static string FindReplaceTitle {
            get {
                return ResourceManager.GetString("FindReplaceTitle", resourceCulture);
            }
        }
        
        public static string FindResearch {
            get {
                return ResourceManager.GetString("FindResearch", resourceCulture);
            }
        }
        
        public static string FindTab {
            get {
                return ResourceManager.GetString("FindTab", resourceCulture);
            }
        }
        
        public static string FindTooltip {
            get {
                return ResourceManager.GetString("FindTooltip", resourceCulture);
            }
        }
        
        public static string FindUnusedVariableDiagram {
            get {
                return ResourceManager.GetString("FindUnusedVariableDiagram", resourceCulture);
            }
        }
        
        public static string FindWho {
            get {
                return ResourceManager.GetString("FindWho", resourceCulture);
            }
        }
        
        public static string FindWhoAll {
            get {
                return ResourceManager.GetString("FindWhoAll", resourceCulture);
            }
        }
        
        public static string FindWhoCurrent {
            get {
                return ResourceManager.GetString("FindWhoCurrent", resourceCulture);
            }
        }
        
        public static string FitWindow {
            get {
                return ResourceManager.GetString("FitWindow", resourceCulture);
            }
        }
        
        public static string FlowChart {
            get {
                return ResourceManager.GetString("FlowChart", resourceCulture);
            }
        }
        
        public static string FontSize {
            get {
                return ResourceManager.GetString("FontSize", resourceCulture);
            }
        }
        
        public static string FormNewNameDiagram_label {
            get {
                return ResourceManager.GetString("FormNewNameDiagram_label", resourceCulture);
            }
        }
        
        public static string FormNewNameDiagram_text {
            get {
                return ResourceManager.GetString("FormNewNameDiagram_text", resourceCulture);
            }
        }
        
        public static string FormProjectItemDeleteCancel {
            get {
                return ResourceManager.GetString("FormProjectItemDeleteCancel", resourceCulture);
            }
        }
        
        public static string FormProjectItemDeleteDisk {
            get {
                return ResourceManager.GetString("FormProjectItemDeleteDisk", resourceCulture);
            }
        }
        
        public static string FormProjectItemDeleteProject {
            get {
                return ResourceManager.GetString("FormProjectItemDeleteProject", resourceCulture);
            }
        }
        
        public static string FormProjectItemDeleteText {
            get {
                return ResourceManager.GetString("FormProjectItemDeleteText", resourceCulture);
            }
        }
        
        public static string FormProjectItemDeleteTitle {
            get {
                return ResourceManager.GetString("FormProjectItemDeleteTitle", resourceCulture);
            }
        }
        
        public static string FormProjectItemsDeleteText {
            get {
                return ResourceManager.GetString("FormProjectItemsDeleteText", resourceCulture);
            }
        }
        
        public static string ForVariableEditUseExpression {
            get {
                return ResourceManager.GetString("ForVariableEditUseExpression", resourceCulture);
            }
        }
        
        public static string ForVariableEditUseExpressionTooltip {
            get {
                return ResourceManager.GetString("ForVariableEditUseExpressionTooltip", resourceCulture);
            }
        }
        
        public static string Forward {
            get {
                return ResourceManager.GetString("Forward", resourceCulture);
            }
        }
        
        public static string ForwardToolTip {
            get {
                return ResourceManager.GetString("ForwardToolTip", resourceCulture);
            }
        }
        
        public static string FullVerifyBlock {
            get {
                return ResourceManager.GetString("FullVerifyBlock", resourceCulture);
            }
        }
        
        public static string FullVerifyBlockAnswer1 {
            get {
                return ResourceManager.GetString("FullVerifyBlockAnswer1", resourceCulture);
            }
        }
        
        public static string FullVerifyBlockAnswer2 {
            get {
                return ResourceManager.GetString("FullVerifyBlockAnswer2", resourceCulture);
            }
        }
        
        public static string FullVerifyBlockCount {
            get {
                return ResourceManager.GetString("FullVerifyBlockCount", resourceCulture);
            }
        }
        
        public static string FullVerifyBlockEnd {
            get {
                return ResourceManager.GetString("FullVerifyBlockEnd", resourceCulture);
            }
        }
        
        public static string FullVerifyBlockStart {
            get {
                return ResourceManager.GetString("FullVerifyBlockStart", resourceCulture);
            }
        }
        
        public static string FullVerifyBlockToolTip {
            get {
                return ResourceManager.GetString("FullVerifyBlockToolTip", resourceCulture);
            }
        }
        
        public static string GenerateScript {
            get {
                return ResourceManager.GetString("GenerateScript", resourceCulture);
            }
        }
        
        public static string GetOCRText {
            get {
                return ResourceManager.GetString("GetOCRText", resourceCulture);
            }
        }
        
        public static string GetOCRTextToolTip {
            get {
                return ResourceManager.GetString("GetOCRTextToolTip", resourceCulture);
            }
        }
        
        public static string GitCloneRepo {
            get {
                return ResourceManager.GetString("GitCloneRepo", resourceCulture);
            }
        }
        
        public static string GitCloneRepoToolTip {
            get {
                return ResourceManager.GetString("GitCloneRepoToolTip", resourceCulture);
            }
        }
        
        public static string GitCommit {
            get {
                return ResourceManager.GetString("GitCommit", resourceCulture);
            }
        }
        
        public static string GitCommitToolTip {
            get {
                return ResourceManager.GetString("GitCommitToolTip", resourceCulture);
            }
        }
        
        public static string GitCopyProjectRepo {
            get {
                return ResourceManager.GetString("GitCopyProjectRepo", resourceCulture);
            }
        }
        
        public static string GitCopyProjectRepoToolTip {
            get {
                return ResourceManager.GetString("GitCopyProjectRepoToolTip", resourceCulture);
            }
        }
        
        public static string GitDisconnectProjectRepo {
            get {
                return ResourceManager.GetString("GitDisconnectProjectRepo", resourceCulture);
            }
        }
        
        public static string GitDisconnectProjectRepoToolTip {
            get {
                return ResourceManager.GetString("GitDisconnectProjectRepoToolTip", resourceCulture);
            }
        }
        
        public static string GitExecuteCompleted {
            get {
                return ResourceManager.GetString("GitExecuteCompleted", resourceCulture);
            }
        }
        
        public static string GitExecuteQuestion {
            get {
                return ResourceManager.GetString("GitExecuteQuestion", resourceCulture);
            }
        }
        
        public static string GitNeedPull {
            get {
                return ResourceManager.GetString("GitNeedPull", resourceCulture);
            }
        }
        
        public static string GitPull {
            get {
                return ResourceManager.GetString("GitPull", resourceCulture);
            }
        }
        
        public static string GitPullToolTip {
            get {
                return ResourceManager.GetString("GitPullToolTip", resourceCulture);
            }
        }
        
        public static string GitPush {
            get {
                return ResourceManager.GetString("GitPush", resourceCulture);
            }
        }
        
        public static string GitPushToolTip {
            get {
                return ResourceManager.GetString("GitPushToolTip", resourceCulture);
            }
        }
        
        public static string GitSetting {
            get {
                return ResourceManager.GetString("GitSetting", resourceCulture);
            }
        }
        
        public static string GitSettingToolTip {
            get {
                return ResourceManager.GetString("GitSettingToolTip", resourceCulture);
            }
        }
        
        public static string Group {
            get {
                return ResourceManager.GetString("Group", resourceCulture);
            }
        }
        
        public static string Grouping {
            get {
                return ResourceManager.GetString("Grouping", resourceCulture);
            }
        }
        
        public static string GroupInParamsProjectValues {
            get {
                return ResourceManager.GetString("GroupInParamsProjectValues", resourceCulture);
            }
        }
        
        public static string GroupSettingsProject {
            get {
                return ResourceManager.GetString("GroupSettingsProject", resourceCulture);
            }
        }
        
        public static string GroupSettingsProjectValues {
            get {
                return ResourceManager.GetString("GroupSettingsProjectValues", resourceCulture);
            }
        }
        
        public static string GroupToolTip {
            get {
                return ResourceManager.GetString("GroupToolTip", resourceCulture);
            }
        }
        
        public static string Halt {
            get {
                return ResourceManager.GetString("Halt", resourceCulture);
            }
        }
        
        public static string Hashtable {
            get {
                return ResourceManager.GetString("Hashtable", resourceCulture);
            }
        }
        
        public static string HelpAbout {
            get {
                return ResourceManager.GetString("HelpAbout", resourceCulture);
            }
        }
        
        public static string HelpCtrlEnter {
            get {
                return ResourceManager.GetString("HelpCtrlEnter", resourceCulture);
            }
        }
        
        public static string HelpCtrlSpace {
            get {
                return ResourceManager.GetString("HelpCtrlSpace", resourceCulture);
            }
        }
        
        public static string HelpItem1 {
            get {
                return ResourceManager.GetString("HelpItem1", resourceCulture);
            }
        }
        
        public static string HelpItem1Url {
            get {
                return ResourceManager.GetString("HelpItem1Url", resourceCulture);
            }
        }
        
        public static string HelpItem2 {
            get {
                return ResourceManager.GetString("HelpItem2", resourceCulture);
            }
        }
        
        public static string HelpItem2Url {
            get {
                return ResourceManager.GetString("HelpItem2Url", resourceCulture);
            }
        }
        
        public static string HelpItem3 {
            get {
                return ResourceManager.GetString("HelpItem3", resourceCulture);
            }
        }
        
        public static string HelpItem3Url {
            get {
                return ResourceManager.GetString("HelpItem3Url", resourceCulture);
            }
        }
        
        public static string HelpTitle {
            get {
                return ResourceManager.GetString("HelpTitle", resourceCulture);
            }
        }
        
        public static string HelpToolTip {
            get {
                return ResourceManager.GetString("HelpToolTip", resourceCulture);
            }
        }
        
        public static string Highlight {
            get {
                return ResourceManager.GetString("Highlight", resourceCulture);
            }
        }
        
        public static string HighlightPath {
            get {
                return ResourceManager.GetString("HighlightPath", resourceCulture);
            }
        }
        
        public static string HistoryScript {
            get {
                return ResourceManager.GetString("HistoryScript", resourceCulture);
            }
        }
        
        public static string ifnecessary {
            get {
                return ResourceManager.GetString("ifnecessary", resourceCulture);
            }
        }
        
        public static string Image {
            get {
                return ResourceManager.GetString("Image", resourceCulture);
            }
        }
        
        public static string ImageFiles {
            get {
                return ResourceManager.GetString("ImageFiles", resourceCulture);
            }
        }
        
        public static string ImageFilter {
            get {
                return ResourceManager.GetString("ImageFilter", resourceCulture);
            }
        }
        
        public static string ImageIsSet {
            get {
                return ResourceManager.GetString("ImageIsSet", resourceCulture);
            }
        }
        
        public static string ImageLoadErrorWrongFile {
            get {
                return ResourceManager.GetString("ImageLoadErrorWrongFile", resourceCulture);
            }
        }
        
        public static string ImageLoadErrorWrongSize {
            get {
                return ResourceManager.GetString("ImageLoadErrorWrongSize", resourceCulture);
            }
        }
        
        public static string ImportAllFromFolder {
            get {
                return ResourceManager.GetString("ImportAllFromFolder", resourceCulture);
            }
        }
        
        public static string IncorrectCommand {
            get {
                return ResourceManager.GetString("IncorrectCommand", resourceCulture);
            }
        }
        
        public static string InDiagramErrors {
            get {
                return ResourceManager.GetString("InDiagramErrors", resourceCulture);
            }
        }
        
        public static string Information {
            get {
                return ResourceManager.GetString("Information", resourceCulture);
            }
        }
        
        public static string InsertAsMessage {
            get {
                return ResourceManager.GetString("InsertAsMessage", resourceCulture);
            }
        }
        
        public static string InsertBind {
            get {
                return ResourceManager.GetString("InsertBind", resourceCulture);
            }
        }
        
        public static string InsertBindToolTip {
            get {
                return ResourceManager.GetString("InsertBindToolTip", resourceCulture);
            }
        }
        
        public static string InsertIntoDiagram {
            get {
                return ResourceManager.GetString("InsertIntoDiagram", resourceCulture);
            }
        }
        
        public static string InsertIntoNewDiagramProject {
            get {
                return ResourceManager.GetString("InsertIntoNewDiagramProject", resourceCulture);
            }
        }
        
        public static string InsertVariable {
            get {
                return ResourceManager.GetString("InsertVariable", resourceCulture);
            }
        }
        
        public static string InsertVariableNotFound {
            get {
                return ResourceManager.GetString("InsertVariableNotFound", resourceCulture);
            }
        }
        
        public static string InsertVariableToolTip {
            get {
                return ResourceManager.GetString("InsertVariableToolTip", resourceCulture);
            }
        }
        
        public static string InsertWildcard {
            get {
                return ResourceManager.GetString("InsertWildcard", resourceCulture);
            }
        }
        
        public static string InsertWildcardOneSymbol {
            get {
                return ResourceManager.GetString("InsertWildcardOneSymbol", resourceCulture);
            }
        }
        
        public static string InsertWildcardRegex {
            get {
                return ResourceManager.GetString("InsertWildcardRegex", resourceCulture);
            }
        }
        
        public static string InsertWildcardRegexToolTip {
            get {
                return ResourceManager.GetString("InsertWildcardRegexToolTip", resourceCulture);
            }
        }
        
        public static string InsertWildcardSeveralSymbol {
            get {
                return ResourceManager.GetString("InsertWildcardSeveralSymbol", resourceCulture);
            }
        }
        
        public static string InsertWildcardToolTip {
            get {
                return ResourceManager.GetString("InsertWildcardToolTip", resourceCulture);
            }
        }
        
        public static string InsertWildcardXPath {
            get {
                return ResourceManager.GetString("InsertWildcardXPath", resourceCulture);
            }
        }
        
        public static string InsertWildcardXPathToolTip {
            get {
                return ResourceManager.GetString("InsertWildcardXPathToolTip", resourceCulture);
            }
        }
        
        public static string InstalledLastVersion {
            get {
                return ResourceManager.GetString("InstalledLastVersion", resourceCulture);
            }
        }
        
        public static string IntelliSense {
            get {
                return ResourceManager.GetString("IntelliSense", resourceCulture);
            }
        }
        
        public static string InvalidBlockFormatMessage {
            get {
                return ResourceManager.GetString("InvalidBlockFormatMessage", resourceCulture);
            }
        }
        
        public static string InvalidLogicalValueMessage {
            get {
                return ResourceManager.GetString("InvalidLogicalValueMessage", resourceCulture);
            }
        }
        
        public static string InvalidNameCharactersMessage {
            get {
                return ResourceManager.GetString("InvalidNameCharactersMessage", resourceCulture);
            }
        }
        
        public static string InvalidNumberValueMessage {
            get {
                return ResourceManager.GetString("InvalidNumberValueMessage", resourceCulture);
            }
        }
        
        public static string InvertAltKeyOnDrag {
            get {
                return ResourceManager.GetString("InvertAltKeyOnDrag", resourceCulture);
            }
        }
        
        public static string InvertAltKeyOnDragToolTip {
            get {
                return ResourceManager.GetString("InvertAltKeyOnDragToolTip", resourceCulture);
            }
        }
        
        public static string IsGlobalTooltip {
            get {
                return ResourceManager.GetString("IsGlobalTooltip", resourceCulture);
            }
        }
        
        public static string IsGlobalTooltipCaption {
            get {
                return ResourceManager.GetString("IsGlobalTooltipCaption", resourceCulture);
            }
        }
        
        public static string IsNotQuotesProperty1 {
            get {
                return ResourceManager.GetString("IsNotQuotesProperty1", resourceCulture);
            }
        }
        
        public static string IsNotQuotesProperty2 {
            get {
                return ResourceManager.GetString("IsNotQuotesProperty2", resourceCulture);
            }
        }
        
        public static string JavaScriptName {
            get {
                return ResourceManager.GetString("JavaScriptName", resourceCulture);
            }
        }
        
        public static string JSONViewer {
            get {
                return ResourceManager.GetString("JSONViewer", resourceCulture);
            }
        }
        
        public static string Key {
            get {
                return ResourceManager.GetString("Key", resourceCulture);
            }
        }
        
        public static string Language {
            get {
                return ResourceManager.GetString("Language", resourceCulture);
            }
        }
        
        public static string LanguageToolTip {
            get {
                return ResourceManager.GetString("LanguageToolTip", resourceCulture);
            }
        }
        
        public static string LastProjects {
            get {
                return ResourceManager.GetString("LastProjects", resourceCulture);
            }
        }
        
        public static string Libraries {
            get {
                return ResourceManager.GetString("Libraries", resourceCulture);
            }
        }
        
        public static string Library {
            get {
                return ResourceManager.GetString("Library", resourceCulture);
            }
        }
        
        public static string LinkOpenPortDebugRemote {
            get {
                return ResourceManager.GetString("LinkOpenPortDebugRemote", resourceCulture);
            }
        }
        
        public static string List {
            get {
                return ResourceManager.GetString("List", resourceCulture);
            }
        }
        
        public static string ListSelectors {
            get {
                return ResourceManager.GetString("ListSelectors", resourceCulture);
            }
        }
        
        public static string Load {
            get {
                return ResourceManager.GetString("Load", resourceCulture);
            }
        }
        
        public static string LoadDiagramMode {
            get {
                return ResourceManager.GetString("LoadDiagramMode", resourceCulture);
            }
        }
        
        public static string LoadDiagramMode1 {
            get {
                return ResourceManager.GetString("LoadDiagramMode1", resourceCulture);
            }
        }
        
        public static string LoadDiagramMode1ToolTip {
            get {
                return ResourceManager.GetString("LoadDiagramMode1ToolTip", resourceCulture);
            }
        }
        
        public static string LoadDiagramMode2 {
            get {
                return ResourceManager.GetString("LoadDiagramMode2", resourceCulture);
            }
        }
        
        public static string LoadDiagramMode2ToolTip {
            get {
                return ResourceManager.GetString("LoadDiagramMode2ToolTip", resourceCulture);
            }
        }
        
        public static string LoadFromFile {
            get {
                return ResourceManager.GetString("LoadFromFile", resourceCulture);
            }
        }
        
        public static string LoadingWait {
            get {
                return ResourceManager.GetString("LoadingWait", resourceCulture);
            }
        }
        
        public static string LoadProgressWindowCaption {
            get {
                return ResourceManager.GetString("LoadProgressWindowCaption", resourceCulture);
            }
        }
        
        public static string LoadProjectProgressText {
            get {
                return ResourceManager.GetString("LoadProjectProgressText", resourceCulture);
            }
        }
        
        public static string Log {
            get {
                return ResourceManager.GetString("Log", resourceCulture);
            }
        }
        
        public static string LogEmptyStatus {
            get {
                return ResourceManager.GetString("LogEmptyStatus", resourceCulture);
            }
        }
        
        public static string LogHeaderBlock {
            get {
                return ResourceManager.GetString("LogHeaderBlock", resourceCulture);
            }
        }
        
        public static string LogHeaderBlockAndCommand {
            get {
                return ResourceManager.GetString("LogHeaderBlockAndCommand", resourceCulture);
            }
        }
        
        public static string LogHeaderName {
            get {
                return ResourceManager.GetString("LogHeaderName", resourceCulture);
            }
        }
        
        public static string LogHeaderText {
            get {
                return ResourceManager.GetString("LogHeaderText", resourceCulture);
            }
        }
        
        public static string LogHeaderTime {
            get {
                return ResourceManager.GetString("LogHeaderTime", resourceCulture);
            }
        }
        
        public static string LogHeaderType {
            get {
                return ResourceManager.GetString("LogHeaderType", resourceCulture);
            }
        }
        
        public static string LogHeaderVariableText {
            get {
                return ResourceManager.GetString("LogHeaderVariableText", resourceCulture);
            }
        }
        
        public static string Logical {
            get {
                return ResourceManager.GetString("Logical", resourceCulture);
            }
        }
        
        public static string MainDiagram {
            get {
                return ResourceManager.GetString("MainDiagram", resourceCulture);
            }
        }
        
        public static string ManagerPackage {
            get {
                return ResourceManager.GetString("ManagerPackage", resourceCulture);
            }
        }
        
        public static string ManagerPackage1 {
            get {
                return ResourceManager.GetString("ManagerPackage1", resourceCulture);
            }
        }
        
        public static string ManagerPackageToolTip {
            get {
                return ResourceManager.GetString("ManagerPackageToolTip", resourceCulture);
            }
        }
        
        public static string ManPack_Add {
            get {
                return ResourceManager.GetString("ManPack_Add", resourceCulture);
            }
        }
        
        public static string ManPack_AddPackage {
            get {
                return ResourceManager.GetString("ManPack_AddPackage", resourceCulture);
            }
        }
        
        public static string ManPack_BackupDirectory {
            get {
                return ResourceManager.GetString("ManPack_BackupDirectory", resourceCulture);
            }
        }
        
        public static string ManPack_BlocksInPackage {
            get {
                return ResourceManager.GetString("ManPack_BlocksInPackage", resourceCulture);
            }
        }
        
        public static string ManPack_Caption {
            get {
                return ResourceManager.GetString("ManPack_Caption", resourceCulture);
            }
        }
        
        public static string ManPack_Created {
            get {
                return ResourceManager.GetString("ManPack_Created", resourceCulture);
            }
        }
        
        public static string ManPack_CurrentVersion {
            get {
                return ResourceManager.GetString("ManPack_CurrentVersion", resourceCulture);
            }
        }
        
        public static string ManPack_Delete {
            get {
                return ResourceManager.GetString("ManPack_Delete", resourceCulture);
            }
        }
        
        public static string ManPack_Description {
            get {
                return ResourceManager.GetString("ManPack_Description", resourceCulture);
            }
        }
        
        public static string ManPack_DirectoriesLocalPackages {
            get {
                return ResourceManager.GetString("ManPack_DirectoriesLocalPackages", resourceCulture);
            }
        }
        
        public static string ManPack_DirectoriesLocalPackagesHelp {
            get {
                return ResourceManager.GetString("ManPack_DirectoriesLocalPackagesHelp", resourceCulture);
            }
        }
        
        public static string ManPack_ExportToFile {
            get {
                return ResourceManager.GetString("ManPack_ExportToFile", resourceCulture);
            }
        }
        
        public static string ManPack_FileName {
            get {
                return ResourceManager.GetString("ManPack_FileName", resourceCulture);
            }
        }
        
        public static string ManPack_ImportFromFile {
            get {
                return ResourceManager.GetString("ManPack_ImportFromFile", resourceCulture);
            }
        }
        
        public static string ManPack_ImportFromProject {
            get {
                return ResourceManager.GetString("ManPack_ImportFromProject", resourceCulture);
            }
        }
        
        public static string ManPack_InstallUpdatePackage {
            get {
                return ResourceManager.GetString("ManPack_InstallUpdatePackage", resourceCulture);
            }
        }
        
        public static string ManPack_LocalPackages {
            get {
                return ResourceManager.GetString("ManPack_LocalPackages", resourceCulture);
            }
        }
        
        public static string ManPack_Name {
            get {
                return ResourceManager.GetString("ManPack_Name", resourceCulture);
            }
        }
        
        public static string ManPack_Packages {
            get {
                return ResourceManager.GetString("ManPack_Packages", resourceCulture);
            }
        }
        
        public static string ManPack_PackageVersions {
            get {
                return ResourceManager.GetString("ManPack_PackageVersions", resourceCulture);
            }
        }
        
        public static string ManPack_Publish {
            get {
                return ResourceManager.GetString("ManPack_Publish", resourceCulture);
            }
        }
        
        public static string ManPack_PublishSelectedPackage {
            get {
                return ResourceManager.GetString("ManPack_PublishSelectedPackage", resourceCulture);
            }
        }
        
        public static string ManPack_Refresh {
            get {
                return ResourceManager.GetString("ManPack_Refresh", resourceCulture);
            }
        }
        
        public static string ManPack_RefreshFromFolder {
            get {
                return ResourceManager.GetString("ManPack_RefreshFromFolder", resourceCulture);
            }
        }
        
        public static string ManPack_RemotePackages {
            get {
                return ResourceManager.GetString("ManPack_RemotePackages", resourceCulture);
            }
        }
        
        public static string ManPack_Remove {
            get {
                return ResourceManager.GetString("ManPack_Remove", resourceCulture);
            }
        }
        
        public static string ManPack_Select {
            get {
                return ResourceManager.GetString("ManPack_Select", resourceCulture);
            }
        }
        
        public static string ManPack_SetCurrent {
            get {
                return ResourceManager.GetString("ManPack_SetCurrent", resourceCulture);
            }
        }
        
        public static string ManPack_Settings {
            get {
                return ResourceManager.GetString("ManPack_Settings", resourceCulture);
            }
        }
        
        public static string ManPack_Tooltip {
            get {
                return ResourceManager.GetString("ManPack_Tooltip", resourceCulture);
            }
        }
        
        public static string ManPack_UninstallPackage {
            get {
                return ResourceManager.GetString("ManPack_UninstallPackage", resourceCulture);
            }
        }
        
        public static string ManPack_Version {
            get {
                return ResourceManager.GetString("ManPack_Version", resourceCulture);
            }
        }
        
        public static string MenuAddVarToWatchWindow {
            get {
                return ResourceManager.GetString("MenuAddVarToWatchWindow", resourceCulture);
            }
        }
        
        public static string MenuPushBlocksApart {
            get {
                return ResourceManager.GetString("MenuPushBlocksApart", resourceCulture);
            }
        }
        
        public static string MenuPushBlocksEachOther {
            get {
                return ResourceManager.GetString("MenuPushBlocksEachOther", resourceCulture);
            }
        }
        
        public static string MenuSelectFile {
            get {
                return ResourceManager.GetString("MenuSelectFile", resourceCulture);
            }
        }
        
        public static string MenuSelectFolder {
            get {
                return ResourceManager.GetString("MenuSelectFolder", resourceCulture);
            }
        }
        
        public static string MenuSendVarToConsole {
            get {
                return ResourceManager.GetString("MenuSendVarToConsole", resourceCulture);
            }
        }
        
        public static string MenuSendVarToConsoleFromLog {
            get {
                return ResourceManager.GetString("MenuSendVarToConsoleFromLog", resourceCulture);
            }
        }
        
        public static string MessageImportBlockProject {
            get {
                return ResourceManager.GetString("MessageImportBlockProject", resourceCulture);
            }
        }
        
        public static string MessageRemoveBlock {
            get {
                return ResourceManager.GetString("MessageRemoveBlock", resourceCulture);
            }
        }
        
        public static string MessageRemovePackage {
            get {
                return ResourceManager.GetString("MessageRemovePackage", resourceCulture);
            }
        }
        
        public static string Migrate {
            get {
                return ResourceManager.GetString("Migrate", resourceCulture);
            }
        }
        
        public static string MigrateBluePrism {
            get {
                return ResourceManager.GetString("MigrateBluePrism", resourceCulture);
            }
        }
        
        public static string MigrateToolTip {
            get {
                return ResourceManager.GetString("MigrateToolTip", resourceCulture);
            }
        }
        
        public static string MigrateUIPath {
            get {
                return ResourceManager.GetString("MigrateUIPath", resourceCulture);
            }
        }
        
        public static string MinButDebug {
            get {
                return ResourceManager.GetString("MinButDebug", resourceCulture);
            }
        }
        
        public static string MinButRun {
            get {
                return ResourceManager.GetString("MinButRun", resourceCulture);
            }
        }
        
        public static string Money {
            get {
                return ResourceManager.GetString("Money", resourceCulture);
            }
        }
        
        public static string MoveDown {
            get {
                return ResourceManager.GetString("MoveDown", resourceCulture);
            }
        }
        
        public static string MoveUp {
            get {
                return ResourceManager.GetString("MoveUp", resourceCulture);
            }
        }
        
        public static string MyBlockEdit {
            get {
                return ResourceManager.GetString("MyBlockEdit", resourceCulture);
            }
        }
        
        public static string MyBlocksCaption {
            get {
                return ResourceManager.GetString("MyBlocksCaption", resourceCulture);
            }
        }
        
        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        public static string NameProcessCaption {
            get {
                return ResourceManager.GetString("NameProcessCaption", resourceCulture);
            }
        }
        
        public static string NameProcessTooltip {
            get {
                return ResourceManager.GetString("NameProcessTooltip", resourceCulture);
            }
        }
        
        public static string NameReferences {
            get {
                return ResourceManager.GetString("NameReferences", resourceCulture);
            }
        }
        
        public static string Namespaces {
            get {
                return ResourceManager.GetString("Namespaces", resourceCulture);
            }
        }
        
        public static string NavigationMoveBack {
            get {
                return ResourceManager.GetString("NavigationMoveBack", resourceCulture);
            }
        }
        
        public static string NavigationMoveBackToolTip {
            get {
                return ResourceManager.GetString("NavigationMoveBackToolTip", resourceCulture);
            }
        }
        
        public static string NavigationMoveForward {
            get {
                return ResourceManager.GetString("NavigationMoveForward", resourceCulture);
            }
        }
        
        public static string NavigationMoveForwardToolTip {
            get {
                return ResourceManager.GetString("NavigationMoveForwardToolTip", resourceCulture);
            }
        }
        
        public static string NavigationTitle {
            get {
                return ResourceManager.GetString("NavigationTitle", resourceCulture);
            }
        }
        
        public static string NeedAddDiagramToProject {
            get {
                return ResourceManager.GetString("NeedAddDiagramToProject", resourceCulture);
            }
        }
        
        public static string NeedChooseOption {
            get {
                return ResourceManager.GetString("NeedChooseOption", resourceCulture);
            }
        }
        
        public static string NeedFillProjectDescription {
            get {
                return ResourceManager.GetString("NeedFillProjectDescription", resourceCulture);
            }
        }
        
        public static string NeedInstallDotNet6 {
            get {
                return ResourceManager.GetString("NeedInstallDotNet6", resourceCulture);
            }
        }
        
        public static string New {
            get {
                return ResourceManager.GetString("New", resourceCulture);
            }
        }
        
        public static string NewDiagram {
            get {
                return ResourceManager.GetString("NewDiagram", resourceCulture);
            }
        }
        
        public static string NewDiagramMenu {
            get {
                return ResourceManager.GetString("NewDiagramMenu", resourceCulture);
            }
        }
        
        public static string NewFolder {
            get {
                return ResourceManager.GetString("NewFolder", resourceCulture);
            }
        }
        
        public static string NewFolderRoot {
            get {
                return ResourceManager.GetString("NewFolderRoot", resourceCulture);
            }
        }
        
        public static string NewProject {
            get {
                return ResourceManager.GetString("NewProject", resourceCulture);
            }
        }
        
        public static string NewProjectMenu {
            get {
                return ResourceManager.GetString("NewProjectMenu", resourceCulture);
            }
        }
        
        public static string NewScript {
            get {
                return ResourceManager.GetString("NewScript", resourceCulture);
            }
        }
        
        public static string NewSelector {
            get {
                return ResourceManager.GetString("NewSelector", resourceCulture);
            }
        }
        
        public static string NewToolTip {
            get {
                return ResourceManager.GetString("NewToolTip", resourceCulture);
            }
        }
        
        public static string NewVariable {
            get {
                return ResourceManager.GetString("NewVariable", resourceCulture);
            }
        }
        
        public static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        public static string NoLinesSelectedForCopying {
            get {
                return ResourceManager.GetString("NoLinesSelectedForCopying", resourceCulture);
            }
        }
        
        public static string NoName {
            get {
                return ResourceManager.GetString("NoName", resourceCulture);
            }
        }
        
        public static string NotInstalled {
            get {
                return ResourceManager.GetString("NotInstalled", resourceCulture);
            }
        }
        
        public static string NotSetMainDiagram {
            get {
                return ResourceManager.GetString("NotSetMainDiagram", resourceCulture);
            }
        }
        
        public static string Number {
            get {
                return ResourceManager.GetString("Number", resourceCulture);
            }
        }
        
        public static string ObjectCanNotBeDeleted {
            get {
                return ResourceManager.GetString("ObjectCanNotBeDeleted", resourceCulture);
            }
        }
        
        public static string ObjectViewHelp1 {
            get {
                return ResourceManager.GetString("ObjectViewHelp1", resourceCulture);
            }
        }
        
        public static string ObjectViewHelp2 {
            get {
                return ResourceManager.GetString("ObjectViewHelp2", resourceCulture);
            }
        }
        
        public static string OCRImage {
            get {
                return ResourceManager.GetString("OCRImage", resourceCulture);
            }
        }
        
        public static string OCRImageToolTip {
            get {
                return ResourceManager.GetString("OCRImageToolTip", resourceCulture);
            }
        }
        
        public static string OCRText {
            get {
                return ResourceManager.GetString("OCRText", resourceCulture);
            }
        }
        
        public static string OCRToolTip {
            get {
                return ResourceManager.GetString("OCRToolTip", resourceCulture);
            }
        }
        
        public static string Off {
            get {
                return ResourceManager.GetString("Off", resourceCulture);
            }
        }
        
        public static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        public static string On {
            get {
                return ResourceManager.GetString("On", resourceCulture);
            }
        }
        
        public static string OnlyCurrentDiagram {
            get {
                return ResourceManager.GetString("OnlyCurrentDiagram", resourceCulture);
            }
        }
        
        public static string OnlyVariableProperty1 {
            get {
                return ResourceManager.GetString("OnlyVariableProperty1", resourceCulture);
            }
        }
        
        public static string Open {
            get {
                return ResourceManager.GetString("Open", resourceCulture);
            }
        }
        
        public static string OpenAIRequest {
            get {
                return ResourceManager.GetString("OpenAIRequest", resourceCulture);
            }
        }
        
        public static string OpenLogsFolder {
            get {
                return ResourceManager.GetString("OpenLogsFolder", resourceCulture);
            }
        }
        
        public static string OpenLogsFolderToolTip {
            get {
                return ResourceManager.GetString("OpenLogsFolderToolTip", resourceCulture);
            }
        }
        
        public static string OpenOrCreateSolutionFirstMessage {
            get {
                return ResourceManager.GetString("OpenOrCreateSolutionFirstMessage", resourceCulture);
            }
        }
        
        public static string OpenProject {
            get {
                return ResourceManager.GetString("OpenProject", resourceCulture);
            }
        }
        
        public static string OpenProjectFolder {
            get {
                return ResourceManager.GetString("OpenProjectFolder", resourceCulture);
            }
        }
        
        public static string OpenProjectFolderToolTip {
            get {
                return ResourceManager.GetString("OpenProjectFolderToolTip", resourceCulture);
            }
        }
        
        public static string OpenRemoteConsoleWindowCaption {
            get {
                return ResourceManager.GetString("OpenRemoteConsoleWindowCaption", resourceCulture);
            }
        }
        
        public static string OpenRemoteConsoleWindowToolTip {
            get {
                return ResourceManager.GetString("OpenRemoteConsoleWindowToolTip", resourceCulture);
            }
        }
        
        public static string OpenValvaRio {
            get {
                return ResourceManager.GetString("OpenValvaRio", resourceCulture);
            }
        }
        
        public static string OpenSolutionMenu {
            get {
                return ResourceManager.GetString("OpenSolutionMenu", resourceCulture);
            }
        }
        
        public static string OpenToolboxFile {
            get {
                return ResourceManager.GetString("OpenToolboxFile", resourceCulture);
            }
        }
        
        public static string OpenToolTip {
            get {
                return ResourceManager.GetString("OpenToolTip", resourceCulture);
            }
        }
        
        public static string OpenWatchWindowCaption {
            get {
                return ResourceManager.GetString("OpenWatchWindowCaption", resourceCulture);
            }
        }
        
        public static string OpenWatchWindowToolTip {
            get {
                return ResourceManager.GetString("OpenWatchWindowToolTip", resourceCulture);
            }
        }
        
        public static string Order {
            get {
                return ResourceManager.GetString("Order", resourceCulture);
            }
        }
        
        public static string Orkest_AddPackageCaption {
            get {
                return ResourceManager.GetString("Orkest_AddPackageCaption", resourceCulture);
            }
        }
        
        public static string Orkest_AddPackageLabelDescription {
            get {
                return ResourceManager.GetString("Orkest_AddPackageLabelDescription", resourceCulture);
            }
        }
        
        public static string Orkest_AddPackageLabelName {
            get {
                return ResourceManager.GetString("Orkest_AddPackageLabelName", resourceCulture);
            }
        }
        
        public static string Orkest_AddProcessCaption {
            get {
                return ResourceManager.GetString("Orkest_AddProcessCaption", resourceCulture);
            }
        }
        
        public static string Orkest_AddProcessLabelDescription {
            get {
                return ResourceManager.GetString("Orkest_AddProcessLabelDescription", resourceCulture);
            }
        }
        
        public static string Orkest_AddProcessLabelName {
            get {
                return ResourceManager.GetString("Orkest_AddProcessLabelName", resourceCulture);
            }
        }
        
        public static string Orkest_InfoGetPackages {
            get {
                return ResourceManager.GetString("Orkest_InfoGetPackages", resourceCulture);
            }
        }
        
        public static string Orkest_InfoGetProcesses {
            get {
                return ResourceManager.GetString("Orkest_InfoGetProcesses", resourceCulture);
            }
        }
        
        public static string Orkest_InfoRunRequest {
            get {
                return ResourceManager.GetString("Orkest_InfoRunRequest", resourceCulture);
            }
        }
        
        public static string Orkest_InfoWrongAuth {
            get {
                return ResourceManager.GetString("Orkest_InfoWrongAuth", resourceCulture);
            }
        }
        
        public static string Orkest_NotSetAuth {
            get {
                return ResourceManager.GetString("Orkest_NotSetAuth", resourceCulture);
            }
        }
        
        public static string Orkest_NotSetServer {
            get {
                return ResourceManager.GetString("Orkest_NotSetServer", resourceCulture);
            }
        }
        
        public static string Orkest_PublishVersionCaption {
            get {
                return ResourceManager.GetString("Orkest_PublishVersionCaption", resourceCulture);
            }
        }
        
        public static string Orkest_PublishVersionLabel {
            get {
                return ResourceManager.GetString("Orkest_PublishVersionLabel", resourceCulture);
            }
        }
        
        public static string Orkest_QDeleteVersion {
            get {
                return ResourceManager.GetString("Orkest_QDeleteVersion", resourceCulture);
            }
        }
        
        public static string Orkest_QInstallPackage {
            get {
                return ResourceManager.GetString("Orkest_QInstallPackage", resourceCulture);
            }
        }
        
        public static string Orkest_QPublishVersion {
            get {
                return ResourceManager.GetString("Orkest_QPublishVersion", resourceCulture);
            }
        }
        
        public static string Orkest_QSetCurrent {
            get {
                return ResourceManager.GetString("Orkest_QSetCurrent", resourceCulture);
            }
        }
        
        public static string Orkest_QUninstallPackage {
            get {
                return ResourceManager.GetString("Orkest_QUninstallPackage", resourceCulture);
            }
        }
        
        public static string OrkestrSettingLogin {
            get {
                return ResourceManager.GetString("OrkestrSettingLogin", resourceCulture);
            }
        }
        
        public static string OrkestrSettingPassword {
            get {
                return ResourceManager.GetString("OrkestrSettingPassword", resourceCulture);
            }
        }
        
        public static string OrkestrSettingServer {
            get {
                return ResourceManager.GetString("OrkestrSettingServer", resourceCulture);
            }
        }
        
        public static string OrkestrSettingTitle {
            get {
                return ResourceManager.GetString("OrkestrSettingTitle", resourceCulture);
            }
        }
        
        public static string OrkestrSettingValidityPeriod {
            get {
                return ResourceManager.GetString("OrkestrSettingValidityPeriod", resourceCulture);
            }
        }
        
        public static string Output {
            get {
                return ResourceManager.GetString("Output", resourceCulture);
            }
        }
        
        public static string OutputToolTip {
            get {
                return ResourceManager.GetString("OutputToolTip", resourceCulture);
            }
        }
        
        public static string OutVersionDescription {
            get {
                return ResourceManager.GetString("OutVersionDescription", resourceCulture);
            }
        }
        
        public static string PanelCaptionAttributes {
            get {
                return ResourceManager.GetString("PanelCaptionAttributes", resourceCulture);
            }
        }
        
        public static string PanelCaptionBackup {
            get {
                return ResourceManager.GetString("PanelCaptionBackup", resourceCulture);
            }
        }
        
        public static string PanelCaptionBlocks {
            get {
                return ResourceManager.GetString("PanelCaptionBlocks", resourceCulture);
            }
        }
        
        public static string PanelCaptionCodeBlock {
            get {
                return ResourceManager.GetString("PanelCaptionCodeBlock", resourceCulture);
            }
        }
        
        public static string PanelCaptionProperties {
            get {
                return ResourceManager.GetString("PanelCaptionProperties", resourceCulture);
            }
        }
        
        public static string ParamAddRow {
            get {
                return ResourceManager.GetString("ParamAddRow", resourceCulture);
            }
        }
        
        public static string ParamDeleteRow {
            get {
                return ResourceManager.GetString("ParamDeleteRow", resourceCulture);
            }
        }
        
        public static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }
        
        public static string Paste {
            get {
                return ResourceManager.GetString("Paste", resourceCulture);
            }
        }
        
        public static string PasteMenu {
            get {
                return ResourceManager.GetString("PasteMenu", resourceCulture);
            }
        }
        
        public static string PasteSelectorClipboard {
            get {
                return ResourceManager.GetString("PasteSelectorClipboard", resourceCulture);
            }
        }
        
        public static string PasteToolTip {
            get {
                return ResourceManager.GetString("PasteToolTip", resourceCulture);
            }
        }
        
        public static string PasteWithEscaping {
            get {
                return ResourceManager.GetString("PasteWithEscaping", resourceCulture);
            }
        }
        
        public static string Pause {
            get {
                return ResourceManager.GetString("Pause", resourceCulture);
            }
        }
        
        public static string PiPAlreadyRunning {
            get {
                return ResourceManager.GetString("PiPAlreadyRunning", resourceCulture);
            }
        }
        
        public static string PiPErorStartChildSession {
            get {
                return ResourceManager.GetString("PiPErorStartChildSession", resourceCulture);
            }
        }
        
        public static string PiPStartedInfo {
            get {
                return ResourceManager.GetString("PiPStartedInfo", resourceCulture);
            }
        }
        
        public static string PowerShellCnvBreak {
            get {
                return ResourceManager.GetString("PowerShellCnvBreak", resourceCulture);
            }
        }
        
        public static string PowerShellCnvCanRegen {
            get {
                return ResourceManager.GetString("PowerShellCnvCanRegen", resourceCulture);
            }
        }
        
        public static string PowerShellCnvCanRegenLikeNo {
            get {
                return ResourceManager.GetString("PowerShellCnvCanRegenLikeNo", resourceCulture);
            }
        }
        
        public static string PowerShellCnvEndError {
            get {
                return ResourceManager.GetString("PowerShellCnvEndError", resourceCulture);
            }
        }
        
        public static string PowerShellCnvEndNotCorrect {
            get {
                return ResourceManager.GetString("PowerShellCnvEndNotCorrect", resourceCulture);
            }
        }
        
        public static string PowerShellCnvEndSuccess {
            get {
                return ResourceManager.GetString("PowerShellCnvEndSuccess", resourceCulture);
            }
        }
        
        public static string PowerShellCnvEndSuccessLikeNo {
            get {
                return ResourceManager.GetString("PowerShellCnvEndSuccessLikeNo", resourceCulture);
            }
        }
        
        public static string PowerShellCnvError {
            get {
                return ResourceManager.GetString("PowerShellCnvError", resourceCulture);
            }
        }
        
        public static string PowerShellCnvErrorServer {
            get {
                return ResourceManager.GetString("PowerShellCnvErrorServer", resourceCulture);
            }
        }
        
        public static string PowerShellCnvStart {
            get {
                return ResourceManager.GetString("PowerShellCnvStart", resourceCulture);
            }
        }
        
        public static string PressCtrlRForUpdate {
            get {
                return ResourceManager.GetString("PressCtrlRForUpdate", resourceCulture);
            }
        }
        
        public static string Print {
            get {
                return ResourceManager.GetString("Print", resourceCulture);
            }
        }
        
        public static string PrintToolTip {
            get {
                return ResourceManager.GetString("PrintToolTip", resourceCulture);
            }
        }
        
        public static string ProcessDiagramNotFound {
            get {
                return ResourceManager.GetString("ProcessDiagramNotFound", resourceCulture);
            }
        }
        
        public static string ProcessingIndex {
            get {
                return ResourceManager.GetString("ProcessingIndex", resourceCulture);
            }
        }
        
        public static string Project {
            get {
                return ResourceManager.GetString("Project", resourceCulture);
            }
        }
        
        public static string ProjectContextFileAddProject {
            get {
                return ResourceManager.GetString("ProjectContextFileAddProject", resourceCulture);
            }
        }
        
        public static string ProjectContextFileAsMain {
            get {
                return ResourceManager.GetString("ProjectContextFileAsMain", resourceCulture);
            }
        }
        
        public static string ProjectContextFileShow {
            get {
                return ResourceManager.GetString("ProjectContextFileShow", resourceCulture);
            }
        }
        
        public static string ProjectContextFolderAdd {
            get {
                return ResourceManager.GetString("ProjectContextFolderAdd", resourceCulture);
            }
        }
        
        public static string ProjectContextFolderAddExists {
            get {
                return ResourceManager.GetString("ProjectContextFolderAddExists", resourceCulture);
            }
        }
        
        public static string ProjectContextFolderAddFolderExists {
            get {
                return ResourceManager.GetString("ProjectContextFolderAddFolderExists", resourceCulture);
            }
        }
        
        public static string ProjectContextFolderAddLinkExists {
            get {
                return ResourceManager.GetString("ProjectContextFolderAddLinkExists", resourceCulture);
            }
        }
        
        public static string ProjectContextFolderAddNew {
            get {
                return ResourceManager.GetString("ProjectContextFolderAddNew", resourceCulture);
            }
        }
        
        public static string ProjectContextFolderAddUrlLinkExists {
            get {
                return ResourceManager.GetString("ProjectContextFolderAddUrlLinkExists", resourceCulture);
            }
        }
        
        public static string ProjectContextFolderCopy {
            get {
                return ResourceManager.GetString("ProjectContextFolderCopy", resourceCulture);
            }
        }
        
        public static string ProjectContextFolderCut {
            get {
                return ResourceManager.GetString("ProjectContextFolderCut", resourceCulture);
            }
        }
        
        public static string ProjectContextFolderDelete {
            get {
                return ResourceManager.GetString("ProjectContextFolderDelete", resourceCulture);
            }
        }
        
        public static string ProjectContextFolderNewFolder {
            get {
                return ResourceManager.GetString("ProjectContextFolderNewFolder", resourceCulture);
            }
        }
        
        public static string ProjectContextFolderPaste {
            get {
                return ResourceManager.GetString("ProjectContextFolderPaste", resourceCulture);
            }
        }
        
        public static string ProjectContextFolderRename {
            get {
                return ResourceManager.GetString("ProjectContextFolderRename", resourceCulture);
            }
        }
        
        public static string ProjectContextFolderShow {
            get {
                return ResourceManager.GetString("ProjectContextFolderShow", resourceCulture);
            }
        }
        
        public static string ProjectDescription {
            get {
                return ResourceManager.GetString("ProjectDescription", resourceCulture);
            }
        }
        
        public static string ProjectExtraParam {
            get {
                return ResourceManager.GetString("ProjectExtraParam", resourceCulture);
            }
        }
        
        public static string ProjectExtraParamAllowedRunWithoutConfirm {
            get {
                return ResourceManager.GetString("ProjectExtraParamAllowedRunWithoutConfirm", resourceCulture);
            }
        }
        
        public static string ProjectExtraParamAllowedRunWithoutConfirmToolTip {
            get {
                return ResourceManager.GetString("ProjectExtraParamAllowedRunWithoutConfirmToolTip", resourceCulture);
            }
        }
        
        public static string ProjectFiles {
            get {
                return ResourceManager.GetString("ProjectFiles", resourceCulture);
            }
        }
        
        public static string ProjectImportAllCaption {
            get {
                return ResourceManager.GetString("ProjectImportAllCaption", resourceCulture);
            }
        }
        
        public static string ProjectImportAllQuestion {
            get {
                return ResourceManager.GetString("ProjectImportAllQuestion", resourceCulture);
            }
        }
        
        public static string ProjectInParam {
            get {
                return ResourceManager.GetString("ProjectInParam", resourceCulture);
            }
        }
        
        public static string ProjectLastVersionCaption {
            get {
                return ResourceManager.GetString("ProjectLastVersionCaption", resourceCulture);
            }
        }
        
        public static string ProjectLastVersionQuestion {
            get {
                return ResourceManager.GetString("ProjectLastVersionQuestion", resourceCulture);
            }
        }
        
        public static string ProjectMenuFolderAddNew {
            get {
                return ResourceManager.GetString("ProjectMenuFolderAddNew", resourceCulture);
            }
        }
        
        public static string ProjectMenuFolderNewFolder {
            get {
                return ResourceManager.GetString("ProjectMenuFolderNewFolder", resourceCulture);
            }
        }
        
        public static string ProjectNotDiagram {
            get {
                return ResourceManager.GetString("ProjectNotDiagram", resourceCulture);
            }
        }
        
        public static string ProjectOutParam {
            get {
                return ResourceManager.GetString("ProjectOutParam", resourceCulture);
            }
        }
        
        public static string ProjectPath {
            get {
                return ResourceManager.GetString("ProjectPath", resourceCulture);
            }
        }
        
        public static string ProjectPathToolTip {
            get {
                return ResourceManager.GetString("ProjectPathToolTip", resourceCulture);
            }
        }
        
        public static string ProjectProperties {
            get {
                return ResourceManager.GetString("ProjectProperties", resourceCulture);
            }
        }
        
        public static string ProjectProperties1 {
            get {
                return ResourceManager.GetString("ProjectProperties1", resourceCulture);
            }
        }
        
        public static string ProjectSettings {
            get {
                return ResourceManager.GetString("ProjectSettings", resourceCulture);
            }
        }
        
        public static string ProjectVersion100 {
            get {
                return ResourceManager.GetString("ProjectVersion100", resourceCulture);
            }
        }
        
        public static string ProjectVersion125 {
            get {
                return ResourceManager.GetString("ProjectVersion125", resourceCulture);
            }
        }
        
        public static string Properties {
            get {
                return ResourceManager.GetString("Properties", resourceCulture);
            }
        }
        
        public static string Property_Caption {
            get {
                return ResourceManager.GetString("Property.Caption", resourceCulture);
            }
        }
        
        public static string Property_CatalogName {
            get {
                return ResourceManager.GetString("Property.CatalogName", resourceCulture);
            }
        }
        
        public static string Property_DefaultValue {
            get {
                return ResourceManager.GetString("Property.DefaultValue", resourceCulture);
            }
        }
        
        public static string Property_EnumVariants {
            get {
                return ResourceManager.GetString("Property.EnumVariants", resourceCulture);
            }
        }
        
        public static string Property_Name {
            get {
                return ResourceManager.GetString("Property.Name", resourceCulture);
            }
        }
        
        public static string Property_Tooltip {
            get {
                return ResourceManager.GetString("Property.Tooltip", resourceCulture);
            }
        }
        
        public static string Property_Type {
            get {
                return ResourceManager.GetString("Property.Type", resourceCulture);
            }
        }
        
        public static string Property_Value {
            get {
                return ResourceManager.GetString("Property.Value", resourceCulture);
            }
        }
        
        public static string PropertyTitle {
            get {
                return ResourceManager.GetString("PropertyTitle", resourceCulture);
            }
        }
        
        public static string PSName {
            get {
                return ResourceManager.GetString("PSName", resourceCulture);
            }
        }
        
        public static string PSVerifiedCount {
            get {
                return ResourceManager.GetString("PSVerifiedCount", resourceCulture);
            }
        }
        
        public static string Publish {
            get {
                return ResourceManager.GetString("Publish", resourceCulture);
            }
        }
        
        public static string PublishAsDebugRemote {
            get {
                return ResourceManager.GetString("PublishAsDebugRemote", resourceCulture);
            }
        }
        
        public static string PublishAsDebugRemoteLog {
            get {
                return ResourceManager.GetString("PublishAsDebugRemoteLog", resourceCulture);
            }
        }
        
        public static string PublishAsDesktop {
            get {
                return ResourceManager.GetString("PublishAsDesktop", resourceCulture);
            }
        }
        
        public static string PublishAsDesktopLog {
            get {
                return ResourceManager.GetString("PublishAsDesktopLog", resourceCulture);
            }
        }
        
        public static string PublishAsLog {
            get {
                return ResourceManager.GetString("PublishAsLog", resourceCulture);
            }
        }
        
        public static string PublishAsMyRobots {
            get {
                return ResourceManager.GetString("PublishAsMyRobots", resourceCulture);
            }
        }
        
        public static string PublishAsMyRobotsLog {
            get {
                return ResourceManager.GetString("PublishAsMyRobotsLog", resourceCulture);
            }
        }
        
        public static string PublishAsOrkestr {
            get {
                return ResourceManager.GetString("PublishAsOrkestr", resourceCulture);
            }
        }
        
        public static string PublishAsOrkestrLog {
            get {
                return ResourceManager.GetString("PublishAsOrkestrLog", resourceCulture);
            }
        }
        
        public static string PublishAsProject {
            get {
                return ResourceManager.GetString("PublishAsProject", resourceCulture);
            }
        }
        
        public static string PublishAsProjectLog {
            get {
                return ResourceManager.GetString("PublishAsProjectLog", resourceCulture);
            }
        }
        
        public static string PublishAsRobotBlock {
            get {
                return ResourceManager.GetString("PublishAsRobotBlock", resourceCulture);
            }
        }
        
        public static string PublishAsRobotBlockLog {
            get {
                return ResourceManager.GetString("PublishAsRobotBlockLog", resourceCulture);
            }
        }
        
        public static string PublishError {
            get {
                return ResourceManager.GetString("PublishError", resourceCulture);
            }
        }
        
        public static string PublishLogOpen {
            get {
                return ResourceManager.GetString("PublishLogOpen", resourceCulture);
            }
        }
        
        public static string PublishLogOpenToolTip {
            get {
                return ResourceManager.GetString("PublishLogOpenToolTip", resourceCulture);
            }
        }
        
        public static string PublishPackageVersionLabel1 {
            get {
                return ResourceManager.GetString("PublishPackageVersionLabel1", resourceCulture);
            }
        }
        
        public static string PublishPackageVersionLabel2 {
            get {
                return ResourceManager.GetString("PublishPackageVersionLabel2", resourceCulture);
            }
        }
        
        public static string PublishPackageVersionTitle {
            get {
                return ResourceManager.GetString("PublishPackageVersionTitle", resourceCulture);
            }
        }
        
        public static string PublishToolTip {
            get {
                return ResourceManager.GetString("PublishToolTip", resourceCulture);
            }
        }
        
        public static string PubOrk_AddProcess {
            get {
                return ResourceManager.GetString("PubOrk_AddProcess", resourceCulture);
            }
        }
        
        public static string PubOrk_ConnectionSettings {
            get {
                return ResourceManager.GetString("PubOrk_ConnectionSettings", resourceCulture);
            }
        }
        
        public static string PubOrk_Created {
            get {
                return ResourceManager.GetString("PubOrk_Created", resourceCulture);
            }
        }
        
        public static string PubOrk_CurrentVersion {
            get {
                return ResourceManager.GetString("PubOrk_CurrentVersion", resourceCulture);
            }
        }
        
        public static string PubOrk_Delete {
            get {
                return ResourceManager.GetString("PubOrk_Delete", resourceCulture);
            }
        }
        
        public static string PubOrk_Description {
            get {
                return ResourceManager.GetString("PubOrk_Description", resourceCulture);
            }
        }
        
        public static string PubOrk_Download {
            get {
                return ResourceManager.GetString("PubOrk_Download", resourceCulture);
            }
        }
        
        public static string PubOrk_Management {
            get {
                return ResourceManager.GetString("PubOrk_Management", resourceCulture);
            }
        }
        
        public static string PubOrk_Name {
            get {
                return ResourceManager.GetString("PubOrk_Name", resourceCulture);
            }
        }
        
        public static string PubOrk_Processed {
            get {
                return ResourceManager.GetString("PubOrk_Processed", resourceCulture);
            }
        }
        
        public static string PubOrk_ProcessVersions {
            get {
                return ResourceManager.GetString("PubOrk_ProcessVersions", resourceCulture);
            }
        }
        
        public static string PubOrk_PublishSelectedProcess {
            get {
                return ResourceManager.GetString("PubOrk_PublishSelectedProcess", resourceCulture);
            }
        }
        
        public static string PubOrk_Refresh {
            get {
                return ResourceManager.GetString("PubOrk_Refresh", resourceCulture);
            }
        }
        
        public static string PubOrk_SaveAndOpenSherpaProject {
            get {
                return ResourceManager.GetString("PubOrk_SaveAndOpenSherpaProject", resourceCulture);
            }
        }
        
        public static string PubOrk_SaveSherpaProject {
            get {
                return ResourceManager.GetString("PubOrk_SaveSherpaProject", resourceCulture);
            }
        }
        
        public static string PubOrk_SetCurrent {
            get {
                return ResourceManager.GetString("PubOrk_SetCurrent", resourceCulture);
            }
        }
        
        public static string PythonName {
            get {
                return ResourceManager.GetString("PythonName", resourceCulture);
            }
        }
        
        public static string PythonPath {
            get {
                return ResourceManager.GetString("PythonPath", resourceCulture);
            }
        }
        
        public static string PythonPathToolTip {
            get {
                return ResourceManager.GetString("PythonPathToolTip", resourceCulture);
            }
        }
        
        public static string PythonSoPath {
            get {
                return ResourceManager.GetString("PythonSoPath", resourceCulture);
            }
        }
        
        public static string PythonSoPathToolTip {
            get {
                return ResourceManager.GetString("PythonSoPathToolTip", resourceCulture);
            }
        }
        
        public static string QuestionOpenProject {
            get {
                return ResourceManager.GetString("QuestionOpenProject", resourceCulture);
            }
        }
        
        public static string QuickInsert {
            get {
                return ResourceManager.GetString("QuickInsert", resourceCulture);
            }
        }
        
        public static string RaplaceText {
            get {
                return ResourceManager.GetString("RaplaceText", resourceCulture);
            }
        }
        
        public static string RecentSolutions {
            get {
                return ResourceManager.GetString("RecentSolutions", resourceCulture);
            }
        }
        
        public static string RecommendMyBlocksBackupEnable {
            get {
                return ResourceManager.GetString("RecommendMyBlocksBackupEnable", resourceCulture);
            }
        }
        
        public static string Redo {
            get {
                return ResourceManager.GetString("Redo", resourceCulture);
            }
        }
        
        public static string RedoToolTip {
            get {
                return ResourceManager.GetString("RedoToolTip", resourceCulture);
            }
        }
        
        public static string ReGenerateScript {
            get {
                return ResourceManager.GetString("ReGenerateScript", resourceCulture);
            }
        }
        
        public static string ReloadLocalConsole {
            get {
                return ResourceManager.GetString("ReloadLocalConsole", resourceCulture);
            }
        }
        
        public static string ReloadLocalConsolePromt {
            get {
                return ResourceManager.GetString("ReloadLocalConsolePromt", resourceCulture);
            }
        }
        
        public static string ReloadLocalConsoleToolTip {
            get {
                return ResourceManager.GetString("ReloadLocalConsoleToolTip", resourceCulture);
            }
        }
        
        public static string RemoteConsoleWindowCaption {
            get {
                return ResourceManager.GetString("RemoteConsoleWindowCaption", resourceCulture);
            }
        }
        
        public static string RemoveDiagramList {
            get {
                return ResourceManager.GetString("RemoveDiagramList", resourceCulture);
            }
        }
        
        public static string RemoveProjectFromSolutionMenu {
            get {
                return ResourceManager.GetString("RemoveProjectFromSolutionMenu", resourceCulture);
            }
        }
        
        public static string RemoveProjectFromSolutionQuestion {
            get {
                return ResourceManager.GetString("RemoveProjectFromSolutionQuestion", resourceCulture);
            }
        }
        
        public static string RemoveProjectList {
            get {
                return ResourceManager.GetString("RemoveProjectList", resourceCulture);
            }
        }
        
        public static string RemoveUnusedDiagram {
            get {
                return ResourceManager.GetString("RemoveUnusedDiagram", resourceCulture);
            }
        }
        
        public static string RemoveUnusedDiagramText1 {
            get {
                return ResourceManager.GetString("RemoveUnusedDiagramText1", resourceCulture);
            }
        }
        
        public static string RemoveUnusedDiagramText2 {
            get {
                return ResourceManager.GetString("RemoveUnusedDiagramText2", resourceCulture);
            }
        }
        
        public static string RemoveUnusedDiagramText3 {
            get {
                return ResourceManager.GetString("RemoveUnusedDiagramText3", resourceCulture);
            }
        }
        
        public static string RemoveUnusedDiagramText4 {
            get {
                return ResourceManager.GetString("RemoveUnusedDiagramText4", resourceCulture);
            }
        }
        
        public static string RemoveUnusedDiagramText5 {
            get {
                return ResourceManager.GetString("RemoveUnusedDiagramText5", resourceCulture);
            }
        }
        
        public static string Rename {
            get {
                return ResourceManager.GetString("Rename", resourceCulture);
            }
        }
        
        public static string ReplaceCaption {
            get {
                return ResourceManager.GetString("ReplaceCaption", resourceCulture);
            }
        }
        
        public static string ReplaceTab {
            get {
                return ResourceManager.GetString("ReplaceTab", resourceCulture);
            }
        }
        
        public static string ReplaceToolTip {
            get {
                return ResourceManager.GetString("ReplaceToolTip", resourceCulture);
            }
        }
        
        public static string RequiredProperty {
            get {
                return ResourceManager.GetString("RequiredProperty", resourceCulture);
            }
        }
        
        public static string ResetValueSetting {
            get {
                return ResourceManager.GetString("ResetValueSetting", resourceCulture);
            }
        }
        
        public static string ResetValueSettingQuestion {
            get {
                return ResourceManager.GetString("ResetValueSettingQuestion", resourceCulture);
            }
        }
        
        public static string RestartApp {
            get {
                return ResourceManager.GetString("RestartApp", resourceCulture);
            }
        }
        
        public static string RestartAppMessage {
            get {
                return ResourceManager.GetString("RestartAppMessage", resourceCulture);
            }
        }
        
        public static string RobotIDCaption {
            get {
                return ResourceManager.GetString("RobotIDCaption", resourceCulture);
            }
        }
        
        public static string RobotIDTooltip {
            get {
                return ResourceManager.GetString("RobotIDTooltip", resourceCulture);
            }
        }
        
        public static string RobotName {
            get {
                return ResourceManager.GetString("RobotName", resourceCulture);
            }
        }
        
        public static string RobotVersion {
            get {
                return ResourceManager.GetString("RobotVersion", resourceCulture);
            }
        }
        
        public static string Run {
            get {
                return ResourceManager.GetString("Run", resourceCulture);
            }
        }
        
        public static string RunActiveDiagram {
            get {
                return ResourceManager.GetString("RunActiveDiagram", resourceCulture);
            }
        }
        
        public static string RunActiveDiagramText {
            get {
                return ResourceManager.GetString("RunActiveDiagramText", resourceCulture);
            }
        }
        
        public static string RunAfterDebug {
            get {
                return ResourceManager.GetString("RunAfterDebug", resourceCulture);
            }
        }
        
        public static string RunAlternateActiveDiagram {
            get {
                return ResourceManager.GetString("RunAlternateActiveDiagram", resourceCulture);
            }
        }
        
        public static string RunAlternateCaption {
            get {
                return ResourceManager.GetString("RunAlternateCaption", resourceCulture);
            }
        }
        
        public static string RunAlternatePiP {
            get {
                return ResourceManager.GetString("RunAlternatePiP", resourceCulture);
            }
        }
        
        public static string RunCloseRDPSession {
            get {
                return ResourceManager.GetString("RunCloseRDPSession", resourceCulture);
            }
        }
        
        public static string RunCloseRDPSessionTip {
            get {
                return ResourceManager.GetString("RunCloseRDPSessionTip", resourceCulture);
            }
        }
        
        public static string RunPauseToolTip {
            get {
                return ResourceManager.GetString("RunPauseToolTip", resourceCulture);
            }
        }
        
        public static string RunPiPQuestion {
            get {
                return ResourceManager.GetString("RunPiPQuestion", resourceCulture);
            }
        }
        
        public static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        
        public static string SaveAfterCloseMessage {
            get {
                return ResourceManager.GetString("SaveAfterCloseMessage", resourceCulture);
            }
        }
        
        public static string SaveAfterCloseProjectMessage {
            get {
                return ResourceManager.GetString("SaveAfterCloseProjectMessage", resourceCulture);
            }
        }
        
        public static string SaveAfterCloseTitle {
            get {
                return ResourceManager.GetString("SaveAfterCloseTitle", resourceCulture);
            }
        }
        
        public static string SaveAll {
            get {
                return ResourceManager.GetString("SaveAll", resourceCulture);
            }
        }
        
        public static string SaveAndClose {
            get {
                return ResourceManager.GetString("SaveAndClose", resourceCulture);
            }
        }
        
        public static string SaveDiagram {
            get {
                return ResourceManager.GetString("SaveDiagram", resourceCulture);
            }
        }
        
        public static string SaveDiagramAs {
            get {
                return ResourceManager.GetString("SaveDiagramAs", resourceCulture);
            }
        }
        
        public static string SaveDiagramForAttachMessage {
            get {
                return ResourceManager.GetString("SaveDiagramForAttachMessage", resourceCulture);
            }
        }
        
        public static string SaveDiagramForAttachTitle {
            get {
                return ResourceManager.GetString("SaveDiagramForAttachTitle", resourceCulture);
            }
        }
        
        public static string SaveDiagramForLoadImageMessage {
            get {
                return ResourceManager.GetString("SaveDiagramForLoadImageMessage", resourceCulture);
            }
        }
        
        public static string SaveDiagramForLoadImageTitle {
            get {
                return ResourceManager.GetString("SaveDiagramForLoadImageTitle", resourceCulture);
            }
        }
        
        public static string SaveDiagramForPublishMessage {
            get {
                return ResourceManager.GetString("SaveDiagramForPublishMessage", resourceCulture);
            }
        }
        
        public static string SaveDiagramForPublishTitle {
            get {
                return ResourceManager.GetString("SaveDiagramForPublishTitle", resourceCulture);
            }
        }
        
        public static string SaveMainDiagramForRunMessage {
            get {
                return ResourceManager.GetString("SaveMainDiagramForRunMessage", resourceCulture);
            }
        }
        
        public static string SaveProjectAs {
            get {
                return ResourceManager.GetString("SaveProjectAs", resourceCulture);
            }
        }
        
        public static string SaveProjectForGitMessage {
            get {
                return ResourceManager.GetString("SaveProjectForGitMessage", resourceCulture);
            }
        }
        
        public static string SaveProjectForGitTitle {
            get {
                return ResourceManager.GetString("SaveProjectForGitTitle", resourceCulture);
            }
        }
        
        public static string SaveProjectForRunMessage {
            get {
                return ResourceManager.GetString("SaveProjectForRunMessage", resourceCulture);
            }
        }
        
        public static string SaveToFile {
            get {
                return ResourceManager.GetString("SaveToFile", resourceCulture);
            }
        }
        
        public static string SaveToFileToolTip {
            get {
                return ResourceManager.GetString("SaveToFileToolTip", resourceCulture);
            }
        }
        
        public static string SaveToolTip {
            get {
                return ResourceManager.GetString("SaveToolTip", resourceCulture);
            }
        }
        
        public static string ScrapeData {
            get {
                return ResourceManager.GetString("ScrapeData", resourceCulture);
            }
        }
        
        public static string ScrapeDataToolTip {
            get {
                return ResourceManager.GetString("ScrapeDataToolTip", resourceCulture);
            }
        }
        
        public static string ScreenCapture {
            get {
                return ResourceManager.GetString("ScreenCapture", resourceCulture);
            }
        }
        
        public static string ScriptGenerator {
            get {
                return ResourceManager.GetString("ScriptGenerator", resourceCulture);
            }
        }
        
        public static string ScriptGeneratorHelp1 {
            get {
                return ResourceManager.GetString("ScriptGeneratorHelp1", resourceCulture);
            }
        }
        
        public static string ScriptGeneratorProgressText {
            get {
                return ResourceManager.GetString("ScriptGeneratorProgressText", resourceCulture);
            }
        }
        
        public static string ScriptGeneratorStart {
            get {
                return ResourceManager.GetString("ScriptGeneratorStart", resourceCulture);
            }
        }
        
        public static string ScriptGeneratorToolTip {
            get {
                return ResourceManager.GetString("ScriptGeneratorToolTip", resourceCulture);
            }
        }
        
        public static string Search {
            get {
                return ResourceManager.GetString("Search", resourceCulture);
            }
        }
        
        public static string Select {
            get {
                return ResourceManager.GetString("Select", resourceCulture);
            }
        }
        
        public static string SelectAll {
            get {
                return ResourceManager.GetString("SelectAll", resourceCulture);
            }
        }
        
        public static string SelectAllMenu {
            get {
                return ResourceManager.GetString("SelectAllMenu", resourceCulture);
            }
        }
        
        public static string SelectedFileNotValidFile {
            get {
                return ResourceManager.GetString("SelectedFileNotValidFile", resourceCulture);
            }
        }
        
        public static string SelectFolder {
            get {
                return ResourceManager.GetString("SelectFolder", resourceCulture);
            }
        }
        
        public static string SelectImageTitle {
            get {
                return ResourceManager.GetString("SelectImageTitle", resourceCulture);
            }
        }
        
        public static string SelectorRemotePortRobot {
            get {
                return ResourceManager.GetString("SelectorRemotePortRobot", resourceCulture);
            }
        }
        
        public static string SelectorRemotePortRobotToolTip {
            get {
                return ResourceManager.GetString("SelectorRemotePortRobotToolTip", resourceCulture);
            }
        }
        
        public static string SelectProjectInSolutionFirstMessage {
            get {
                return ResourceManager.GetString("SelectProjectInSolutionFirstMessage", resourceCulture);
            }
        }
        
        public static string SendBackward {
            get {
                return ResourceManager.GetString("SendBackward", resourceCulture);
            }
        }
        
        public static string SendToBack {
            get {
                return ResourceManager.GetString("SendToBack", resourceCulture);
            }
        }
        
        public static string SetActiveProjectMenu {
            get {
                return ResourceManager.GetString("SetActiveProjectMenu", resourceCulture);
            }
        }
        
        public static string SetAsMain {
            get {
                return ResourceManager.GetString("SetAsMain", resourceCulture);
            }
        }
        
        public static string SetCursorType {
            get {
                return ResourceManager.GetString("SetCursorType", resourceCulture);
            }
        }
        
        public static string SetDefaultSize {
            get {
                return ResourceManager.GetString("SetDefaultSize", resourceCulture);
            }
        }
        
        public static string Setting {
            get {
                return ResourceManager.GetString("Setting", resourceCulture);
            }
        }
        
        public static string SettingAlignmentConnectionsText {
            get {
                return ResourceManager.GetString("SettingAlignmentConnectionsText", resourceCulture);
            }
        }
        
        public static string SettingAlignmentConnectionsTooltip {
            get {
                return ResourceManager.GetString("SettingAlignmentConnectionsTooltip", resourceCulture);
            }
        }
        
        public static string SettingApp {
            get {
                return ResourceManager.GetString("SettingApp", resourceCulture);
            }
        }
        
        public static string SettingApp1 {
            get {
                return ResourceManager.GetString("SettingApp1", resourceCulture);
            }
        }
        
        public static string SettingAppToolTip {
            get {
                return ResourceManager.GetString("SettingAppToolTip", resourceCulture);
            }
        }
        
        public static string SettingAutoConnectBlock {
            get {
                return ResourceManager.GetString("SettingAutoConnectBlock", resourceCulture);
            }
        }
        
        public static string SettingAutoConnectBlockToolTip {
            get {
                return ResourceManager.GetString("SettingAutoConnectBlockToolTip", resourceCulture);
            }
        }
        
        public static string SettingAutoGlueBlocks {
            get {
                return ResourceManager.GetString("SettingAutoGlueBlocks", resourceCulture);
            }
        }
        
        public static string SettingAutoGlueBlocksTooltip {
            get {
                return ResourceManager.GetString("SettingAutoGlueBlocksTooltip", resourceCulture);
            }
        }
        
        public static string SettingAutoInsertBlock {
            get {
                return ResourceManager.GetString("SettingAutoInsertBlock", resourceCulture);
            }
        }
        
        public static string SettingAutoInsertBlockHelp {
            get {
                return ResourceManager.GetString("SettingAutoInsertBlockHelp", resourceCulture);
            }
        }
        
        public static string SettingAutoPositioningBlock {
            get {
                return ResourceManager.GetString("SettingAutoPositioningBlock", resourceCulture);
            }
        }
        
        public static string SettingAutoPositioningBlockToolTip {
            get {
                return ResourceManager.GetString("SettingAutoPositioningBlockToolTip", resourceCulture);
            }
        }
        
        public static string SettingAutoReplaceBlock {
            get {
                return ResourceManager.GetString("SettingAutoReplaceBlock", resourceCulture);
            }
        }
        
        public static string SettingAutoReplaceBlockHelp {
            get {
                return ResourceManager.GetString("SettingAutoReplaceBlockHelp", resourceCulture);
            }
        }
        
        public static string SettingDebugMinimize {
            get {
                return ResourceManager.GetString("SettingDebugMinimize", resourceCulture);
            }
        }
        
        public static string SettingDebugMinimizeToolTip {
            get {
                return ResourceManager.GetString("SettingDebugMinimizeToolTip", resourceCulture);
            }
        }
        
        public static string SettingDisableUndoRedo {
            get {
                return ResourceManager.GetString("SettingDisableUndoRedo", resourceCulture);
            }
        }
        
        public static string SettingDisableUndoRedoToolTip {
            get {
                return ResourceManager.GetString("SettingDisableUndoRedoToolTip", resourceCulture);
            }
        }
        
        public static string SettingEnableAutoSave {
            get {
                return ResourceManager.GetString("SettingEnableAutoSave", resourceCulture);
            }
        }
        
        public static string SettingEnableAutoSaveToolTip {
            get {
                return ResourceManager.GetString("SettingEnableAutoSaveToolTip", resourceCulture);
            }
        }
        
        public static string SettingEnableGrid {
            get {
                return ResourceManager.GetString("SettingEnableGrid", resourceCulture);
            }
        }
        
        public static string SettingEnableGridToolTip {
            get {
                return ResourceManager.GetString("SettingEnableGridToolTip", resourceCulture);
            }
        }
        
        public static string SettingRunClearLog {
            get {
                return ResourceManager.GetString("SettingRunClearLog", resourceCulture);
            }
        }
        
        public static string SettingRunClearLogToolTip {
            get {
                return ResourceManager.GetString("SettingRunClearLogToolTip", resourceCulture);
            }
        }
        
        public static string SettingRunMinimize {
            get {
                return ResourceManager.GetString("SettingRunMinimize", resourceCulture);
            }
        }
        
        public static string SettingRunMinimizeToolTip {
            get {
                return ResourceManager.GetString("SettingRunMinimizeToolTip", resourceCulture);
            }
        }
        
        public static string SettingRunRemotePortRobot {
            get {
                return ResourceManager.GetString("SettingRunRemotePortRobot", resourceCulture);
            }
        }
        
        public static string SettingRunRemotePortRobotToolTip {
            get {
                return ResourceManager.GetString("SettingRunRemotePortRobotToolTip", resourceCulture);
            }
        }
        
        public static string SettingsGridDescription {
            get {
                return ResourceManager.GetString("SettingsGridDescription", resourceCulture);
            }
        }
        
        public static string SettingsGridName {
            get {
                return ResourceManager.GetString("SettingsGridName", resourceCulture);
            }
        }
        
        public static string SettingSingleRowTabs {
            get {
                return ResourceManager.GetString("SettingSingleRowTabs", resourceCulture);
            }
        }
        
        public static string SettingSingleRowTabsToolTip {
            get {
                return ResourceManager.GetString("SettingSingleRowTabsToolTip", resourceCulture);
            }
        }
        
        public static string SettingsPropertiesHelp {
            get {
                return ResourceManager.GetString("SettingsPropertiesHelp", resourceCulture);
            }
        }
        
        public static string SettingTabDebugRemote {
            get {
                return ResourceManager.GetString("SettingTabDebugRemote", resourceCulture);
            }
        }
        
        public static string SettingTabDefault {
            get {
                return ResourceManager.GetString("SettingTabDefault", resourceCulture);
            }
        }
        
        public static string SettingTabDiagram {
            get {
                return ResourceManager.GetString("SettingTabDiagram", resourceCulture);
            }
        }
        
        public static string SetVariableType {
            get {
                return ResourceManager.GetString("SetVariableType", resourceCulture);
            }
        }
        
        public static string Shapes {
            get {
                return ResourceManager.GetString("Shapes", resourceCulture);
            }
        }
        
        public static string ShowAllVariables {
            get {
                return ResourceManager.GetString("ShowAllVariables", resourceCulture);
            }
        }
        
        public static string ShowAllVariablesDescription {
            get {
                return ResourceManager.GetString("ShowAllVariablesDescription", resourceCulture);
            }
        }
        
        public static string ShowTable {
            get {
                return ResourceManager.GetString("ShowTable", resourceCulture);
            }
        }
        
        public static string SmartAssistant {
            get {
                return ResourceManager.GetString("SmartAssistant", resourceCulture);
            }
        }
        
        public static string SmartAssistantHelp {
            get {
                return ResourceManager.GetString("SmartAssistantHelp", resourceCulture);
            }
        }
        
        public static string SmartAssistantHelp1 {
            get {
                return ResourceManager.GetString("SmartAssistantHelp1", resourceCulture);
            }
        }
        
        public static string SmartAssistantHelp2 {
            get {
                return ResourceManager.GetString("SmartAssistantHelp2", resourceCulture);
            }
        }
        
        public static string SmartAssistantWatermark {
            get {
                return ResourceManager.GetString("SmartAssistantWatermark", resourceCulture);
            }
        }
        
        public static string Solution {
            get {
                return ResourceManager.GetString("Solution", resourceCulture);
            }
        }
        
        public static string SolutionFiles {
            get {
                return ResourceManager.GetString("SolutionFiles", resourceCulture);
            }
        }
        
        public static string SolutionMissingProject {
            get {
                return ResourceManager.GetString("SolutionMissingProject", resourceCulture);
            }
        }
        
        public static string SolutionMissingProjectDisplayName {
            get {
                return ResourceManager.GetString("SolutionMissingProjectDisplayName", resourceCulture);
            }
        }
        
        public static string SpecifyNameNewDiagram {
            get {
                return ResourceManager.GetString("SpecifyNameNewDiagram", resourceCulture);
            }
        }
        
        public static string SplitConnection {
            get {
                return ResourceManager.GetString("SplitConnection", resourceCulture);
            }
        }
        
        public static string SplitConnectionToolTip {
            get {
                return ResourceManager.GetString("SplitConnectionToolTip", resourceCulture);
            }
        }
        
        public static string StartRequestConstructor1 {
            get {
                return ResourceManager.GetString("StartRequestConstructor1", resourceCulture);
            }
        }
        
        public static string StartRequestConstructorToolTip {
            get {
                return ResourceManager.GetString("StartRequestConstructorToolTip", resourceCulture);
            }
        }
        
        public static string StartSAPExplorer {
            get {
                return ResourceManager.GetString("StartSAPExplorer", resourceCulture);
            }
        }
        
        public static string StartValvaRio {
            get {
                return ResourceManager.GetString("StartValvaRio", resourceCulture);
            }
        }
        
        public static string StartValvaRio1 {
            get {
                return ResourceManager.GetString("StartValvaRio1", resourceCulture);
            }
        }
        
        public static string StartValvaRioToolTip {
            get {
                return ResourceManager.GetString("StartValvaRioToolTip", resourceCulture);
            }
        }
        
        public static string StartSherpaRegex {
            get {
                return ResourceManager.GetString("StartSherpaRegex", resourceCulture);
            }
        }
        
        public static string StartSherpaRegex1 {
            get {
                return ResourceManager.GetString("StartSherpaRegex1", resourceCulture);
            }
        }
        
        public static string StartSherpaRegexToolTip {
            get {
                return ResourceManager.GetString("StartSherpaRegexToolTip", resourceCulture);
            }
        }
        
        public static string StartWindowEditor {
            get {
                return ResourceManager.GetString("StartWindowEditor", resourceCulture);
            }
        }
        
        public static string StartWindowEditorToolTip {
            get {
                return ResourceManager.GetString("StartWindowEditorToolTip", resourceCulture);
            }
        }
        
        public static string StateInVar {
            get {
                return ResourceManager.GetString("StateInVar", resourceCulture);
            }
        }
        
        public static string StateOutVar {
            get {
                return ResourceManager.GetString("StateOutVar", resourceCulture);
            }
        }
        
        public static string StatProjectValue {
            get {
                return ResourceManager.GetString("StatProjectValue", resourceCulture);
            }
        }
        
        public static string StepInto {
            get {
                return ResourceManager.GetString("StepInto", resourceCulture);
            }
        }
        
        public static string StepIntoToolTip {
            get {
                return ResourceManager.GetString("StepIntoToolTip", resourceCulture);
            }
        }
        
        public static string StepOver {
            get {
                return ResourceManager.GetString("StepOver", resourceCulture);
            }
        }
        
        public static string StepOverToolTip {
            get {
                return ResourceManager.GetString("StepOverToolTip", resourceCulture);
            }
        }
        
        public static string Stop {
            get {
                return ResourceManager.GetString("Stop", resourceCulture);
            }
        }
        
        public static string StopExecutionBeforeRemovingProjectFromSolutionMessage {
            get {
                return ResourceManager.GetString("StopExecutionBeforeRemovingProjectFromSolutionMessage", resourceCulture);
            }
        }
        
        public static string StopToolTip {
            get {
                return ResourceManager.GetString("StopToolTip", resourceCulture);
            }
        }
        
        public static string StrictValidationExpressions {
            get {
                return ResourceManager.GetString("StrictValidationExpressions", resourceCulture);
            }
        }
        
        public static string StrictValidationExpressionsTooltip {
            get {
                return ResourceManager.GetString("StrictValidationExpressionsTooltip", resourceCulture);
            }
        }
        
        public static string SupportedFiles {
            get {
                return ResourceManager.GetString("SupportedFiles", resourceCulture);
            }
        }
        
        public static string SupressPSParserErrors {
            get {
                return ResourceManager.GetString("SupressPSParserErrors", resourceCulture);
            }
        }
        
        public static string SupressPSParserErrorsToolTip {
            get {
                return ResourceManager.GetString("SupressPSParserErrorsToolTip", resourceCulture);
            }
        }
        
        public static string TabItemClose {
            get {
                return ResourceManager.GetString("TabItemClose", resourceCulture);
            }
        }
        
        public static string TabItemCloseAll {
            get {
                return ResourceManager.GetString("TabItemCloseAll", resourceCulture);
            }
        }
        
        public static string TabItemCloseAllButMain {
            get {
                return ResourceManager.GetString("TabItemCloseAllButMain", resourceCulture);
            }
        }
        
        public static string TabItemCloseAllButThis {
            get {
                return ResourceManager.GetString("TabItemCloseAllButThis", resourceCulture);
            }
        }
        
        public static string Test {
            get {
                return ResourceManager.GetString("Test", resourceCulture);
            }
        }
        
        public static string Text {
            get {
                return ResourceManager.GetString("Text", resourceCulture);
            }
        }
        
        public static string TextBoxFilter {
            get {
                return ResourceManager.GetString("TextBoxFilter", resourceCulture);
            }
        }
        
        public static string TextBoxFilterVariables {
            get {
                return ResourceManager.GetString("TextBoxFilterVariables", resourceCulture);
            }
        }
        
        public static string TextBoxSearchBlocks {
            get {
                return ResourceManager.GetString("TextBoxSearchBlocks", resourceCulture);
            }
        }
        
        public static string TextExpandHide {
            get {
                return ResourceManager.GetString("TextExpandHide", resourceCulture);
            }
        }
        
        public static string TextExpandShow {
            get {
                return ResourceManager.GetString("TextExpandShow", resourceCulture);
            }
        }
        
        public static string TextFiles {
            get {
                return ResourceManager.GetString("TextFiles", resourceCulture);
            }
        }
        
        public static string TextFilter {
            get {
                return ResourceManager.GetString("TextFilter", resourceCulture);
            }
        }
        
        public static string ThemeCaption {
            get {
                return ResourceManager.GetString("ThemeCaption", resourceCulture);
            }
        }
        
        public static string ThemeCaptionTooltip {
            get {
                return ResourceManager.GetString("ThemeCaptionTooltip", resourceCulture);
            }
        }
        
        public static string ThemeDark {
            get {
                return ResourceManager.GetString("ThemeDark", resourceCulture);
            }
        }
        
        public static string ThemeLight {
            get {
                return ResourceManager.GetString("ThemeLight", resourceCulture);
            }
        }
        
        public static string TitleDockLeftWindow {
            get {
                return ResourceManager.GetString("TitleDockLeftWindow", resourceCulture);
            }
        }
        
        public static string TitleDockRightWindow {
            get {
                return ResourceManager.GetString("TitleDockRightWindow", resourceCulture);
            }
        }
        
        public static string TitleEditMyBlocksWindow {
            get {
                return ResourceManager.GetString("TitleEditMyBlocksWindow", resourceCulture);
            }
        }
        
        public static string ToBack {
            get {
                return ResourceManager.GetString("ToBack", resourceCulture);
            }
        }
        
        public static string ToBackToolTip {
            get {
                return ResourceManager.GetString("ToBackToolTip", resourceCulture);
            }
        }
        
        public static string ToFront {
            get {
                return ResourceManager.GetString("ToFront", resourceCulture);
            }
        }
        
        public static string ToFrontToolTip {
            get {
                return ResourceManager.GetString("ToFrontToolTip", resourceCulture);
            }
        }
        
        public static string ToggleExpressionOnPauseItem {
            get {
                return ResourceManager.GetString("ToggleExpressionOnPauseItem", resourceCulture);
            }
        }
        
        public static string ToggleExpressionOnPauseItemMenu {
            get {
                return ResourceManager.GetString("ToggleExpressionOnPauseItemMenu", resourceCulture);
            }
        }
        
        public static string ToggleOutputItem {
            get {
                return ResourceManager.GetString("ToggleOutputItem", resourceCulture);
            }
        }
        
        public static string ToggleOutputItemMenu {
            get {
                return ResourceManager.GetString("ToggleOutputItemMenu", resourceCulture);
            }
        }
        
        public static string ToolboxFileFilter {
            get {
                return ResourceManager.GetString("ToolboxFileFilter", resourceCulture);
            }
        }
        
        public static string Tools {
            get {
                return ResourceManager.GetString("Tools", resourceCulture);
            }
        }
        
        public static string ToolsSelectFile {
            get {
                return ResourceManager.GetString("ToolsSelectFile", resourceCulture);
            }
        }
        
        public static string ToolsSelectFolder {
            get {
                return ResourceManager.GetString("ToolsSelectFolder", resourceCulture);
            }
        }
        
        public static string TopMainWindowSetting {
            get {
                return ResourceManager.GetString("TopMainWindowSetting", resourceCulture);
            }
        }
        
        public static string Topmost {
            get {
                return ResourceManager.GetString("Topmost", resourceCulture);
            }
        }
        
        public static string TraceConnection {
            get {
                return ResourceManager.GetString("TraceConnection", resourceCulture);
            }
        }
        
        public static string TraceConnectionToolTip {
            get {
                return ResourceManager.GetString("TraceConnectionToolTip", resourceCulture);
            }
        }
        
        public static string True {
            get {
                return ResourceManager.GetString("True", resourceCulture);
            }
        }
        
        public static string Type {
            get {
                return ResourceManager.GetString("Type", resourceCulture);
            }
        }
        
        public static string TypeVariable {
            get {
                return ResourceManager.GetString("TypeVariable", resourceCulture);
            }
        }
        
        public static string UiPathSelectorConverter {
            get {
                return ResourceManager.GetString("UiPathSelectorConverter", resourceCulture);
            }
        }
        
        public static string UiPathSelectorConverterHelp {
            get {
                return ResourceManager.GetString("UiPathSelectorConverterHelp", resourceCulture);
            }
        }
        
        public static string UiPathSelectorConverterHelp2 {
            get {
                return ResourceManager.GetString("UiPathSelectorConverterHelp2", resourceCulture);
            }
        }
        
        public static string UiPathSwitch {
            get {
                return ResourceManager.GetString("UiPathSwitch", resourceCulture);
            }
        }
        
        public static string UnablePreparePathForNewProjectMessage {
            get {
                return ResourceManager.GetString("UnablePreparePathForNewProjectMessage", resourceCulture);
            }
        }
        
        public static string Undo {
            get {
                return ResourceManager.GetString("Undo", resourceCulture);
            }
        }
        
        public static string UndoToolTip {
            get {
                return ResourceManager.GetString("UndoToolTip", resourceCulture);
            }
        }
        
        public static string Ungroup {
            get {
                return ResourceManager.GetString("Ungroup", resourceCulture);
            }
        }
        
        public static string UnGroupToolTip {
            get {
                return ResourceManager.GetString("UnGroupToolTip", resourceCulture);
            }
        }
        
        public static string UnhandledException {
            get {
                return ResourceManager.GetString("UnhandledException", resourceCulture);
            }
        }
        
        public static string UnSelectAll {
            get {
                return ResourceManager.GetString("UnSelectAll", resourceCulture);
            }
        }
        
        public static string Update {
            get {
                return ResourceManager.GetString("Update", resourceCulture);
            }
        }
        
        public static string UpdateBlock {
            get {
                return ResourceManager.GetString("UpdateBlock", resourceCulture);
            }
        }
        
        public static string UpdateBlockMessage {
            get {
                return ResourceManager.GetString("UpdateBlockMessage", resourceCulture);
            }
        }
        
        public static string UpdatedBlockCountMessage {
            get {
                return ResourceManager.GetString("UpdatedBlockCountMessage", resourceCulture);
            }
        }
        
        public static string UpdateDiagram {
            get {
                return ResourceManager.GetString("UpdateDiagram", resourceCulture);
            }
        }
        
        public static string UpdateDiagram1 {
            get {
                return ResourceManager.GetString("UpdateDiagram1", resourceCulture);
            }
        }
        
        public static string UpdateDiagramCompleted {
            get {
                return ResourceManager.GetString("UpdateDiagramCompleted", resourceCulture);
            }
        }
        
        public static string UpdateDiagramForced {
            get {
                return ResourceManager.GetString("UpdateDiagramForced", resourceCulture);
            }
        }
        
        public static string UpdateDiagramMessage {
            get {
                return ResourceManager.GetString("UpdateDiagramMessage", resourceCulture);
            }
        }
        
        public static string UpdateDiagramMessageForce {
            get {
                return ResourceManager.GetString("UpdateDiagramMessageForce", resourceCulture);
            }
        }
        
        public static string UpdateDiagramToolTip {
            get {
                return ResourceManager.GetString("UpdateDiagramToolTip", resourceCulture);
            }
        }
        
        public static string UseFullPath {
            get {
                return ResourceManager.GetString("UseFullPath", resourceCulture);
            }
        }
        
        public static string UserClickButton {
            get {
                return ResourceManager.GetString("UserClickButton", resourceCulture);
            }
        }
        
        public static string ValidateErrorTitle {
            get {
                return ResourceManager.GetString("ValidateErrorTitle", resourceCulture);
            }
        }
        
        public static string Value {
            get {
                return ResourceManager.GetString("Value", resourceCulture);
            }
        }
        
        public static string Variable {
            get {
                return ResourceManager.GetString("Variable", resourceCulture);
            }
        }
        
        public static string VariableEmptyStatus {
            get {
                return ResourceManager.GetString("VariableEmptyStatus", resourceCulture);
            }
        }
        
        public static string Variables {
            get {
                return ResourceManager.GetString("Variables", resourceCulture);
            }
        }
        
        public static string VBName {
            get {
                return ResourceManager.GetString("VBName", resourceCulture);
            }
        }
        
        public static string Verify {
            get {
                return ResourceManager.GetString("Verify", resourceCulture);
            }
        }
        
        public static string VerifySuccess {
            get {
                return ResourceManager.GetString("VerifySuccess", resourceCulture);
            }
        }
        
        public static string Version {
            get {
                return ResourceManager.GetString("Version", resourceCulture);
            }
        }
        
        public static string VideoInstruction {
            get {
                return ResourceManager.GetString("VideoInstruction", resourceCulture);
            }
        }
        
        public static string VideoPlayTitle {
            get {
                return ResourceManager.GetString("VideoPlayTitle", resourceCulture);
            }
        }
        
        public static string Volume {
            get {
                return ResourceManager.GetString("Volume", resourceCulture);
            }
        }
        
        public static string WaitCompilationFinish {
            get {
                return ResourceManager.GetString("WaitCompilationFinish", resourceCulture);
            }
        }
        
        public static string WaitForExitCaption {
            get {
                return ResourceManager.GetString("WaitForExitCaption", resourceCulture);
            }
        }
        
        public static string WaitForExitTooltip {
            get {
                return ResourceManager.GetString("WaitForExitTooltip", resourceCulture);
            }
        }
        
        public static string WaitTimeCaption {
            get {
                return ResourceManager.GetString("WaitTimeCaption", resourceCulture);
            }
        }
        
        public static string WaitTimeTooltip {
            get {
                return ResourceManager.GetString("WaitTimeTooltip", resourceCulture);
            }
        }
        
        public static string WarningDuplicateDiag {
            get {
                return ResourceManager.GetString("WarningDuplicateDiag", resourceCulture);
            }
        }
        
        public static string WarningLongPath {
            get {
                return ResourceManager.GetString("WarningLongPath", resourceCulture);
            }
        }
        
        public static string WelcomeTitle {
            get {
                return ResourceManager.GetString("WelcomeTitle", resourceCulture);
            }
        }
        
        public static string WordWrap {
            get {
                return ResourceManager.GetString("WordWrap", resourceCulture);
            }
        }
        
        public static string WorkModeLinux {
            get {
                return ResourceManager.GetString("WorkModeLinux", resourceCulture);
            }
        }
        
        public static string WorkModeWindow {
            get {
                return ResourceManager.GetString("WorkModeWindow", resourceCulture);
            }
        }
        
        public static string WrongPowerShellVersion {
            get {
                return ResourceManager.GetString("WrongPowerShellVersion", resourceCulture);
            }
        }
        
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
    }
}
