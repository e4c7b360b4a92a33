/*
 * Defines the XML shape of one `<block>` element for XmlSerializer: a single flat bag of settings,
 * where each kind of block fills only the subset it uses and leaves the rest null. Plain strings
 * map straight to elements of the same name. Every bool?, int? and float? setting is marked
 * XmlIgnore and reaches the XML through a public string twin that carries the real element name.
 * Each twin's getter returns null when the typed value is unset, so XmlSerializer leaves that
 * element out, and its setter parses the text back, turning unparsable text into null. Nested
 * BlockSelector objects and the ProcessID text are delegated to their own types, while Result
 * lives in memory only.
 */
using System;
using System.Xml.Serialization;

namespace ProcessAgent
{
    /// <summary>
    /// XmlSerializer builds instances through the implicit public parameterless constructor, so
    /// property initializers run before any element is read. Adding a constructor with parameters
    /// and no parameterless one would stop this type from deserializing. The root name applies only
    /// when a block is the document root; when a block is a member of another serialized type, that
    /// member's element name is used instead.
    /// </summary>
    [XmlRoot("block")]
    public class BaseUIBlock
    {
        /// <summary>
        /// XmlIgnore keeps this property out of both writing and reading. After a save and load it
        /// is back to its default null, so anything stored here must be rebuilt at run time and is
        /// never carried between sessions.
        /// </summary>
        [XmlIgnore]
        public MainHelpers.PSResult Result { get; set; } //2024-09-10 здесь не "Diagnostic" - а реальные данные (без сериализации)

        /// <summary>
        /// XmlSerializer assigns only members whose elements appear in the input, so the
        /// initializer value survives when `&lt;ID&gt;` is absent. Because "" is not null, the
        /// element is then emitted on the next save. An explicit empty element also reads back as
        /// "", so a missing ID and an empty ID look the same once loaded.
        /// </summary>
        [XmlElement("ID")]
        public string ID { get; set; } = ""; //2024-09-10 - создаются блоки без полей ID, но при записи добавлять пустые

        /// <summary>
        /// Same initializer rule as ID: a block that never had an InternalName still writes an
        /// empty `&lt;InternalName&gt;` element. InternalValue below has no initializer, so it
        /// stays null and is omitted until something assigns it.
        /// </summary>
        [XmlElement("InternalName")]
        public string InternalName { get; set; } = "";

        /// <summary>
        /// Plain string, null by default, and written only once assigned. An assigned "" is written
        /// as an empty element and reads back as "", not null, so null and "" stay distinct across
        /// a save and load.
        /// </summary>
        [XmlElement("InternalValue")]
        public string InternalValue { get; set; }


        /// <summary>
        /// Stored verbatim. No check here ties it to any fixed list of actions, so whatever text is
        /// present is what the consumer receives.
        /// </summary>
        [XmlElement("Action")]
        public string Action
        {
            get;
            set;
        }


        /// <summary>
        /// Free text kept exactly as given; no parsing or validation happens in this type.
        /// </summary>
        [XmlElement("KeyModifier")]
        public string KeyModifier
        {
            get;
            set;
        }


        /// <summary>
        /// Stored as raw text. Nothing here checks it against the typed settings below, so it can
        /// disagree with them without any error on load.
        /// </summary>
        [XmlElement("DataType")]
        public string DataType
        {
            get;
            set;
        }


        /// <summary>
        /// Plain string, null until set; a null value omits the element.
        /// </summary>
        [XmlElement("CellValueType")]
        public string CellValueType
        {
            get;
            set;
        }


        /// <summary>
        /// The file name is kept as text only. The file is not opened or checked for existence
        /// during serialization.
        /// </summary>
        [XmlElement("CsvFileName")]
        public string CsvFileName
        {
            get;
            set;
        }

        /// <summary>
        /// The value code should read. Null covers two cases that cannot be told apart afterwards:
        /// the element was absent, or its text was not a valid boolean.
        /// </summary>
        [XmlIgnore]
        public bool? SimulateMove
        {
            get;
            set;
        }


        /// <summary>
        /// First of the bool twins, and all the others follow this same shape. Reading runs the
        /// text through bool.TryParse, which ignores case and surrounding white space: "true" gives
        /// true, " FALSE " gives false, and "1", "yes" or "" give null. Writing uses bool.ToString,
        /// which produces "True" or "False"; both read back unchanged, so a saved value
        /// round-trips.
        /// </summary>
        [XmlElement("SimulateMove")]
        public string SimulateMove_
        {
            get
            {
                // The double negation is the same test as SimulateMove being null. Returning null
                // here is what makes XmlSerializer skip the element, so unset flags leave no trace
                // in the file.
                if (!(SimulateMove is not null))
                {
                    return null;
                }

                return SimulateMove.ToString();
            }
            set
            {
                // An empty element arrives as "", which fails TryParse and falls into the null
                // branch, the same result as a missing element.
                if (!bool.TryParse(value, out var result2))
                {
                    // Assigning null explicitly means bad text clears any earlier value instead of
                    // keeping it. Setting SimulateMove_ = "maybe" on a block that held true leaves
                    // SimulateMove null.
                    bool? result3 = null;
                    SimulateMove = result3;
                }
                else
                {
                    SimulateMove = result2;
                }
            }
        }

        [XmlIgnore]
        public bool? AbsolutePoint
        {
            get;
            set;
        }


        /// <summary>
        /// Loading from XML and assigning this twin in code take the same path. Assigning "False"
        /// in code stores false, not null, and a later save writes
        /// `&lt;AbsolutePoint&gt;False&lt;/AbsolutePoint&gt;`.
        /// </summary>
        [XmlElement("AbsolutePoint")]
        public string AbsolutePoint_
        {
            get
            {
                if (!(AbsolutePoint is not null))
                {
                    return null;
                }

                return AbsolutePoint.ToString();
            }
            set
            {
                if (!bool.TryParse(value, out var result2))
                {
                    bool? result3 = null;
                    AbsolutePoint = result3;
                }
                else
                {
                    AbsolutePoint = result2;
                }
            }
        }

        [XmlIgnore]
        public bool? SimulateMessages
        {
            get;
            set;
        }


        /// <summary>
        /// Three states survive a round trip: absent (null), "False" and "True". Consumers decide
        /// what null means, because this type supplies no default.
        /// </summary>
        [XmlElement("SimulateMessages")]
        public string SimulateMessages_
        {
            get
            {
                if (!(SimulateMessages is not null))
                {
                    return null;
                }

                return SimulateMessages.ToString();
            }
            set
            {
                if (!bool.TryParse(value, out var result2))
                {
                    bool? result3 = null;
                    SimulateMessages = result3;
                }
                else
                {
                    SimulateMessages = result2;
                }
            }
        }

        /// <summary>
        /// Null and 0 are distinct here. Zero is a real parsed value and is written as "0", while
        /// null omits the element.
        /// </summary>
        [XmlIgnore]
        public int? IndexRow
        {
            get;
            set;
        }


        /// <summary>
        /// First of the int twins. int.TryParse with default integer styles and the current culture
        /// accepts surrounding white space and a leading sign: " 12 " gives 12 and "-3" gives -3.
        /// "1,000", "12.0" and "3000000000" (above Int32.MaxValue) all give null rather than an
        /// exception. Writing uses int.ToString, whose output parses back to the same number.
        /// </summary>
        [XmlElement("IndexRow")]
        public string IndexRow_
        {
            get
            {
                if (!(IndexRow is not null))
                {
                    return null;
                }

                return IndexRow.ToString();
            }
            set
            {
                // There is no range check, so negative or very large in-range values are stored
                // exactly as parsed. Any bounds must be enforced by the code that uses the value.
                if (!int.TryParse(value, out var result2))
                {
                    int? result3 = null;
                    IndexRow = result3;
                }
                else
                {
                    IndexRow = result2;
                }
            }
        }

        [XmlIgnore]
        public int? IndexCol
        {
            get;
            set;
        }


        /// <summary>
        /// Kept independently of IndexRow. A block may carry one index while the other is null, and
        /// nothing here pairs them up.
        /// </summary>
        [XmlElement("IndexCol")]
        public string IndexCol_
        {
            get
            {
                if (!(IndexCol is not null))
                {
                    return null;
                }

                return IndexCol.ToString();
            }
            set
            {
                if (!int.TryParse(value, out var result2))
                {
                    int? result3 = null;
                    IndexCol = result3;
                }
                else
                {
                    IndexCol = result2;
                }
            }
        }

