/*
 * Collects named integer property identifiers of the kind PropertyCondition takes as its property
 * argument. The block from 30000 to 30174 follows the numbering of Windows UI Automation property
 * ids, so renumbering one would break that correspondence. The block from 50000 holds ids the
 * program defines itself. All values are const, so each is copied into callers at compile time,
 * and a changed number reaches another assembly only after that assembly is rebuilt. Values are
 * unique across both blocks but not contiguous.
 */
namespace ProcessAgent.AutomationHelpers
{
    public class PropertyIds
    {
        /// <summary>
        /// RuntimeId through Culture run without a gap from 30000 to 30015.
        /// </summary>
        public const int RuntimeIdPropertyId = 30000;
        public const int BoundingRectanglePropertyId = 30001;
        public const int ProcessIdPropertyId = 30002;
        public const int ControlTypePropertyId = 30003;
        public const int LocalizedControlTypePropertyId = 30004;
        public const int NamePropertyId = 30005;
        public const int AcceleratorKeyPropertyId = 30006;
        public const int AccessKeyPropertyId = 30007;
        public const int HasKeyboardFocusPropertyId = 30008;
        public const int IsKeyboardFocusablePropertyId = 30009;
        public const int IsEnabledPropertyId = 30010;
        public const int AutomationIdPropertyId = 30011;
        public const int ClassNamePropertyId = 30012;
        public const int HelpTextPropertyId = 30013;
        public const int ClickablePointPropertyId = 30014;
        public const int CulturePropertyId = 30015;
        /// <summary>
        /// The numbers 30016, 30017 and 30019 have no constant here, so LabeledBy at 30018 and
        /// NativeWindowHandle at 30020 sit between unused values.
        /// </summary>
        public const int LabeledByPropertyId = 30018;
        public const int NativeWindowHandlePropertyId = 30020;
        public const int ItemTypePropertyId = 30021;
        public const int IsOffscreenPropertyId = 30022;
        public const int OrientationPropertyId = 30023;
        public const int FrameworkIdPropertyId = 30024;
        public const int IsRequiredForFormPropertyId = 30025;
        public const int ItemStatusPropertyId = 30026;
        /// <summary>
        /// The pattern availability flags from Dock to Window fill 30027 to 30044 in one run; later
        /// availability flags, such as LegacyIAccessible at 30090, are scattered among the property
        /// ids instead.
        /// </summary>
        public const int IsDockPatternAvailablePropertyId = 30027;
        public const int IsExpandCollapsePatternAvailablePropertyId = 30028;
        public const int IsGridItemPatternAvailablePropertyId = 30029;
        public const int IsGridPatternAvailablePropertyId = 30030;
        public const int IsInvokePatternAvailablePropertyId = 30031;
        public const int IsMultipleViewPatternAvailablePropertyId = 30032;
        public const int IsRangeValuePatternAvailablePropertyId = 30033;
        public const int IsScrollPatternAvailablePropertyId = 30034;
        public const int IsScrollItemPatternAvailablePropertyId = 30035;
        public const int IsSelectionItemPatternAvailablePropertyId = 30036;
        public const int IsSelectionPatternAvailablePropertyId = 30037;
        public const int IsTablePatternAvailablePropertyId = 30038;
        public const int IsTableItemPatternAvailablePropertyId = 30039;
        public const int IsTextPatternAvailablePropertyId = 30040;
        public const int IsTogglePatternAvailablePropertyId = 30041;
        public const int IsTransformPatternAvailablePropertyId = 30042;
        public const int IsValuePatternAvailablePropertyId = 30043;
        public const int IsWindowPatternAvailablePropertyId = 30044;
        /// <summary>
        /// From here on, names join a group prefix to a property name, which is why some read
        /// doubled: ValueValue is the Value property of the Value group, and DockDockPosition is
        /// the DockPosition of Dock.
        /// </summary>
        public const int ValueValuePropertyId = 30045;
        public const int ValueIsReadOnlyPropertyId = 30046;
        public const int RangeValueValuePropertyId = 30047;
        public const int RangeValueIsReadOnlyPropertyId = 30048;
        /// <summary>
        /// The RangeValue group covers six consecutive ids, from 30047 to 30052.
        /// </summary>
        public const int RangeValueMinimumPropertyId = 30049;
        public const int RangeValueMaximumPropertyId = 30050;
        public const int RangeValueLargeChangePropertyId = 30051;
        public const int RangeValueSmallChangePropertyId = 30052;
        /// <summary>
        /// The Scroll ids come in horizontal and vertical pairs from 30053 to 30058.
        /// </summary>
        public const int ScrollHorizontalScrollPercentPropertyId = 30053;
        public const int ScrollHorizontalViewSizePropertyId = 30054;
        public const int ScrollVerticalScrollPercentPropertyId = 30055;
        public const int ScrollVerticalViewSizePropertyId = 30056;
        public const int ScrollHorizontallyScrollablePropertyId = 30057;
        public const int ScrollVerticallyScrollablePropertyId = 30058;
        public const int SelectionSelectionPropertyId = 30059;
        public const int SelectionCanSelectMultiplePropertyId = 30060;
        public const int SelectionIsSelectionRequiredPropertyId = 30061;
        /// <summary>
        /// Grid counts take 30062 and 30063, and GridItem follows at 30064 to 30068.
        /// </summary>
        public const int GridRowCountPropertyId = 30062;
        public const int GridColumnCountPropertyId = 30063;
        public const int GridItemRowPropertyId = 30064;
        public const int GridItemColumnPropertyId = 30065;
        public const int GridItemRowSpanPropertyId = 30066;
        public const int GridItemColumnSpanPropertyId = 30067;
        public const int GridItemContainingGridPropertyId = 30068;
        public const int DockDockPositionPropertyId = 30069;
        public const int ExpandCollapseExpandCollapseStatePropertyId = 30070;
        public const int MultipleViewCurrentViewPropertyId = 30071;
        public const int MultipleViewSupportedViewsPropertyId = 30072;
        /// <summary>
        /// The Window group runs from 30073 to 30078, between MultipleView and SelectionItem.
        /// </summary>
        public const int WindowCanMaximizePropertyId = 30073;
        public const int WindowCanMinimizePropertyId = 30074;
        public const int WindowWindowVisualStatePropertyId = 30075;
        public const int WindowWindowInteractionStatePropertyId = 30076;
        public const int WindowIsModalPropertyId = 30077;
        public const int WindowIsTopmostPropertyId = 30078;
        public const int SelectionItemIsSelectedPropertyId = 30079;
        public const int SelectionItemSelectionContainerPropertyId = 30080;
        /// <summary>
        /// The Table and TableItem ids share one run, from 30081 to 30085.
        /// </summary>
        public const int TableRowHeadersPropertyId = 30081;
        public const int TableColumnHeadersPropertyId = 30082;
        public const int TableRowOrColumnMajorPropertyId = 30083;
        public const int TableItemRowHeaderItemsPropertyId = 30084;
        public const int TableItemColumnHeaderItemsPropertyId = 30085;
        public const int ToggleToggleStatePropertyId = 30086;
        public const int TransformCanMovePropertyId = 30087;
        public const int TransformCanResizePropertyId = 30088;
        public const int TransformCanRotatePropertyId = 30089;
        /// <summary>
        /// The LegacyIAccessible availability flag at 30090 comes first, followed by ten properties
        /// from 30091 to 30100.
        /// </summary>
        public const int IsLegacyIAccessiblePatternAvailablePropertyId = 30090;
        public const int LegacyIAccessibleChildIdPropertyId = 30091;
        public const int LegacyIAccessibleNamePropertyId = 30092;
        public const int LegacyIAccessibleValuePropertyId = 30093;
        public const int LegacyIAccessibleDescriptionPropertyId = 30094;
        public const int LegacyIAccessibleRolePropertyId = 30095;
        public const int LegacyIAccessibleStatePropertyId = 30096;
        public const int LegacyIAccessibleHelpPropertyId = 30097;
        public const int LegacyIAccessibleKeyboardShortcutPropertyId = 30098;
        public const int LegacyIAccessibleSelectionPropertyId = 30099;
        public const int LegacyIAccessibleDefaultActionPropertyId = 30100;
        public const int AriaRolePropertyId = 30101;
        public const int AriaPropertiesPropertyId = 30102;
        public const int IsDataValidForFormPropertyId = 30103;
        public const int ControllerForPropertyId = 30104;
        public const int DescribedByPropertyId = 30105;
        public const int FlowsToPropertyId = 30106;
        public const int ProviderDescriptionPropertyId = 30107;
        public const int IsItemContainerPatternAvailablePropertyId = 30108;
        public const int IsVirtualizedItemPatternAvailablePropertyId = 30109;
        public const int IsSynchronizedInputPatternAvailablePropertyId = 30110;
        public const int OptimizeForVisualContentPropertyId = 30111;
        public const int IsObjectModelPatternAvailablePropertyId = 30112;
        /// <summary>
        /// The Annotation properties take 30113 to 30117, and the availability flag follows them at
        /// 30118.
        /// </summary>
        public const int AnnotationAnnotationTypeIdPropertyId = 30113;
        public const int AnnotationAnnotationTypeNamePropertyId = 30114;
        public const int AnnotationAuthorPropertyId = 30115;
        public const int AnnotationDateTimePropertyId = 30116;
        public const int AnnotationTargetPropertyId = 30117;
        public const int IsAnnotationPatternAvailablePropertyId = 30118;
        public const int IsTextPattern2AvailablePropertyId = 30119;
        /// <summary>
        /// The Styles properties take 30120 to 30126, and their availability flag follows at 30127.
        /// </summary>
        public const int StylesStyleIdPropertyId = 30120;
        public const int StylesStyleNamePropertyId = 30121;
        public const int StylesFillColorPropertyId = 30122;
        public const int StylesFillPatternStylePropertyId = 30123;
        public const int StylesShapePropertyId = 30124;
        public const int StylesFillPatternColorPropertyId = 30125;
        public const int StylesExtendedPropertiesPropertyId = 30126;
        public const int IsStylesPatternAvailablePropertyId = 30127;
        /// <summary>
        /// Here the availability flag at 30128 comes before the item properties at 30129 to 30131,
        /// so whether a flag precedes or follows its group cannot be inferred from the numbers.
        /// </summary>
        public const int IsSpreadsheetPatternAvailablePropertyId = 30128;
        public const int SpreadsheetItemFormulaPropertyId = 30129;
        public const int SpreadsheetItemAnnotationObjectsPropertyId = 30130;
        public const int SpreadsheetItemAnnotationTypesPropertyId = 30131;
        public const int IsSpreadsheetItemPatternAvailablePropertyId = 30132;
        /// <summary>
        /// Transform2 CanZoom is at 30133, but the zoom level, minimum and maximum come later at
        /// 30145 to 30147, so one group's ids need not be adjacent.
        /// </summary>
        public const int Transform2CanZoomPropertyId = 30133;
        public const int IsTransformPattern2AvailablePropertyId = 30134;
        public const int LiveSettingPropertyId = 30135;
        public const int IsTextChildPatternAvailablePropertyId = 30136;
        public const int IsDragPatternAvailablePropertyId = 30137;
        public const int DragIsGrabbedPropertyId = 30138;
        public const int DragDropEffectPropertyId = 30139;
        public const int DragDropEffectsPropertyId = 30140;
        public const int IsDropTargetPatternAvailablePropertyId = 30141;
        public const int DropTargetDropTargetEffectPropertyId = 30142;
        public const int DropTargetDropTargetEffectsPropertyId = 30143;
        /// <summary>
        /// DragGrabbedItems at 30144 follows the DropTarget ids, even though the other Drag ids sit
        /// at 30137 to 30140.
        /// </summary>
        public const int DragGrabbedItemsPropertyId = 30144;
        public const int Transform2ZoomLevelPropertyId = 30145;
        public const int Transform2ZoomMinimumPropertyId = 30146;
        public const int Transform2ZoomMaximumPropertyId = 30147;
        public const int FlowsFromPropertyId = 30148;
        public const int IsTextEditPatternAvailablePropertyId = 30149;
        public const int IsPeripheralPropertyId = 30150;
        public const int IsCustomNavigationPatternAvailablePropertyId = 30151;
        /// <summary>
        /// PositionInSet, SizeOfSet and Level take three consecutive ids, from 30152 to 30154.
        /// </summary>
        public const int PositionInSetPropertyId = 30152;
        public const int SizeOfSetPropertyId = 30153;
        public const int LevelPropertyId = 30154;
        public const int AnnotationTypesPropertyId = 30155;
        public const int AnnotationObjectsPropertyId = 30156;
        public const int LandmarkTypePropertyId = 30157;
        public const int LocalizedLandmarkTypePropertyId = 30158;
        public const int FullDescriptionPropertyId = 30159;
        public const int FillColorPropertyId = 30160;
        public const int OutlineColorPropertyId = 30161;
        public const int FillTypePropertyId = 30162;
        public const int VisualEffectsPropertyId = 30163;
        public const int OutlineThicknessPropertyId = 30164;
        public const int CenterPointPropertyId = 30165;
        public const int RotationPropertyId = 30166;
        public const int SizePropertyId = 30167;
        public const int IsSelectionPattern2AvailablePropertyId = 30168;
        /// <summary>
        /// The Selection2 group runs from 30168 to 30172, with its availability flag first.
        /// </summary>
        public const int Selection2FirstSelectedItemPropertyId = 30169;
        public const int Selection2LastSelectedItemPropertyId = 30170;
        public const int Selection2CurrentSelectedItemPropertyId = 30171;
        public const int Selection2ItemCountPropertyId = 30172;
        public const int HeadingLevelPropertyId = 30173;
        /// <summary>
        /// IsDialog at 30174 is the highest value in the 30000 block.
        /// </summary>
        public const int IsDialogPropertyId = 30174;