        [XmlIgnore]
        public bool? CanUsedFast
        {
            get;
            set;
        }


        /// <summary>
        /// Same tri-state boolean twin. "True" or "False" in any letter case loads, and anything
        /// else becomes null.
        /// </summary>
        [XmlElement("CanUsedFast")]
        public string CanUsedFast_
        {
            get
            {
                if (!(CanUsedFast is not null))
                {
                    return null;
                }

                return CanUsedFast.ToString();
            }
            set
            {
                if (!bool.TryParse(value, out var result2))
                {
                    bool? result3 = null;
                    CanUsedFast = result3;
                }
                else
                {
                    CanUsedFast = result2;
                }
            }
        }

        /// <summary>
        /// XmlIgnore keeps the object itself out of the XML. It is persisted only as the text
        /// produced by XmlProcessID below.
        /// </summary>
        [XmlIgnore]
        public MainHelpers.ProcessID ProcessID
        {
            get;
            set;
        }


        /// <summary>
        /// The getter uses the null-conditional call, so a null ProcessID yields null and the
        /// element is omitted. The setter hands the raw element text straight to
        /// MainHelpers.ProcessID.Deserialize, with no TryParse step in between. The text format and
        /// the handling of bad input are therefore decided by that type, and Serialize and
        /// Deserialize must stay inverse for a saved block to load back the same.
        /// </summary>
        [XmlElement("ProcessID")]
        public string XmlProcessID
        {
            get
            {
                return ProcessID?.Serialize();
            }
            set
            {
                ProcessID = MainHelpers.ProcessID.Deserialize(value);
            }
        }

        /// <summary>
        /// Nullable int. Null means no value was loaded or set, and it is distinct from 0.
        /// </summary>
        [XmlIgnore]
        public int? OverTime
        {
            get;
            set;
        }


        /// <summary>
        /// Follows the int twin rules: " 500 " loads as 500, "5e2" or "500ms" load as null, and
        /// null is not written back.
        /// </summary>
        [XmlElement("OverTime")]
        public string OverTime_
        {
            get
            {
                if (!(OverTime is not null))
                {
                    return null;
                }

                return OverTime.ToString();
            }
            set
            {
                if (!int.TryParse(value, out var result2))
                {
                    int? result3 = null;
                    OverTime = result3;
                }
                else
                {
                    OverTime = result2;
                }
            }
        }

        [XmlIgnore]
        public int? TimeAfterDown
        {
            get;
            set;
        }


        /// <summary>
        /// A value such as "-50" loads as -50 because a leading sign is allowed. Nothing here
        /// rejects negative values.
        /// </summary>
        [XmlElement("TimeAfterDown")]
        public string TimeAfterDown_
        {
            get
            {
                if (!(TimeAfterDown is not null))
                {
                    return null;
                }

                return TimeAfterDown.ToString();
            }
            set
            {
                if (!int.TryParse(value, out var result2))
                {
                    int? result3 = null;
                    TimeAfterDown = result3;
                }
                else
                {
                    TimeAfterDown = result2;
                }
            }
        }

        [XmlIgnore]
        public int? WheelDelta
        {
            get;
            set;
        }


        /// <summary>
        /// Negative text is accepted, so "-120" loads as -120. Text outside the Int32 range gives
        /// null instead of overflowing.
        /// </summary>
        [XmlElement("WheelDelta")]
        public string WheelDelta_
        {
            get
            {
                if (!(WheelDelta is not null))
                {
                    return null;
                }

                return WheelDelta.ToString();
            }
            set
            {
                if (!int.TryParse(value, out var result2))
                {
                    int? result3 = null;
                    WheelDelta = result3;
                }
                else
                {
                    WheelDelta = result2;
                }
            }
        }


        /// <summary>
        /// Serialized as a nested `&lt;Selector&gt;` element containing BlockSelector's own
        /// members. A null selector writes nothing, and a missing element leaves it null after
        /// load, so callers must check before using it.
        /// </summary>
        [XmlElement("Selector")]
        public BlockSelector Selector
        {
            get;
            set;
        }


        /// <summary>
        /// Independent of Selector. The separate Selector2 settings below (delay, wait time,
        /// attempts, pause per scroll, appear type) are stored on this block rather than inside
        /// this object, so they load even when Selector2 itself is null.
        /// </summary>
        [XmlElement("Selector2")]
        public BlockSelector Selector2
        {
            get;
            set;
        }


        /// <summary>
        /// Stored as element text. XmlSerializer escapes markup characters on write and restores
        /// them on read, so the stored string comes back unchanged.
        /// </summary>
        [XmlElement("ThumbImage")]
        public string ThumbImage
        {
            get;
            set;
        }


        /// <summary>
        /// Kept as a string and never parsed here, unlike the OffsetX and OffsetY int settings. Any
        /// format inside it is interpreted only by its consumer.
        /// </summary>
        [XmlElement("ClickOffset")]
        public string ClickOffset
        {
            get;
            set;
        }


        /// <summary>
        /// Plain path-like text with no checks against the file system.
        /// </summary>
        [XmlElement("FolderFile")]
        public string FolderFile
        {
            get;
            set;
        }


        [XmlIgnore]
        public bool? AutoScroll
        {
            get;
            set;
        }


        /// <summary>
        /// Boolean twin with the same rules. Text such as "on" or "1" loads as null, and that null
        /// is then omitted on the next save, so such text does not survive a round trip.
        /// </summary>
        [XmlElement("AutoScroll")]
        public string AutoScroll_
        {
            get
            {
                if (!(AutoScroll is not null))
                {
                    return null;
                }

                return AutoScroll.ToString();
            }
            set
            {
                if (!bool.TryParse(value, out var result2))
                {
                    bool? result3 = null;
                    AutoScroll = result3;
                }
                else
                {
                    AutoScroll = result2;
                }
            }
        }

        [XmlIgnore]
        public bool? UseInvoke
        {
            get;
            set;
        }


        /// <summary>
        /// Same parse-or-null setter. A value written by this type is always "True" or "False", so
        /// files saved by this class reload with the same value.
        /// </summary>
        [XmlElement("UseInvoke")]
        public string UseInvoke_
        {
            get
            {
                if (!(UseInvoke is not null))
                {
                    return null;
                }

                return UseInvoke.ToString();
            }
            set
            {
                if (!bool.TryParse(value, out var result2))
                {
                    bool? result3 = null;
                    UseInvoke = result3;
                }
                else
                {
                    UseInvoke = result2;
                }
            }
        }

        [XmlIgnore]
        public bool? UseClick
        {
            get;
            set;
        }


        /// <summary>
        /// Standard boolean twin. An empty `&lt;UseClick/&gt;` element reads as null, the same as a
        /// missing element.
        /// </summary>
        [XmlElement("UseClick")]
        public string UseClick_
        {
            get
            {
                if (!(UseClick is not null))
                {
                    return null;
                }

                return UseClick.ToString();
            }
            set
            {
                if (!bool.TryParse(value, out var result2))
                {
                    bool? result3 = null;
                    UseClick = result3;
                }
                else
                {
                    UseClick = result2;
                }
            }
        }

        [XmlIgnore]
        public bool? AutoDepressing
        {
            get;
            set;
        }


        /// <summary>
        /// Standard boolean twin. Invalid text clears the value instead of throwing, so loading a
        /// block never fails on this field.
        /// </summary>
        [XmlElement("AutoDepressing")]
        public string AutoDepressing_
        {
            get
            {
                if (!(AutoDepressing is not null))
                {
                    return null;
                }

                return AutoDepressing.ToString();
            }
            set
            {
                if (!bool.TryParse(value, out var result2))
                {
                    bool? result3 = null;
                    AutoDepressing = result3;
                }
                else
                {
                    AutoDepressing = result2;
                }
            }
        }

        [XmlIgnore]
        public int? WaitTime
        {
            get;
            set;
        }


        /// <summary>
        /// Int twin. "0" loads as 0 and is written back as "0", while "" loads as null and is
        /// dropped. Code must not treat a missing value as zero unless it chooses to.
        /// </summary>
        [XmlElement("WaitTime")]
        public string WaitTime_
        {
            get
            {
                if (!(WaitTime is not null))
                {
                    return null;
                }

                return WaitTime.ToString();
            }
            set
            {
                if (!int.TryParse(value, out var result2))
                {
                    int? result3 = null;
                    WaitTime = result3;
                }
                else
                {
                    WaitTime = result2;
                }
            }
        }

        [XmlIgnore]
        public int? DelayBeforeSelector2
        {
            get;
            set;
        }


        /// <summary>
        /// Int twin for the second selector. It is kept on the block, not inside Selector2, so it
        /// persists even when Selector2 is null.
        /// </summary>
        [XmlElement("DelayBeforeSelector2")]
        public string DelayBeforeSelector2_
        {
            get
            {
                if (!(DelayBeforeSelector2 is not null))
                {
                    return null;
                }

                return DelayBeforeSelector2.ToString();
            }
            set
            {
                if (!int.TryParse(value, out var result2))
                {
                    int? result3 = null;
                    DelayBeforeSelector2 = result3;
                }
                else
                {
                    DelayBeforeSelector2 = result2;
                }
            }
        }

        [XmlIgnore]
        public int? WaitTimeSelector2
        {
            get;
            set;
        }


        /// <summary>
        /// Same int rules. " 3000 " loads as 3000, and "3 000" with an inner space loads as null.
        /// </summary>
        [XmlElement("WaitTimeSelector2")]
        public string WaitTimeSelector2_
        {
            get
            {
                if (!(WaitTimeSelector2 is not null))
                {
                    return null;
                }

                return WaitTimeSelector2.ToString();
            }
            set
            {
                if (!int.TryParse(value, out var result2))
                {
                    int? result3 = null;
                    WaitTimeSelector2 = result3;
                }
                else
                {
                    WaitTimeSelector2 = result2;
                }
            }
        }

        [XmlIgnore]
        public int? AttemptsSelector2
        {
            get;
            set;
        }


        /// <summary>
        /// Int twin. No minimum is enforced, so "0" or "-1" are stored as given and any retry loop
        /// using this value must handle them.
        /// </summary>
        [XmlElement("AttemptsSelector2")]
        public string AttemptsSelector2_
        {
            get
            {
                if (!(AttemptsSelector2 is not null))
                {
                    return null;
                }

                return AttemptsSelector2.ToString();
            }
            set
            {
                if (!int.TryParse(value, out var result2))
                {
                    int? result3 = null;
                    AttemptsSelector2 = result3;
                }
                else
                {
                    AttemptsSelector2 = result2;
                }
            }
        }

        [XmlIgnore]
        public int? PausePerScrollSelector2
        {
            get;
            set;
        }


        /// <summary>
        /// Same int rules. A value that fails to parse is silently replaced by null and omitted on
        /// the next save.
        /// </summary>
        [XmlElement("PausePerScrollSelector2")]
        public string PausePerScrollSelector2_
        {
            get
            {
                if (!(PausePerScrollSelector2 is not null))
                {
                    return null;
                }

                return PausePerScrollSelector2.ToString();
            }
            set
            {
                if (!int.TryParse(value, out var result2))
                {
                    int? result3 = null;
                    PausePerScrollSelector2 = result3;
                }
                else
                {
                    PausePerScrollSelector2 = result2;
                }
            }
        }


        /// <summary>
        /// Plain string, unlike the numeric Selector2 settings around it, so any text is kept
        /// exactly.
        /// </summary>
        [XmlElement("AppearTypeSelector2")]
        public string AppearTypeSelector2
        {
            get;
            set;
        }


        /// <summary>
        /// Stored verbatim, including leading or trailing spaces, because no trimming happens for
        /// plain strings.
        /// </summary>
        [XmlElement("SelectText")]
        public string SelectText
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable int whose null means unset, not zero.
        /// </summary>
        [XmlIgnore]
        public int? DelayBefore
        {
            get;
            set;
        }


        /// <summary>
        /// Int twin. "250" loads as 250, and "250.0" loads as null because decimal points are not
        /// accepted by integer parsing.
        /// </summary>
        [XmlElement("DelayBefore")]
        public string DelayBefore_
        {
            get
            {
                if (!(DelayBefore is not null))
                {
                    return null;
                }

                return DelayBefore.ToString();
            }
            set
            {
                if (!int.TryParse(value, out var result2))
                {
                    int? result3 = null;
                    DelayBefore = result3;
                }
                else
                {
                    DelayBefore = result2;
                }
            }
        }


        /// <summary>
        /// Plain text, passed through unchanged.
        /// </summary>
        [XmlElement("AttributeName")]
        public string AttributeName
        {
            get;
            set;
        }


        /// <summary>
        /// Plain text, null until set and omitted while null.
        /// </summary>
        [XmlElement("ReplaceModule")]
        public string ReplaceModule
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable float, null when the element is absent or its text was rejected by the parser
        /// used in the twin below.
        /// </summary>
        [XmlIgnore]
        public float? ReplaceScale
        {
            get;
            set;
        }


        /// <summary>
        /// Reading delegates to ClassSystem.ToTryFloat, so the accepted formats are whatever that
        /// helper allows. Writing uses float.ToString under the current culture, so 1.5 can come
        /// out as "1,5" where the comma is the decimal separator. The reader must accept what the
        /// writer produces for a saved scale to round-trip.
        /// </summary>
        [XmlElement("ReplaceScale")]
        public string ReplaceScale_
        {
            get
            {
                if (!(ReplaceScale is not null))
                {
                    return null;
                }

                return ReplaceScale.ToString();
            }
            set
            {
                if (!ClassSystem.ToTryFloat(value, out var result2))
                {
                    float? result3 = null;
                    ReplaceScale = result3;
                }
                else
                {
                    ReplaceScale = result2;
                }
            }
        }


        /// <summary>
        /// Plain string, with no splitting or checking done here.
        /// </summary>
        [XmlElement("ReplaceLanguages")]
        public string ReplaceLanguages
        {
            get;
            set;
        }

        [XmlIgnore]
        public int? CountClick
        {
            get;
            set;
        }


        /// <summary>
        /// Int twin. "2" loads as 2, and "two" loads as null.
        /// </summary>
        [XmlElement("CountClick")]
        public string CountClick_
        {
            get
            {
                if (!(CountClick is not null))
                {
                    return null;
                }

                return CountClick.ToString();
            }
            set
            {
                if (!int.TryParse(value, out var result2))
                {
                    int? result3 = null;
                    CountClick = result3;
                }
                else
                {
                    CountClick = result2;
                }
            }
        }


        /// <summary>
        /// Opaque text held as a single element. Its internal format is not parsed in this type.
        /// </summary>
        [XmlElement("BlockData")]
        public string BlockData
        {
            get;
            set;
        }

        [XmlIgnore]
        public int? RowsCount
        {
            get;
            set;
        }


        /// <summary>
        /// Int twin. Text outside the Int32 range, such as "99999999999", becomes null rather than
        /// throwing.
        /// </summary>
        [XmlElement("RowsCount")]
        public string RowsCount_
        {
            get
            {
                if (!(RowsCount is not null))
                {
                    return null;
                }

                return RowsCount.ToString();
            }
            set
            {
                if (!int.TryParse(value, out var result2))
                {
                    int? result3 = null;
                    RowsCount = result3;
                }
                else
                {
                    RowsCount = result2;
                }
            }
        }


        /// <summary>
        /// Kept as one string, so any list structure inside it is left to its consumer.
        /// </summary>
        [XmlElement("ListColumns")]
        public string ListColumns
        {
            get;
            set;
        }


        /// <summary>
        /// Kept as raw text, with no parsing of the commands here.
        /// </summary>
        [XmlElement("MovementCommands")]
        public string MovementCommands
        {
            get;
            set;
        }

        [XmlIgnore]
        public bool? HighlightMovements
        {
            get;
            set;
        }


        /// <summary>
        /// Boolean twin. Null, false and true are all distinct after loading.
        /// </summary>
        [XmlElement("HighlightMovements")]
        public string HighlightMovements_
        {
            get
            {
                if (!(HighlightMovements is not null))
                {
                    return null;
                }

                return HighlightMovements.ToString();
            }
            set
            {
                if (!bool.TryParse(value, out var result2))
                {
                    bool? result3 = null;
                    HighlightMovements = result3;
                }
                else
                {
                    HighlightMovements = result2;
                }
            }
        }