        /* Sherpa spesific attributes */
        public const int Internet_CssSelectorPropertyId = 50000;
        /// <summary>
        /// The program's own ids start at 50000 with CssSelector, far above the 30000 block, so the
        /// two ranges stay apart.
        /// </summary>
        public const int Internet_SourceIndexPropertyId = 50001;
        public const int Internet_IdPropertyId = 50003;
        public const int Internet_NamePropertyId = 50004;
        public const int Internet_HrefPropertyId = 50005;
        public const int Internet_TitlePropertyId = 50006;
        public const int Internet_UrlPropertyId = 50007;
        public const int Internet_ReferrerPropertyId = 50008;
        public const int Internet_ReadyStatePropertyId = 50009;
        public const int Internet_CharsetPropertyId = 50010;
        public const int Internet_DomainPropertyId = 50011;
        public const int Internet_ProtocolPropertyId = 50012;
        /// <summary>
        /// The Internet_ ids fill 50000 to 50017 in order, except for 50002.
        /// </summary>
        public const int Internet_CookiePropertyId = 50013;
        public const int Internet_InnerTextPropertyId = 50014;
        public const int Internet_OuterTextPropertyId = 50015;
        public const int Internet_InnerHTMLPropertyId = 50016;
        public const int Internet_OuterHTMLPropertyId = 50017;
        /// <summary>
        /// IndexPropertyId holds 50002 and fills the one gap in the Internet_ run, although it is
        /// declared after 50017; source order here does not follow value order.
        /// </summary>
        public const int IndexPropertyId = 50002;
        /// <summary>
        /// Text, States and BindIndex continue on from 50018.
        /// </summary>
        public const int TextPropertyId = 50018;
        public const int StatesPropertyId = 50019;
        /// <summary>
        /// BindIndexPropertyId at 50020 is the highest value in the class, so the next unused
        /// custom id is 50021. Search for a number before adding it, because entries such as
        /// IndexPropertyId are declared out of order.
        /// </summary>
        public const int BindIndexPropertyId = 50020;
    }
}