        [XmlIgnore]
        public bool? MoveCursor
        {
            get;
            set;
        }


        /// <summary>
        /// Same boolean rules. " True " with spaces still loads as true.
        /// </summary>
        [XmlElement("MoveCursor")]
        public string MoveCursor_
        {
            get
            {
                if (!(MoveCursor is not null))
                {
                    return null;
                }

                return MoveCursor.ToString();
            }
            set
            {
                if (!bool.TryParse(value, out var result2))
                {
                    bool? result3 = null;
                    MoveCursor = result3;
                }
                else
                {
                    MoveCursor = result2;
                }
            }
        }

        [XmlIgnore]
        public bool? AlternateMethod
        {
            get;
            set;
        }


        /// <summary>
        /// Standard boolean twin; unparsable text clears the value.
        /// </summary>
        [XmlElement("AlternateMethod")]
        public string AlternateMethod_
        {
            get
            {
                if (!(AlternateMethod is not null))
                {
                    return null;
                }

                return AlternateMethod.ToString();
            }
            set
            {
                if (!bool.TryParse(value, out var result2))
                {
                    bool? result3 = null;
                    AlternateMethod = result3;
                }
                else
                {
                    AlternateMethod = result2;
                }
            }
        }

        [XmlIgnore]
        public int? OffsetX
        {
            get;
            set;
        }


        /// <summary>
        /// Int twin for a horizontal offset. Negative text such as "-10" is accepted, and null is
        /// distinct from 0.
        /// </summary>
        [XmlElement("OffsetX")]
        public string OffsetX_
        {
            get
            {
                if (!(OffsetX is not null))
                {
                    return null;
                }

                return OffsetX.ToString();
            }
            set
            {
                if (!int.TryParse(value, out var result2))
                {
                    int? result3 = null;
                    OffsetX = result3;
                }
                else
                {
                    OffsetX = result2;
                }
            }
        }

        [XmlIgnore]
        public int? OffsetY
        {
            get;
            set;
        }


        /// <summary>
        /// Int twin, independent of OffsetX. One can be set while the other stays null.
        /// </summary>
        [XmlElement("OffsetY")]
        public string OffsetY_
        {
            get
            {
                if (!(OffsetY is not null))
                {
                    return null;
                }

                return OffsetY.ToString();
            }
            set
            {
                if (!int.TryParse(value, out var result2))
                {
                    int? result3 = null;
                    OffsetY = result3;
                }
                else
                {
                    OffsetY = result2;
                }
            }
        }

        [XmlIgnore]
        public int? ChildCount
        {
            get;
            set;
        }


        /// <summary>
        /// Int twin. No lower bound is checked, so a negative count is stored as given.
        /// </summary>
        [XmlElement("ChildCount")]
        public string ChildCount_
        {
            get
            {
                if (!(ChildCount is not null))
                {
                    return null;
                }

                return ChildCount.ToString();
            }
            set
            {
                if (!int.TryParse(value, out var result2))
                {
                    int? result3 = null;
                    ChildCount = result3;
                }
                else
                {
                    ChildCount = result2;
                }
            }
        }

        [XmlIgnore]
        public bool? EnableCache
        {
            get;
            set;
        }


        /// <summary>
        /// Boolean twin with the usual parse-or-null setter.
        /// </summary>
        [XmlElement("EnableCache")]
        public string EnableCache_
        {
            get
            {
                if (!(EnableCache is not null))
                {
                    return null;
                }

                return EnableCache.ToString();
            }
            set
            {
                if (!bool.TryParse(value, out var result2))
                {
                    bool? result3 = null;
                    EnableCache = result3;
                }
                else
                {
                    EnableCache = result2;
                }
            }
        }

        [XmlIgnore]
        public bool? EnableDescendant
        {
            get;
            set;
        }


        /// <summary>
        /// Boolean twin. Anything other than true or false in some letter case becomes null.
        /// </summary>
        [XmlElement("EnableDescendant")]
        public string EnableDescendant_
        {
            get
            {
                if (!(EnableDescendant is not null))
                {
                    return null;
                }

                return EnableDescendant.ToString();
            }
            set
            {
                if (!bool.TryParse(value, out var result2))
                {
                    bool? result3 = null;
                    EnableDescendant = result3;
                }
                else
                {
                    EnableDescendant = result2;
                }
            }
        }

        [XmlIgnore]
        public bool? FindAllAlternate
        {
            get;
            set;
        }


        /// <summary>
        /// Standard boolean twin.
        /// </summary>
        [XmlElement("FindAllAlternate")]
        public string FindAllAlternate_
        {
            get
            {
                if (!(FindAllAlternate is not null))
                {
                    return null;
                }

                return FindAllAlternate.ToString();
            }
            set
            {
                if (!bool.TryParse(value, out var result2))
                {
                    bool? result3 = null;
                    FindAllAlternate = result3;
                }
                else
                {
                    FindAllAlternate = result2;
                }
            }
        }

        [XmlIgnore]
        public int? CountEntryDescendant
        {
            get;
            set;
        }


        /// <summary>
        /// Int twin. "1" gives 1, and "1st" gives null.
        /// </summary>
        [XmlElement("CountEntryDescendant")]
        public string CountEntryDescendant_
        {
            get
            {
                if (!(CountEntryDescendant is not null))
                {
                    return null;
                }

                return CountEntryDescendant.ToString();
            }
            set
            {
                if (!int.TryParse(value, out var result2))
                {
                    int? result3 = null;
                    CountEntryDescendant = result3;
                }
                else
                {
                    CountEntryDescendant = result2;
                }
            }
        }

        [XmlIgnore]
        public int? OffsetX2
        {
            get;
            set;
        }


        /// <summary>
        /// Separate from OffsetX. The two are stored and read independently, and nothing keeps them
        /// consistent.
        /// </summary>
        [XmlElement("OffsetX2")]
        public string OffsetX2_
        {
            get
            {
                if (!(OffsetX2 is not null))
                {
                    return null;
                }

                return OffsetX2.ToString();
            }
            set
            {
                if (!int.TryParse(value, out var result2))
                {
                    int? result3 = null;
                    OffsetX2 = result3;
                }
                else
                {
                    OffsetX2 = result2;
                }
            }
        }

        [XmlIgnore]
        public int? OffsetY2
        {
            get;
            set;
        }


        /// <summary>
        /// Int twin, independent of OffsetY and OffsetX2.
        /// </summary>
        [XmlElement("OffsetY2")]
        public string OffsetY2_
        {
            get
            {
                if (!(OffsetY2 is not null))
                {
                    return null;
                }

                return OffsetY2.ToString();
            }
            set
            {
                if (!int.TryParse(value, out var result2))
                {
                    int? result3 = null;
                    OffsetY2 = result3;
                }
                else
                {
                    OffsetY2 = result2;
                }
            }
        }


        /// <summary>
        /// Stored as text with no file-system checks.
        /// </summary>
        [XmlElement("ImageName")]
        public string ImageName
        {
            get;
            set;
        }


        /// <summary>
        /// Plain file name text. The file is not read during serialization.
        /// </summary>
        [XmlElement("FileBigImage")]
        public string FileBigImage
        {
            get;
            set;
        }


        /// <summary>
        /// Plain file name text, independent of FileBigImage.
        /// </summary>
        [XmlElement("FileSmallImage")]
        public string FileSmallImage
        {
            get;
            set;
        }

        [XmlIgnore]
        public int? ImagePointX
        {
            get;
            set;
        }


        /// <summary>
        /// Int twin. Negative values are accepted as they are.
        /// </summary>
        [XmlElement("ImagePointX")]
        public string ImagePointX_
        {
            get
            {
                if (!(ImagePointX is not null))
                {
                    return null;
                }

                return ImagePointX.ToString();
            }
            set
            {
                if (!int.TryParse(value, out var result2))
                {
                    int? result3 = null;
                    ImagePointX = result3;
                }
                else
                {
                    ImagePointX = result2;
                }
            }
        }

        [XmlIgnore]
        public int? ImagePointY
        {
            get;
            set;
        }


        /// <summary>
        /// Independent of ImagePointX. A block can hold one coordinate without the other.
        /// </summary>
        [XmlElement("ImagePointY")]
        public string ImagePointY_
        {
            get
            {
                if (!(ImagePointY is not null))
                {
                    return null;
                }

                return ImagePointY.ToString();
            }
            set
            {
                if (!int.TryParse(value, out var result2))
                {
                    int? result3 = null;
                    ImagePointY = result3;
                }
                else
                {
                    ImagePointY = result2;
                }
            }
        }

        [XmlIgnore]
        public int? IndexImage
        {
            get;
            set;
        }


        /// <summary>
        /// Int twin. "0" and a missing element give different results: 0 versus null.
        /// </summary>
        [XmlElement("IndexImage")]
        public string IndexImage_
        {
            get
            {
                if (!(IndexImage is not null))
                {
                    return null;
                }

                return IndexImage.ToString();
            }
            set
            {
                if (!int.TryParse(value, out var result2))
                {
                    int? result3 = null;
                    IndexImage = result3;
                }
                else
                {
                    IndexImage = result2;
                }
            }
        }

        [XmlIgnore]
        public int? OCRTextX
        {
            get;
            set;
        }


        /// <summary>
        /// First of four int twins that describe an OCR area. Each is stored and read on its own,
        /// so a loaded block may have some of them set and others null.
        /// </summary>
        [XmlElement("OCRTextX")]
        public string OCRTextX_
        {
            get
            {
                if (!(OCRTextX is not null))
                {
                    return null;
                }

                return OCRTextX.ToString();
            }
            set
            {
                if (!int.TryParse(value, out var result2))
                {
                    int? result3 = null;
                    OCRTextX = result3;
                }
                else
                {
                    OCRTextX = result2;
                }
            }
        }

        [XmlIgnore]
        public int? OCRTextY
        {
            get;
            set;
        }


        /// <summary>
        /// Same int rules as OCRTextX.
        /// </summary>
        [XmlElement("OCRTextY")]
        public string OCRTextY_
        {
            get
            {
                if (!(OCRTextY is not null))
                {
                    return null;
                }

                return OCRTextY.ToString();
            }
            set
            {
                if (!int.TryParse(value, out var result2))
                {
                    int? result3 = null;
                    OCRTextY = result3;
                }
                else
                {
                    OCRTextY = result2;
                }
            }
        }

        [XmlIgnore]
        public int? OCRTextWidth
        {
            get;
            set;
        }


        /// <summary>
        /// Int twin. There is no check that the width is positive.
        /// </summary>
        [XmlElement("OCRTextWidth")]
        public string OCRTextWidth_
        {
            get
            {
                if (!(OCRTextWidth is not null))
                {
                    return null;
                }

                return OCRTextWidth.ToString();
            }
            set
            {
                if (!int.TryParse(value, out var result2))
                {
                    int? result3 = null;
                    OCRTextWidth = result3;
                }
                else
                {
                    OCRTextWidth = result2;
                }
            }
        }

        [XmlIgnore]
        public int? OCRTextHeight
        {
            get;
            set;
        }


        /// <summary>
        /// Int twin. There is no check that the height is positive.
        /// </summary>
        [XmlElement("OCRTextHeight")]
        public string OCRTextHeight_
        {
            get
            {
                if (!(OCRTextHeight is not null))
                {
                    return null;
                }

                return OCRTextHeight.ToString();
            }
            set
            {
                if (!int.TryParse(value, out var result2))
                {
                    int? result3 = null;
                    OCRTextHeight = result3;
                }
                else
                {
                    OCRTextHeight = result2;
                }
            }
        }


        /// <summary>
        /// Plain text, kept exactly as written.
        /// </summary>
        [XmlElement("OCRTextLanguages")]
        public string OCRTextLanguages
        {
            get;
            set;
        }


        /// <summary>
        /// Plain text, null until set.
        /// </summary>
        [XmlElement("OCRTextModule")]
        public string OCRTextModule
        {
            get;
            set;
        }


        /// <summary>
        /// Plain text with no parsing here.
        /// </summary>
        [XmlElement("TesseractKeys")]
        public string TesseractKeys
        {
            get;
            set;
        }


        /// <summary>
        /// Plain string, with no check against any set of methods.
        /// </summary>
        [XmlElement("OCRTextSplitMethod")]
        public string OCRTextSplitMethod
        {
            get;
            set;
        }


        /// <summary>
        /// Stored as element text. A value made only of white space is still written, because only
        /// null suppresses the element.
        /// </summary>
        [XmlElement("OCRTextInsertSymbol")]
        public string OCRTextInsertSymbol
        {
            get;
            set;
        }

        [XmlIgnore]
        public int? OCRTextCountSymbols
        {
            get;
            set;
        }


        /// <summary>
        /// Int twin. "5" gives 5, and "5.5" gives null.
        /// </summary>
        [XmlElement("OCRTextCountSymbols")]
        public string OCRTextCountSymbols_
        {
            get
            {
                if (!(OCRTextCountSymbols is not null))
                {
                    return null;
                }

                return OCRTextCountSymbols.ToString();
            }
            set
            {
                if (!int.TryParse(value, out var result2))
                {
                    int? result3 = null;
                    OCRTextCountSymbols = result3;
                }
                else
                {
                    OCRTextCountSymbols = result2;
                }
            }
        }


        /// <summary>
        /// Plain string, escaped by XmlSerializer on write and restored on read.
        /// </summary>
        [XmlElement("OCRTextFindText")]
        public string OCRTextFindText
        {
            get;
            set;
        }

        [XmlIgnore]
        public int? OCRTextFindPercent
        {
            get;
            set;
        }


        /// <summary>
        /// An int, unlike Percent below, which is a float. "85" loads as 85, but "85.5" loads as
        /// null because integer parsing rejects a decimal point.
        /// </summary>
        [XmlElement("OCRTextFindPercent")]
        public string OCRTextFindPercent_
        {
            get
            {
                if (!(OCRTextFindPercent is not null))
                {
                    return null;
                }

                return OCRTextFindPercent.ToString();
            }
            set
            {
                if (!int.TryParse(value, out var result2))
                {
                    int? result3 = null;
                    OCRTextFindPercent = result3;
                }
                else
                {
                    OCRTextFindPercent = result2;
                }
            }
        }

        [XmlIgnore]
        public int? OCRTextOccurence
        {
            get;
            set;
        }


        /// <summary>
        /// Int twin; null is distinct from 0.
        /// </summary>
        [XmlElement("OCRTextOccurence")]
        public string OCRTextOccurence_
        {
            get
            {
                if (!(OCRTextOccurence is not null))
                {
                    return null;
                }

                return OCRTextOccurence.ToString();
            }
            set
            {
                if (!int.TryParse(value, out var result2))
                {
                    int? result3 = null;
                    OCRTextOccurence = result3;
                }
                else
                {
                    OCRTextOccurence = result2;
                }
            }
        }

        [XmlIgnore]
        public int? TextOccurence
        {
            get;
            set;
        }


        /// <summary>
        /// Int twin, separate from OCRTextOccurence.
        /// </summary>
        [XmlElement("TextOccurence")]
        public string TextOccurence_
        {
            get
            {
                if (!(TextOccurence is not null))
                {
                    return null;
                }

                return TextOccurence.ToString();
            }
            set
            {
                if (!int.TryParse(value, out var result2))
                {
                    int? result3 = null;
                    TextOccurence = result3;
                }
                else
                {
                    TextOccurence = result2;
                }
            }
        }

        [XmlIgnore]
        public int? OCRTextPointX
        {
            get;
            set;
        }


        /// <summary>
        /// Int twin; negative text is accepted.
        /// </summary>
        [XmlElement("OCRTextPointX")]
        public string OCRTextPointX_
        {
            get
            {
                if (!(OCRTextPointX is not null))
                {
                    return null;
                }

                return OCRTextPointX.ToString();
            }
            set
            {
                if (!int.TryParse(value, out var result2))
                {
                    int? result3 = null;
                    OCRTextPointX = result3;
                }
                else
                {
                    OCRTextPointX = result2;
                }
            }
        }

        [XmlIgnore]
        public int? OCRTextPointY
        {
            get;
            set;
        }


        /// <summary>
        /// Int twin, independent of OCRTextPointX.
        /// </summary>
        [XmlElement("OCRTextPointY")]
        public string OCRTextPointY_
        {
            get
            {
                if (!(OCRTextPointY is not null))
                {
                    return null;
                }

                return OCRTextPointY.ToString();
            }
            set
            {
                if (!int.TryParse(value, out var result2))
                {
                    int? result3 = null;
                    OCRTextPointY = result3;
                }
                else
                {
                    OCRTextPointY = result2;
                }
            }
        }

        [XmlIgnore]
        public float? OCRTextScale
        {
            get;
            set;
        }


        /// <summary>
        /// Float twin parsed by ClassSystem.ToTryFloat. Writing follows the current culture's
        /// decimal separator, as ReplaceScale_ does.
        /// </summary>
        [XmlElement("OCRTextScale")]
        public string OCRTextScale_
        {
            get
            {
                if (!(OCRTextScale is not null))
                {
                    return null;
                }

                return OCRTextScale.ToString();
            }
            set
            {
                if (!ClassSystem.ToTryFloat(value, out var result2))
                {
                    float? result3 = null;
                    OCRTextScale = result3;
                }
                else
                {
                    OCRTextScale = result2;
                }
            }
        }


        /// <summary>
        /// Plain text, with no validation here.
        /// </summary>
        [XmlElement("CompareType")]
        public string CompareType
        {
            get;
            set;
        }

        [XmlIgnore]
        public float? Percent
        {
            get;
            set;
        }


        /// <summary>
        /// Float twin. The getter stores the text in a local before returning it, which gives the
        /// same result as the other twins. Parsing goes through ClassSystem.ToTryFloat, and writing
        /// uses the current culture's number format.
        /// </summary>
        [XmlElement("Percent")]
        public string Percent_
        {
            get
            {
                if (!(Percent is not null))
                {
                    return null;
                }

                string text = Percent.ToString();

                return text;
            }
            set
            {
                if (!ClassSystem.ToTryFloat(value, out var result2))
                {
                    float? result3 = null;
                    Percent = result3;
                }
                else
                {
                    Percent = result2;
                }
            }
        }


        /// <summary>
        /// Kept as a string rather than an int, so "1920" stays the text "1920" and nothing is
        /// parsed or range-checked here.
        /// </summary>
        [XmlElement("DesktopWidth")]
        public string DesktopWidth
        {
            get;
            set;
        }


        /// <summary>
        /// Plain string; like DesktopWidth, it is not parsed.
        /// </summary>
        [XmlElement("DesktopHeight")]
        public string DesktopHeight
        {
            get;
            set;
        }


        /// <summary>
        /// Plain path text. It is not resolved or checked during serialization.
        /// </summary>
        [XmlElement("AppPath")]
        public string AppPath
        {
            get;
            set;
        }


        /// <summary>
        /// Stored verbatim. Quotes and spaces survive, and markup characters are escaped in the
        /// XML.
        /// </summary>
        [XmlElement("AppCommandLine")]
        public string AppCommandLine
        {
            get;
            set;
        }


        /// <summary>
        /// Stored as text. An ampersand in a query string is written escaped in the XML and
        /// restored on read, so the URL comes back unchanged.
        /// </summary>
        [XmlElement("URL")]
        public string URL
        {
            get;
            set;
        }

        [XmlIgnore]
        public bool? AppWaitStart
        {
            get;
            set;
        }


        /// <summary>
        /// Boolean twin, independent of AppWaitStartTime. Either can be set without the other.
        /// </summary>
        [XmlElement("AppWaitStart")]
        public string AppWaitStart_
        {
            get
            {
                if (!(AppWaitStart is not null))
                {
                    return null;
                }

                return AppWaitStart.ToString();
            }
            set
            {
                if (!bool.TryParse(value, out var result2))
                {
                    bool? result3 = null;
                    AppWaitStart = result3;
                }
                else
                {
                    AppWaitStart = result2;
                }
            }
        }

        [XmlIgnore]
        public int? AppWaitStartTime
        {
            get;
            set;
        }


        /// <summary>
        /// Int twin; "0" is kept as 0, and invalid text becomes null.
        /// </summary>
        [XmlElement("AppWaitStartTime")]
        public string AppWaitStartTime_
        {
            get
            {
                if (!(AppWaitStartTime is not null))
                {
                    return null;
                }

                return AppWaitStartTime.ToString();
            }
            set
            {
                if (!int.TryParse(value, out var result2))
                {
                    int? result3 = null;
                    AppWaitStartTime = result3;
                }
                else
                {
                    AppWaitStartTime = result2;
                }
            }
        }

        [XmlIgnore]
        public bool? UseCurrentTab
        {
            get;
            set;
        }


        /// <summary>
        /// Standard boolean twin.
        /// </summary>
        [XmlElement("UseCurrentTab")]
        public string UseCurrentTab_
        {
            get
            {
                if (!(UseCurrentTab is not null))
                {
                    return null;
                }

                return UseCurrentTab.ToString();
            }
            set
            {
                if (!bool.TryParse(value, out var result2))
                {
                    bool? result3 = null;
                    UseCurrentTab = result3;
                }
                else
                {
                    UseCurrentTab = result2;
                }
            }
        }


        /// <summary>
        /// Plain text, null until set.
        /// </summary>
        [XmlElement("ProfileName")]
        public string ProfileName
        {
            get;
            set;
        }

        [XmlIgnore]
        public bool? IsIncognito
        {
            get;
            set;
        }


        /// <summary>
        /// Boolean twin; null, false and true remain distinct.
        /// </summary>
        [XmlElement("IsIncognito")]
        public string IsIncognito_
        {
            get
            {
                if (!(IsIncognito is not null))
                {
                    return null;
                }

                return IsIncognito.ToString();
            }
            set
            {
                if (!bool.TryParse(value, out var result2))
                {
                    bool? result3 = null;
                    IsIncognito = result3;
                }
                else
                {
                    IsIncognito = result2;
                }
            }
        }

        [XmlIgnore]
        public bool? FullScreen
        {
            get;
            set;
        }


        /// <summary>
        /// Standard boolean twin.
        /// </summary>
        [XmlElement("FullScreen")]
        public string FullScreen_
        {
            get
            {
                if (!(FullScreen is not null))
                {
                    return null;
                }

                return FullScreen.ToString();
            }
            set
            {
                if (!bool.TryParse(value, out var result2))
                {
                    bool? result3 = null;
                    FullScreen = result3;
                }
                else
                {
                    FullScreen = result2;
                }
            }
        }


        /// <summary>
        /// Kept exactly as given, with no interpretation of key syntax here.
        /// </summary>
        [XmlElement("KeysValue")]
        public string KeysValue
        {
            get;
            set;
        }


        /// <summary>
        /// Plain string, stored verbatim.
        /// </summary>
        [XmlElement("ConvertToCode")]
        public string ConvertToCode
        {
            get;
            set;
        }

        [XmlIgnore]
        public bool? InteractiveType
        {
            get;
            set;
        }


        /// <summary>
        /// Holds a boolean, so only text that parses as true or false survives. Any other word
        /// loads as null.
        /// </summary>
        [XmlElement("InteractiveType")]
        public string InteractiveType_
        {
            get
            {
                if (!(InteractiveType is not null))
                {
                    return null;
                }

                return InteractiveType.ToString();
            }
            set
            {
                if (!bool.TryParse(value, out var result2))
                {
                    bool? result3 = null;
                    InteractiveType = result3;
                }
                else
                {
                    InteractiveType = result2;
                }
            }
        }

        [XmlIgnore]
        public int? InteractiveDelay
        {
            get;
            set;
        }


        /// <summary>
        /// Int twin; negative text is accepted as it is.
        /// </summary>
        [XmlElement("InteractiveDelay")]
        public string InteractiveDelay_
        {
            get
            {
                if (!(InteractiveDelay is not null))
                {
                    return null;
                }

                return InteractiveDelay.ToString();
            }
            set
            {
                if (!int.TryParse(value, out var result2))
                {
                    int? result3 = null;
                    InteractiveDelay = result3;
                }
                else
                {
                    InteractiveDelay = result2;
                }
            }
        }

        [XmlIgnore]
        public bool? SelectAll
        {
            get;
            set;
        }


        /// <summary>
        /// Standard boolean twin.
        /// </summary>
        [XmlElement("SelectAll")]
        public string SelectAll_
        {
            get
            {
                if (!(SelectAll is not null))
                {
                    return null;
                }

                return SelectAll.ToString();
            }
            set
            {
                if (!bool.TryParse(value, out var result2))
                {
                    bool? result3 = null;
                    SelectAll = result3;
                }
                else
                {
                    SelectAll = result2;
                }
            }
        }


        /// <summary>
        /// Plain string with no checks.
        /// </summary>
        [XmlElement("ClipboardType")]
        public string ClipboardType
        {
            get;
            set;
        }


        /// <summary>
        /// Stored as text. Leading and trailing spaces are preserved, because plain strings are not
        /// trimmed.
        /// </summary>
        [XmlElement("UITextValue")]
        public string UITextValue
        {
            get;
            set;
        }


        /// <summary>
        /// Plain string, null until set.
        /// </summary>
        [XmlElement("UITextType")]
        public string UITextType
        {
            get;
            set;
        }


        /// <summary>
        /// Plain string with no validation.
        /// </summary>
        [XmlElement("TypeMechanizm")]
        public string TypeMechanizm
        {
            get;
            set;
        }


        /// <summary>
        /// Plain string, separate from AppearTypeSelector2.
        /// </summary>
        [XmlElement("AppearType")]
        public string AppearType
        {
            get;
            set;
        }


        /// <summary>
        /// Script text is kept as one element. Characters such as less-than signs and ampersands
        /// are escaped on write and restored on read.
        /// </summary>
        [XmlElement("JavaScriptCode")]
        public string JavaScriptCode
        {
            get;
            set;
        }

        [XmlIgnore]
        public int? CountRetry
        {
            get;
            set;
        }


        /// <summary>
        /// Int twin. No minimum is enforced, so "0" and negative counts load as given.
        /// </summary>
        [XmlElement("CountRetry")]
        public string CountRetry_
        {
            get
            {
                if (!(CountRetry is not null))
                {
                    return null;
                }

                return CountRetry.ToString();
            }
            set
            {
                if (!int.TryParse(value, out var result2))
                {
                    int? result3 = null;
                    CountRetry = result3;
                }
                else
                {
                    CountRetry = result2;
                }
            }
        }


        /// <summary>
        /// A string, not an int, unlike PageIndex and TableIndex, so "2" stays text and nothing is
        /// parsed here.
        /// </summary>
        [XmlElement("TabIndex")]
        public string TabIndex
        {
            get;
            set;
        }


        /// <summary>
        /// Plain text, kept verbatim.
        /// </summary>
        [XmlElement("TabName")]
        public string TabName
        {
            get;
            set;
        }


        /// <summary>
        /// Plain text with no file-system checks.
        /// </summary>
        [XmlElement("FileName")]
        public string FileName
        {
            get;
            set;
        }


        /// <summary>
        /// Plain text. Any wildcard meaning is left to its consumer.
        /// </summary>
        [XmlElement("FilePattern")]
        public string FilePattern
        {
            get;
            set;
        }

        [XmlIgnore]
        public int? PageIndex
        {
            get;
            set;
        }


        /// <summary>
        /// Int twin; null is distinct from 0.
        /// </summary>
        [XmlElement("PageIndex")]
        public string PageIndex_
        {
            get
            {
                if (!(PageIndex is not null))
                {
                    return null;
                }

                return PageIndex.ToString();
            }
            set
            {
                if (!int.TryParse(value, out var result2))
                {
                    int? result3 = null;
                    PageIndex = result3;
                }
                else
                {
                    PageIndex = result2;
                }
            }
        }

        [XmlIgnore]
        public int? PageCount
        {
            get;
            set;
        }


        /// <summary>
        /// Int twin, independent of PageIndex. No consistency between the two is checked.
        /// </summary>
        [XmlElement("PageCount")]
        public string PageCount_
        {
            get
            {
                if (!(PageCount is not null))
                {
                    return null;
                }

                return PageCount.ToString();
            }
            set
            {
                if (!int.TryParse(value, out var result2))
                {
                    int? result3 = null;
                    PageCount = result3;
                }
                else
                {
                    PageCount = result2;
                }
            }
        }

        [XmlIgnore]
        public int? DelayPage
        {
            get;
            set;
        }


        /// <summary>
        /// Int twin; invalid text becomes null and is dropped on the next save.
        /// </summary>
        [XmlElement("DelayPage")]
        public string DelayPage_
        {
            get
            {
                if (!(DelayPage is not null))
                {
                    return null;
                }

                return DelayPage.ToString();
            }
            set
            {
                if (!int.TryParse(value, out var result2))
                {
                    int? result3 = null;
                    DelayPage = result3;
                }
                else
                {
                    DelayPage = result2;
                }
            }
        }

        [XmlIgnore]
        public int? TableIndex
        {
            get;
            set;
        }


        /// <summary>
        /// Int twin; negative text is accepted as it is.
        /// </summary>
        [XmlElement("TableIndex")]
        public string TableIndex_
        {
            get
            {
                if (!(TableIndex is not null))
                {
                    return null;
                }

                return TableIndex.ToString();
            }
            set
            {
                if (!int.TryParse(value, out var result2))
                {
                    int? result3 = null;
                    TableIndex = result3;
                }
                else
                {
                    TableIndex = result2;
                }
            }
        }

        [XmlIgnore]
        public bool? AutoRotatedPage
        {
            get;
            set;
        }


        /// <summary>
        /// Standard boolean twin.
        /// </summary>
        [XmlElement("AutoRotatedPage")]
        public string AutoRotatedPage_
        {
            get
            {
                if (!(AutoRotatedPage is not null))
                {
                    return null;
                }

                return AutoRotatedPage.ToString();
            }
            set
            {
                if (!bool.TryParse(value, out var result2))
                {
                    bool? result3 = null;
                    AutoRotatedPage = result3;
                }
                else
                {
                    AutoRotatedPage = result2;
                }
            }
        }


        /// <summary>
        /// Plain text, null until set.
        /// </summary>
        [XmlElement("ElementId")]
        public string ElementId
        {
            get;
            set;
        }


        /// <summary>
        /// Plain text, kept verbatim.
        /// </summary>
        [XmlElement("SAPValue")]
        public string SAPValue
        {
            get;
            set;
        }


        /// <summary>
        /// Plain text, kept verbatim.
        /// </summary>
        [XmlElement("SAPFrameName")]
        public string SAPFrameName
        {
            get;
            set;
        }


        /// <summary>
        /// Stored as a single escaped text element with no parsing.
        /// </summary>
        [XmlElement("SAPPostData")]
        public string SAPPostData
        {
            get;
            set;
        }


        /// <summary>
        /// Stored as text. Ampersands and similar characters are escaped in the XML and restored on
        /// read.
        /// </summary>
        [XmlElement("SAPUrl")]
        public string SAPUrl
        {
            get;
            set;
        }


        /// <summary>
        /// Plain text with no validation.
        /// </summary>
        [XmlElement("SAPAction")]
        public string SAPAction
        {
            get;
            set;
        }

        [XmlIgnore]
        public int? SAPColumn
        {
            get;
            set;
        }


        /// <summary>
        /// Int twin, independent of SAPRow.
        /// </summary>
        [XmlElement("SAPColumn")]
        public string SAPColumn_
        {
            get
            {
                if (!(SAPColumn is not null))
                {
                    return null;
                }

                return SAPColumn.ToString();
            }
            set
            {
                if (!int.TryParse(value, out var result2))
                {
                    int? result3 = null;
                    SAPColumn = result3;
                }
                else
                {
                    SAPColumn = result2;
                }
            }
        }

        [XmlIgnore]
        public int? SAPRow
        {
            get;
            set;
        }


        /// <summary>
        /// Int twin. " 7 " loads as 7, and "7a" loads as null.
        /// </summary>
        [XmlElement("SAPRow")]
        public string SAPRow_
        {
            get
            {
                if (!(SAPRow is not null))
                {
                    return null;
                }

                return SAPRow.ToString();
            }
            set
            {
                if (!int.TryParse(value, out var result2))
                {
                    int? result3 = null;
                    SAPRow = result3;
                }
                else
                {
                    SAPRow = result2;
                }
            }
        }


        /// <summary>
        /// Kept as a string with no date parsing, so the exact text written is the text read back.
        /// </summary>
        [XmlElement("SAPDateFrom")]
        public string SAPDateFrom
        {
            get;
            set;
        }


        /// <summary>
        /// Plain string, independent of SAPDateFrom. No ordering between the two is checked.
        /// </summary>
        [XmlElement("SAPDateTo")]
        public string SAPDateTo
        {
            get;
            set;
        }


        /// <summary>
        /// Plain text with no validation.
        /// </summary>
        [XmlElement("HighlightType")]
        public string HighlightType
        {
            get;
            set;
        }


        /// <summary>
        /// Kept as text. No colour format is parsed here.
        /// </summary>
        [XmlElement("HighlightColor")]
        public string HighlightColor
        {
            get;
            set;
        }

        [XmlIgnore]
        public int? HighlightTime
        {
            get;
            set;
        }


        /// <summary>
        /// Int twin; null is distinct from 0.
        /// </summary>
        [XmlElement("HighlightTime")]
        public string HighlightTime_
        {
            get
            {
                if (!(HighlightTime is not null))
                {
                    return null;
                }

                return HighlightTime.ToString();
            }
            set
            {
                if (!int.TryParse(value, out var result2))
                {
                    int? result3 = null;
                    HighlightTime = result3;
                }
                else
                {
                    HighlightTime = result2;
                }
            }
        }


        /// <summary>
        /// Plain string, null until set.
        /// </summary>
        [XmlElement("ControlMode")]
        public string ControlMode
        {
            get;
            set;
        }


        /// <summary>
        /// Held as one element's text with no decoding in this type.
        /// </summary>
        [XmlElement("BinCookies")]
        public string BinCookies
        {
            get;
            set;
        }

        [XmlIgnore]
        public bool? FullClose
        {
            get;
            set;
        }


        /// <summary>
        /// Standard boolean twin.
        /// </summary>
        [XmlElement("FullClose")]
        public string FullClose_
        {
            get
            {
                if (!(FullClose is not null))
                {
                    return null;
                }

                return FullClose.ToString();
            }
            set
            {
                if (!bool.TryParse(value, out var result2))
                {
                    bool? result3 = null;
                    FullClose = result3;
                }
                else
                {
                    FullClose = result2;
                }
            }
        }

        [XmlIgnore]
        public bool? IsScreenshot
        {
            get;
            set;
        }


        /// <summary>
        /// Boolean twin, stored separately from ScreenshotToLog.
        /// </summary>
        [XmlElement("IsScreenshot")]
        public string IsScreenshot_
        {
            get
            {
                if (!(IsScreenshot is not null))
                {
                    return null;
                }

                return IsScreenshot.ToString();
            }
            set
            {
                if (!bool.TryParse(value, out var result2))
                {
                    bool? result3 = null;
                    IsScreenshot = result3;
                }
                else
                {
                    IsScreenshot = result2;
                }
            }
        }

        [XmlIgnore]
        public bool? ScreenshotToLog
        {
            get;
            set;
        }


        /// <summary>
        /// Independent of IsScreenshot. Either flag can be set without the other.
        /// </summary>
        [XmlElement("ScreenshotToLog")]
        public string ScreenshotToLog_
        {
            get
            {
                if (!(ScreenshotToLog is not null))
                {
                    return null;
                }

                return ScreenshotToLog.ToString();
            }
            set
            {
                if (!bool.TryParse(value, out var result2))
                {
                    bool? result3 = null;
                    ScreenshotToLog = result3;
                }
                else
                {
                    ScreenshotToLog = result2;
                }
            }
        }


        /// <summary>
        /// Plain path text, not resolved here.
        /// </summary>
        [XmlElement("RemoteFile")]
        public string RemoteFile
        {
            get;
            set;
        }


        /// <summary>
        /// Plain path text, independent of RemoteFile.
        /// </summary>
        [XmlElement("LocalFile")]
        public string LocalFile
        {
            get;
            set;
        }


        /// <summary>
        /// Plain text, not read or checked here.
        /// </summary>
        [XmlElement("ArgsFile")]
        public string ArgsFile
        {
            get;
            set;
        }


        /// <summary>
        /// Plain string with no check against any set of operations.
        /// </summary>
        [XmlElement("OperationType")]
        public string OperationType
        {
            get;
            set;
        }

        [XmlIgnore]
        public int? Timeout
        {
            get;
            set;
        }


        /// <summary>
        /// Int twin; "0" is kept as 0, and invalid text becomes null.
        /// </summary>
        [XmlElement("Timeout")]
        public string Timeout_
        {
            get
            {
                if (!(Timeout is not null))
                {
                    return null;
                }

                return Timeout.ToString();
            }
            set
            {
                if (!int.TryParse(value, out var result2))
                {
                    int? result3 = null;
                    Timeout = result3;
                }
                else
                {
                    Timeout = result2;
                }
            }
        }

        [XmlIgnore]
        public int? Timeout2
        {
            get;
            set;
        }


        /// <summary>
        /// Int twin, independent of Timeout.
        /// </summary>
        [XmlElement("Timeout2")]
        public string Timeout2_
        {
            get
            {
                if (!(Timeout2 is not null))
                {
                    return null;
                }

                return Timeout2.ToString();
            }
            set
            {
                if (!int.TryParse(value, out var result2))
                {
                    int? result3 = null;
                    Timeout2 = result3;
                }
                else
                {
                    Timeout2 = result2;
                }
            }
        }

        [XmlIgnore]
        public bool? DontUploadFile
        {
            get;
            set;
        }


        /// <summary>
        /// Standard boolean twin.
        /// </summary>
        [XmlElement("DontUploadFile")]
        public string DontUploadFile_
        {
            get
            {
                if (!(DontUploadFile is not null))
                {
                    return null;
                }

                return DontUploadFile.ToString();
            }
            set
            {
                if (!bool.TryParse(value, out var result2))
                {
                    bool? result3 = null;
                    DontUploadFile = result3;
                }
                else
                {
                    DontUploadFile = result2;
                }
            }
        }

        [XmlIgnore]
        public bool? OnlyCurrentPage
        {
            get;
            set;
        }


        /// <summary>
        /// Standard boolean twin.
        /// </summary>
        [XmlElement("OnlyCurrentPage")]
        public string OnlyCurrentPage_
        {
            get
            {
                if (!(OnlyCurrentPage is not null))
                {
                    return null;
                }

                return OnlyCurrentPage.ToString();
            }
            set
            {
                if (!bool.TryParse(value, out var result2))
                {
                    bool? result3 = null;
                    OnlyCurrentPage = result3;
                }
                else
                {
                    OnlyCurrentPage = result2;
                }
            }
        }

        [XmlIgnore]
        public bool? TableByColumns
        {
            get;
            set;
        }


        /// <summary>
        /// Standard boolean twin; null, false and true stay distinct.
        /// </summary>
        [XmlElement("TableByColumns")]
        public string TableByColumns_
        {
            get
            {
                if (!(TableByColumns is not null))
                {
                    return null;
                }

                return TableByColumns.ToString();
            }
            set
            {
                if (!bool.TryParse(value, out var result2))
                {
                    bool? result3 = null;
                    TableByColumns = result3;
                }
                else
                {
                    TableByColumns = result2;
                }
            }
        }

        [XmlIgnore]
        public bool? AllTabs
        {
            get;
            set;
        }


        /// <summary>
        /// Standard boolean twin.
        /// </summary>
        [XmlElement("AllTabs")]
        public string AllTabs_
        {
            get
            {
                if (!(AllTabs is not null))
                {
                    return null;
                }

                return AllTabs.ToString();
            }
            set
            {
                if (!bool.TryParse(value, out var result2))
                {
                    bool? result3 = null;
                    AllTabs = result3;
                }
                else
                {
                    AllTabs = result2;
                }
            }
        }


        /// <summary>
        /// Like ID, the initializer survives when the element is absent. New blocks and blocks
        /// loaded without `&lt;InternalType&gt;` get "Desktop" and write it on the next save. An
        /// explicit empty element loads as "" instead, because XmlSerializer assigns the empty
        /// string over the initializer.
        /// </summary>
        [XmlElement("InternalType")]
        public string InternalType { get; set; } = "Desktop";
    }
}
