/*
 * Describes an OCR recognition template as a tree of JSON-serializable objects rooted at Root:
 * global settings, anchors, attributes, tables and drawing tables. Each class has two kinds of
 * members: properties marked JsonProperty, which are saved with the template, and JsonIgnore
 * members, mostly prefixed with an underscore, which hold per-run results such as found polygons,
 * read values and success flags. Root.Normalize replaces null lists and calls Reset on every
 * element, which clears the per-run state of the previous pass. Anchors, attributes and tables are
 * linked by anchor ID through AnchorPlace, and Root answers the ID lookups. Several string
 * settings become enums on each read through ClassSystem.Parse, and every Copy method clones
 * through a JSON round-trip.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Text;

namespace OCRModules
{
    /// <summary>
    /// Holds only nested types and a factory: the nested classes carry the data, and NewPattern
    /// builds an empty template.
    /// </summary>
    public class JsonPattern
    {

        /// <summary>
        /// Returns a template whose lists are all empty rather than null and whose Version is
        /// VersionConst, so it can be filled or serialized right away.
        /// </summary>
        public static Root NewPattern()
        {
            Root pattern = new Root
            {
                Version = Root.VersionConst,
                Setting = new JsonPattern.Setting(),
                Anchors = new List<Anchor>(),
                Attributes = new List<Attribute>(),
                Tables = new List<Table>(),
                DrawingTables = new List<DrawingTable>()
            };
            return pattern;
        }

        /// <summary>
        /// Global options for a template; each property gets its default from its initializer, so a
        /// JSON file that omits a key keeps that default after deserialization.
        /// </summary>
        public class Setting
        {
            [JsonProperty("OCRModule")]
            public string OCRModule { get; set; } = "TesseractOCR";

            [JsonProperty("OCRScale")]
            public float OCRScale { get; set; } = 2;

            [JsonProperty("OCRLanguages")]
            public string OCRLanguages { get; set; } = "";

            [JsonProperty("OCRLanguagesForAnchors")]
            public string OCRLanguagesForAnchors { get; set; } = "";

            [JsonProperty("OCRGetText")]
            public string OCRGetText { get; set; } = "No";

            /// <summary>
            /// The JSON key is "OCRCellScale", not the property name, so the property can be
            /// renamed without breaking saved files, but the key cannot.
            /// </summary>
            [JsonProperty("OCRCellScale")]
            public int OCRHorizCellScale { get; set; } = 40;

            [JsonProperty("OCRVertCellScale")]
            public int OCRVertCellScale { get; set; } = 20;

            [JsonProperty("HorizLineFilter")]
            public int HorizLineFilter { get; set; } = 5;
            /// <summary>
            /// Turns the stored percentage into a fraction: the default 5 gives 0.05. It is
            /// JsonIgnore, so only the integer percentage is saved.
            /// </summary>
            [JsonIgnore]
            public double _HorizLineFilter { get { return (double)HorizLineFilter / 100f; } }

            [JsonProperty("AutoRotatedPage")]
            public bool AutoRotatedPage { get; set; } = true;

            [JsonProperty("AutoAlignmentPage")]
            public bool AutoAlignmentPage { get; set; } = true;

            [JsonProperty("AutoAlignmentPageValue")]
            public int AutoAlignmentPageValue { get; set; } = 10;

            [JsonProperty("ProcessPdfAnnotation")]
            public bool ProcessPdfAnnotation { get; set; } = false;

            [JsonProperty("ProcesssingAllPages")]
            public bool ProcesssingAllPages { get; set; } = false;

            [JsonProperty("GluingBlocks")]
            public bool GluingBlocks { get; set; } = false;

            [JsonProperty("SplitBlocks")]
            public bool SplitBlocks { get; set; } = false;

            [JsonProperty("IgnoreAnchorErrors")]
            public bool IgnoreAnchorErrors { get; set; } = false;

            [JsonProperty("FindStamp")]
            public bool FindStamp { get; set; } = false;

            [JsonProperty("IgnoreWatermark")]
            public bool IgnoreWatermark { get; set; } = false;

            [JsonProperty("RemoveBlockGreaterSize")]
            public string RemoveBlockGreaterSize { get; set; } = "";

            [JsonProperty("ReturnTablesAsDictionary")]
            public bool ReturnTablesAsDictionary { get; set; } = false;

            [JsonProperty("OCRImageCropPercent")]
            public string OCRImageCropPercent { get; set; } = "";


            /// <summary>
            /// Runtime-only; because it is a field rather than a property, ToString leaves it out
            /// as well.
            /// </summary>
            [JsonIgnore]
            public int _RotatedAngle;

            internal void Reset()
            {
            }

            /// <summary>
            /// Joins the value of each public property marked JsonProperty, each followed by a
            /// comma, so the text ends with a comma and an empty string shows as nothing between
            /// two commas, as in "TesseractOCR,2,,,No,...". JsonIgnore properties such as
            /// _HorizLineFilter lack the attribute and are skipped. Reflection does not promise a
            /// property order, so positions in the text should not be relied on.
            /// </summary>
            public override string ToString()
            {
                StringBuilder str = new StringBuilder();
                var properties = this.GetType().GetProperties();
                foreach (var p in properties)
                {
                    if (System.Attribute.IsDefined(p, typeof(JsonPropertyAttribute)))
                    {
                        str.Append($"{p.GetValue(this)},");
                    }
                }
                return str.ToString();
            }

        }

        /// <summary>
        /// Holds the search parameters of one anchor and the result of finding it; other elements
        /// refer to it by ID through AnchorPlace.
        /// </summary>
        public class Anchor
        {

            /// <summary>
            /// -1 until a page number is stored.
            /// </summary>
            [JsonIgnore]
            public int _NumberPage { get; set; } = -1;// the page number whereТТ the anchor was found

            [JsonIgnore]
            public int _SuccessCount { get; set; } = 0;

            /// <summary>
            /// Private backing value for _Success; Newtonsoft skips private properties by default,
            /// so it is never saved.
            /// </summary>
            [JsonIgnore]
            bool var_success { get; set; }

            /// <summary>
            /// Setting true also counts a success, but only when _CurrentPolygon is already
            /// non-empty, so the found polygon must be stored before the flag is set. Setting true
            /// twice counts twice, and setting false leaves the count as it is.
            /// </summary>
            [JsonIgnore]
            public bool _Success
            {
                get
                {
                    return var_success;
                }
                set
                {
                    var_success = value;
                    if (value && !_CurrentPolygon.IsEmpty)
                        _SuccessCount++;
                }
            }

            [JsonProperty("ID")]
            public int ID { get; set; }

            [JsonProperty("Mode")]
            public string Mode { get; set; } = "Default";// Default, StartAreaTop

            /// <summary>
            /// Parsed from Mode on every read, so a change to Mode takes effect at once.
            /// </summary>
            [JsonIgnore]
            public AnchorModeEnum _Mode
            {
                get
                {
                    return ClassSystem.Parse<AnchorModeEnum>(Mode);
                }
            }

            [JsonProperty("Places")]
            public List<AnchorPlace> Places { get; set; }
            /// <summary>
            /// Throws if Places is null; Reset replaces a null list, so use this after Normalize.
            /// </summary>
            [JsonIgnore]
            public bool IsPlacesEmpty { get { return Places.Count == 0; } }


            /// <summary>
            /// Verified data
            /// </summary>
            [JsonProperty("Value")]
            public List<string> Value { get; set; }

            [JsonProperty("ValueCheckingMode")]
            public string ValueCheckingMode { get; set; } = "Default";

            [JsonIgnore]
            public ValueCheckingModeEnum _ValueCheckingMode { get { return ClassSystem.Parse<ValueCheckingModeEnum>(ValueCheckingMode); } }

            [JsonProperty("SeparatedWord")]
            public bool SeparatedWord { get; set; } = true;

            [JsonProperty("IgnoreCase")]
            public bool IgnoreCase { get; set; } = true;

            [JsonProperty("VerifyPositions")] // проверять координаты
            public bool VerifyPositions { get; set; } = true;

            [JsonProperty("CaptureNearbyBlocks")]
            public string CaptureNearbyBlocks { get; set; } = "";// "Left, Top, Right, Bottom" : Left = 10 mm ;Top = 10 mm ;Right = 10 mm ;Bottom = 10 mm
            
            [JsonProperty("ImageCropPercent")]
            public string ImageCropPercent { get; set; } = "";// "Left, Top, Right, Bottom" : Left = 10 %;Top = 10 %;Right = 10 %;Bottom = 10 %

            [JsonIgnore]
            public Polygon _CurrentPolygon { get; set; } = Polygon.Empty;// координаты найденного анкора по отношению к подложке

            [JsonIgnore]
            public Polygon _LastCurrentPolygon { get; set; } = Polygon.Empty;// запоминаем координаты

            [JsonProperty("MinArea")]
            public int MinArea { get; set; } = 0;// минимальная площадь которую должен занимать анкер (например угловой маркер)

            [JsonProperty("Description")]
            public string Description { get; set; } = "";

            [JsonProperty("SearchReverse")]
            public bool SearchReverse { get; set; } = false;// выполнять опознавание анкоров в обратной очередности. Использовать к примеру если границы и внутренние меки одинаковые и нужно найти внутренние метки.

            [JsonIgnore]
            public Anchor _ParentAnchor { get; set; } = null;

            /// <summary>
            /// Clones through JSON, so only JsonProperty members carry over. The copy gets fresh
            /// runtime state (empty polygons, page -1, zero success count, no parent, no ThisItems)
            /// and its own Places and Value lists.
            /// </summary>
            public Anchor Copy()
            {
                string jsonStr = JsonConvert.SerializeObject(this);
                return JsonConvert.DeserializeObject<Anchor>(jsonStr);
            }

            /// <summary>
            /// Prefers the remembered polygon from the previous pass and falls back to the current
            /// one when the remembered rectangle is empty or starts at (10, 10). NumberPage is the
            /// stored page, or -1.
            /// </summary>
            internal Hashtable GetExportHashtable()
            {
                Rectangle rect = _LastCurrentPolygon.ToRectangle();
                if (rect.IsEmpty || rect.X == 10 && rect.Y == 10)
                   rect = _CurrentPolygon.ToRectangle();
                return new Hashtable { { "X", rect.X }, { "Y", rect.Y }, { "Width", rect.Width }, { "Height", rect.Height }, { "NumberPage", _NumberPage } };
            }

            [JsonIgnore]
            public OCRResult.ResultItem[] ThisItems { get; set; }

            /// <summary>
            /// Order matters: the current polygon is saved into _LastCurrentPolygon before it is
            /// cleared, so GetExportHashtable can still report the previous position. A partial
            /// reset keeps _SuccessCount, which Root.IsSuccessAnchor reads, so an anchor found once
            /// stays successful across passes until a full reset.
            /// </summary>
            public void Reset(bool isFull)
            {
                if (!_CurrentPolygon.IsEmpty)
                    _LastCurrentPolygon = _CurrentPolygon;

                // Setting false never changes _SuccessCount.
                _Success = false;
                _CurrentPolygon = Polygon.Empty;
                _ParentAnchor = null;

                if (Places == null)
                    Places = new List<AnchorPlace>();

                if (Value == null)
                    Value = new List<string>();

                if (isFull)
                    _SuccessCount = 0;
            }

            /// <summary>
            /// Получить key анкора который был в основе цепочки.
            /// </summary>
            /// <returns></returns>
            public int GetMainID()
            {
                // Follows _ParentAnchor links up to the anchor with no parent and returns its ID;
                // an anchor with no parent returns its own ID. For example, an anchor with ID 7
                // whose parent has ID 2 and no parent of its own gives 2. Reset clears the link,
                // so right after Normalize each anchor is its own root.
                Anchor anc = this;
                while (anc._ParentAnchor != null)
                    anc = anc._ParentAnchor;
                return anc.ID;
            }
            /// <summary>
            /// Same walk as GetMainID, but returns the mode of the root anchor instead of its ID.
            /// </summary>
            public AnchorModeEnum GetMainMode()
            {
                Anchor anc = this;
                while (anc._ParentAnchor != null)
                    anc = anc._ParentAnchor;
                return anc._Mode;
            }
        }

        /// <summary>
        /// Describes one value to read. Area, Places and AreaAnchorPlace hold its location
        /// settings, while _Value, _Confidence and _CurrentPolygon hold the runtime result.
        /// </summary>
        public class Attribute
        {

            [JsonProperty("Name")]
            public string Name { get; set; } = "";
            [JsonProperty("LineBound")]
            public string LineBound { get; set; } = "None";
            [JsonProperty("Places")]
            public List<AnchorPlace> Places { get; set; }
            [JsonProperty("Area")]
            public AreaPlace Area { get; set; } = AreaPlace.Empty;

            [JsonProperty("DataType")]
            public string DataType { get; set; } = "";

            [JsonProperty("ValueFormat")]
            public string ValueFormat { get; set; } = "";

            [JsonProperty("Mode")]
            public string Mode { get; set; } = "Default";



            [JsonProperty("CorrectAngle")]
            public bool CorrectAngle { get; set; }

            [JsonProperty("AreaAnchorPlace")]
            public AnchorPlace AreaAnchorPlace { get; set; }

            [JsonProperty("MinCount")]
            public int MinCount { get; set; }
            
            [JsonProperty("ErrorIsEmpty")]
            public bool ErrorIsEmpty { get; set; }

            [JsonProperty("CheckPlacesSuccess")]
            public bool CheckPlacesSuccess { get; set; }

            [JsonProperty("Description")]
            public string Description { get; set; } = "";

            /// <summary>
            /// Same JSON round-trip as Anchor.Copy: runtime results are dropped, and Area, Places
            /// and AreaAnchorPlace become new objects.
            /// </summary>
            public Attribute Copy()
            {
                string jsonStr = JsonConvert.SerializeObject(this);
                return JsonConvert.DeserializeObject<Attribute>(jsonStr);
            }
            [JsonIgnore]
            public bool _Success { get; set; }

            [JsonIgnore]
            public LineBoundEnum _LineBound
            {
                get
                {
                    return ClassSystem.Parse<LineBoundEnum>(LineBound);
                }
            }

            [JsonIgnore]
            public AttributeModeEnum _Mode
            {
                get
                {
                    return ClassSystem.Parse<AttributeModeEnum>(Mode);
                }
            }
            [JsonIgnore]
            public DataTypeEnum _DataType
            {
                get
                {
                    return ClassSystem.Parse<DataTypeEnum>(DataType);
                }

            }

            [JsonIgnore]
            public Polygon _CurrentPolygon { get; set; } = Polygon.Empty;// area of attribute

            [JsonIgnore]
            public string _Value { get; set; } = "";// read attribute

            [JsonIgnore]
            public double _Confidence { get; set; } = 0;

            /// <summary>
            /// Clears the read value, polygon and success flag and replaces a null Places list, so
            /// later code can enumerate Places without a null check.
            /// </summary>
            public void Reset(bool isFull)
            {
                _Success = false;
                _CurrentPolygon = Polygon.Empty;
                _Value = "";

                if (Places == null)
                    Places = new List<AnchorPlace>();
            }
        }

        /// <summary>
        /// Column metadata matched by Index rather than by list position; see Table.GetColumn.
        /// </summary>
        public class Column
        {
            [JsonProperty("Index")]
            public int Index { get; set; }

            [JsonProperty("Caption")]
            public string Caption { get; set; } = "";

            [JsonProperty("DataType")]
            public string DataType { get; set; } = "";

            [JsonProperty("ValueFormat")]
            public string ValueFormat { get; set; } = "";
        }

        /// <summary>
        /// Root.Normalize rewrites Ordinal to the table's list position, so a value stored in JSON
        /// does not survive normalization.
        /// </summary>
        public class Table
        {
            [JsonProperty("Ordinal")]
            public int Ordinal { get; set; }

            [JsonProperty("TableName")]
            public string TableName { get; set; } = "";

            [JsonProperty("ParentAnchor")]
            public AnchorPlace ParentAnchor { get; set; }

            [JsonProperty("LimitingAnchor")]
            public AnchorPlace LimitingAnchor { get; set; }

            [JsonProperty("UpperBoundingAnchor")]
            public AnchorPlace UpperBoundingAnchor { get; set; }

            [JsonProperty("LowerBoundingAnchor")]
            public AnchorPlace LowerBoundingAnchor { get; set; }

            /// <summary>
            /// The JSON key is "ColumnCount" while the property is MinColumnCount, so saved files
            /// must keep that key.
            /// </summary>
            [JsonProperty("ColumnCount")]
            public int MinColumnCount { get; set; }

            [JsonProperty("MaxColumnCount")]
            public int MaxColumnCount { get; set; }

            [JsonProperty("HeaderRows")]
            public int HeaderRows { get; set; } = 1;

            [JsonProperty("CaptionRows")]
            public int CaptionRows { get; set; } = 1;

            [JsonProperty("OnlyFirstPageColumns")]
            public bool OnlyFirstPageColumns { get; set; } = false;

            [JsonProperty("ErrorIsEmpty")]
            public bool ErrorIsEmpty { get; set; }

            [JsonProperty("ExactEqualityColumns")]
            public bool ExactEqualityColumns { get; set; } = true;

            [JsonProperty("GluingTables")]
            public bool GluingTables { get; set; } = true;

            [JsonProperty("Columns")]
            public List<Column> Columns { get; set; }

            /// <summary>
            /// JSON round-trip like the other Copy methods; _Value, _TableItem and the polygon are
            /// not carried over.
            /// </summary>
            public Table Copy()
            {
                string jsonStr = JsonConvert.SerializeObject(this);
                return JsonConvert.DeserializeObject<Table>(jsonStr);
            }

            [JsonIgnore]
            public bool _Success { get; set; }

            /// <summary>
            /// False both for a null list and for an empty one.
            /// </summary>
            [JsonIgnore]
            public bool _HasColumns { get { return (Columns != null && Columns.Count > 0); } }

            [JsonIgnore]
            public DataTable _Value { get; set; }// read table


            [JsonIgnore]
            public Polygon _CurrentPolygon { get; set; } = Polygon.Empty;// area of table

            [JsonIgnore]
            public TableDetectItem _TableItem = null;

            /// <summary>
            /// Matches the Index value, not the list position, and returns the first match when two
            /// columns share an Index. It returns null when nothing matches: columns with Index 0
            /// and 3 give null for icol 1.
            /// </summary>
            internal Column GetColumn(int icol)
            {
                if (Columns == null || Columns.Count == 0)
                    return null;
                foreach (var col in Columns)
                {
                    if (col.Index == icol)
                        return col;
                }
                return null;
            }

            /// <summary>
            /// Drops the previous pass's DataTable and detected table item and replaces a null
            /// Columns list.
            /// </summary>
            public void Reset(bool isFull)
            {
                _Success = false;
                _Value = null;
                _CurrentPolygon = Polygon.Empty;
                _TableItem = null;

                if (Columns == null)
                    Columns = new List<Column>();
            }

        }
        /// <summary>
        /// A rectangle plus a Size stored alongside it by Set. The JSON keys keep the "Heigth"
        /// spelling, so renaming them would break saved files.
        /// </summary>
        public class AreaPlace
        {
            [JsonProperty("X")]
            public int X { get; set; }

            [JsonProperty("Y")]
            public int Y { get; set; }

            [JsonProperty("Width")]
            public int Width { get; set; }

            [JsonProperty("Heigth")]
            public int Heigth { get; set; }

            [JsonProperty("InitWidth")]
            public int InitWidth { get; set; }
            [JsonProperty("InitHeigth")]
            public int InitHeigth { get; set; }

            public AreaPlace Copy()
            {
                string jsonStr = JsonConvert.SerializeObject(this);
                return JsonConvert.DeserializeObject<AreaPlace>(jsonStr);
            }
            /// <summary>
            /// Expects six integers separated by ';' in the order
            /// X;Y;Width;Heigth;InitWidth;InitHeigth. Fields are assigned one by one and any
            /// exception is swallowed, so bad input updates the fields before the failing one and
            /// leaves the rest. For example, "10;20;30;40" sets the first four, then fails on the
            /// fifth and leaves InitWidth and InitHeigth unchanged; a null string changes nothing.
            /// ToString writes only four values, so Set(ToString()) restores just the rectangle.
            /// </summary>
            public void Set(string value)
            {
                try
                {
                    // RemoveEmptyEntries skips doubled separators, so "1;;2;3;4;5;6" reads as six
                    // numbers instead of failing on an empty item.
                    var box = value.Split(";", StringSplitOptions.RemoveEmptyEntries);
                    X = int.Parse(box[0]);
                    Y = int.Parse(box[1]);
                    Width = int.Parse(box[2]);
                    Heigth = int.Parse(box[3]);
                    InitWidth = int.Parse(box[4]);
                    InitHeigth = int.Parse(box[5]);
                }
                catch { }
            }
            /// <summary>
            /// Built fresh on each read from the four fields, so changing the returned Rectangle
            /// leaves this object unchanged.
            /// </summary>
            [JsonIgnore]
            public Rectangle Rect
            {
                get
                {
                    return new Rectangle(X, Y, Width, Heigth);
                }
            }

            /// <summary>
            /// Returns a new instance each time, so a caller can change it without affecting other
            /// users of Empty.
            /// </summary>
            [JsonIgnore]
            public static AreaPlace Empty
            {
                get
                {
                    return new AreaPlace();
                }
            }
            /// <summary>
            /// Rectangle.IsEmpty is true only when X, Y, Width and Height are all zero. So a
            /// zero-sized area at (5, 5) is not empty, and InitWidth and InitHeigth play no part.
            /// </summary>
            [JsonIgnore]
            public bool IsEmpty
            {
                get
                {
                    return Rect.IsEmpty;
                }
            }
            public void Set(Rectangle rect, Size size)
            {
                X = rect.X;
                Y = rect.Y;
                Width = rect.Width;
                Heigth = rect.Height;
                InitWidth = size.Width;
                InitHeigth = size.Height;
            }
            public void Reset()
            {
                X = 0;
                Y = 0;
                Width = 0;
                Heigth = 0;
                InitWidth = 0;
                InitHeigth = 0;
            }
            public override string ToString()
            {
                return $"{X};{Y};{Width};{Heigth}";
            }
        }
        /// <summary>
        /// Refers to an anchor by ID and says how to bind to it; Binding and BindingPoint are
        /// stored as text and parsed on each read.
        /// </summary>
        public class AnchorPlace
        {
            [JsonProperty("ID")]
            public int ID { get; set; }// without zero (AllCoordsID)

            [JsonProperty("Binding")]
            public string Binding { get; set; } = BindingEnum.Right.ToString();

            [JsonIgnore]
            public BindingEnum _Binding
            {
                get
                {
                    return ClassSystem.Parse<BindingEnum>(Binding);
                }
            }

            [JsonProperty("BindingPoint")]
            public string BindingPoint { get; set; } = BindingPointEnum.None.ToString();

            [JsonIgnore]
            public BindingPointEnum _BindingPoint{
                get
                {
                    return ClassSystem.Parse<BindingPointEnum>(BindingPoint);
                }
            }

            /// <summary>
            /// True for None, TopRight, BottomRight and BottomLeft, and false for every other
            /// binding, including TopLeft.
            /// </summary>
            [JsonIgnore]
            public bool IsBindingCorner { get { return _Binding == BindingEnum.None || _Binding == BindingEnum.TopRight || _Binding == BindingEnum.BottomRight || _Binding == BindingEnum.BottomLeft; } }

            [JsonIgnore]
            public bool IsBindingPoint { get { return _BindingPoint != BindingPointEnum.None; } }

            [JsonProperty("OffsetX")]
            public string OffsetX { get; set; } = "0";

            [JsonProperty("OffsetY")]
            public string OffsetY { get; set; } = "0";

            [JsonProperty("Forced")]
            public bool Forced { get; set; } = false;

            [JsonProperty("Necessarily")]
            public bool Necessarily { get; set; } = false;

            public AnchorPlace Copy()
            {
                string jsonStr = JsonConvert.SerializeObject(this);
                return JsonConvert.DeserializeObject<AnchorPlace>(jsonStr);
            }

            /// <summary>
            /// Compares the ToString text, so only ID, Binding and BindingPoint count. Two places
            /// that differ only in offsets, Forced or Necessarily are equal, and the binding
            /// strings are compared as written, not as parsed enums.
            /// </summary>
            public override bool Equals(object obj)
            {
                var pos = obj as AnchorPlace;
                if (pos == null)
                    return false;
                return pos.ToString() == ToString();
            }
            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
            public override string ToString()
            {
                return $"{ID} : {Binding} -> {BindingPoint}";
            }
        }

        public class TableFrames
        {
            [JsonProperty("Left")]
            public bool Left { get; set; } = true;

            [JsonProperty("Top")]
            public bool Top { get; set; } = true;

            [JsonProperty("Right")]
            public bool Right { get; set; } = true;

            [JsonProperty("Bottom")]
            public bool Bottom { get; set; } = true;
        }

        /// <summary>
        /// Drawing-table settings plus runtime lines. _Columns and _Rows hold the lines found on
        /// the current pass, while _ColumnsCache and _PolygonCache keep values from an earlier pass
        /// across Reset.
        /// </summary>
        public class DrawingTable
        {
            [JsonProperty("Description")]
            public string Description { get; set; } = "";

            [JsonProperty("TopLeft")]
            public AnchorPlace TopLeft { get; set; } = new AnchorPlace();

            [JsonProperty("TopRight")]
            public AnchorPlace TopRight { get; set; } = new AnchorPlace();

            [JsonProperty("BottomRight")]
            public AnchorPlace BottomRight { get; set; } = new AnchorPlace();

            [JsonProperty("BottomLeft")]
            public AnchorPlace BottomLeft { get; set; } = new AnchorPlace();

            [JsonProperty("UpperTableConstraint")]
            public string UpperTableConstraint { get; set; } = "";

            [JsonProperty("LowerTableConstraint")]
            public string LowerTableConstraint { get; set; } = "";
            [JsonProperty("Columns")]
            public List<AnchorPlace> Columns { get; set; }
            [JsonProperty("ColumnWidths")]
            public List<string> ColumnWidths { get; set; } // sizes or tables like sizes in word table : 2; 50%; 4; auto;
            [JsonProperty("ColumnsFilter")]
            public bool ColumnsFilter { get; set; } = false;
            [JsonIgnore]
            public List<Line> _Columns { get; set; }
            [JsonIgnore]
            public List<int> _ColumnsCache { get; set; }
            [JsonProperty("RowsFilter")]
            public bool RowsFilter { get; set; } = false;
            [JsonProperty("Frames")]
            public TableFrames Frames { get; set; } = new TableFrames();
            [JsonProperty("FrameThickness")]
            public int FrameThickness { get; set; } = 2;// milimeters
            [JsonProperty("FrameColor")]
            public string FrameColor { get; set; } = "#000000";
            [JsonProperty("DrawColumns")]
            public bool DrawColumns { get; set; } = true;
            [JsonProperty("DrawRows")]
            public bool DrawRows { get; set; } = true;
            [JsonProperty("DrawCaption")]
            public bool DrawCaption { get; set; } = true;

            [JsonProperty("StretchTable")]
            public bool StretchTable { get; set; } = false;// растягивать в ширину и высоту таблицу. Не использовать совместно нескольких рамок (используейте только левую и верхнюю). И не используйте несколько таблиц (только одну)

            [JsonProperty("ColumnForRows")]
            public string ColumnForRows { get; set; } = "";// для GetRowsFromColumn - номер колонки которая будет использоваться для фильтра строк : "0" - если первая колонка
            [JsonProperty("BindingForRows")]
            public string BindingForRows { get; set; } = BindingForRowsEnum.Center.ToString();// для GetRowsFromColumn - поключ для привязки
            [JsonIgnore]
            public BindingForRowsEnum _BindingForRows
            {
                get
                {
                    return ClassSystem.Parse<BindingForRowsEnum>(BindingForRows);
                }
            }

            /// <summary>
            /// // для GetRowsFromColumn - смещение от привязки (на эту отсклм строки могут распространяться и их нужно учитывать при фильтре строк)
            /// </summary>
            [JsonProperty("OffsetForRows")]
            public string OffsetForRows { get; set; } = "0";

            /// <summary>
            /// Для взятия строк из колонки : Расстояние между строк при котором строки будут считаться одинаковыми. Десятичная дробь например: 6.5
            /// </summary>
            [JsonProperty("CriterionForRows")]
            public string CriterionForRows { get; set; } = "0";
            [JsonIgnore]
            public List<Line> _Rows { get; set; }

            [JsonIgnore]
            public Polygon _CurrentPolygon { get; set; } = Polygon.Empty;
            [JsonIgnore]
            public Polygon _PolygonCache { get; set; } = Polygon.Empty;

            /// <summary>
            /// Order matters: the column X cache is filled from _Columns before _Columns is
            /// replaced with an empty list. This happens only while the cache is still empty, so it
            /// keeps the positions from the first pass that found columns and is not refreshed
            /// here. GetColumnsX gets false so the cache fills even when ColumnsFilter is off, and
            /// the current polygon is copied into _PolygonCache before it is cleared.
            /// </summary>
            public void Reset(bool isFull)
            {

                if (_ColumnsCache == null)
                    _ColumnsCache = new List<int>();

                if (_ColumnsCache.Count == 0 && _Columns != null && _Columns.Count > 0)
                    _ColumnsCache.AddRange(GetColumnsX(false));

                if (!_CurrentPolygon.IsEmpty)
                    _PolygonCache = _CurrentPolygon.Copy();

                _CurrentPolygon = Polygon.Empty;
                _Columns = new List<Line>();
                _Rows = new List<Line>();

                if (Columns == null)
                    Columns = new List<AnchorPlace>();

                if (ColumnWidths == null)
                    ColumnWidths = new List<string>();
            }
            /// <summary>
            /// Sorts _Rows by the Y of P1 in ascending order: whenever an adjacent pair is out of
            /// order, it swaps the pair and restarts from the first row. For Y values 30, 10, 20,
            /// the first swap gives 10, 30, 20, and after the restart the second pair swaps, giving
            /// 10, 20, 30. Rows with equal Y keep their order.
            /// </summary>
            internal void SortRowsY()
            {
                for (int i = 0; i < _Rows.Count; i++)
                {
                    if (i + 1 >= _Rows.Count)
                        break;
                    if (_Rows[i + 1].P1.Y < _Rows[i].P1.Y)
                    {
                        _Rows.Reverse(i, 2);
                        // Set to -1 because the loop's increment brings it back to 0.
                        i = -1;
                    }
                }
            }
            /// <summary>
            /// Returns the left edge of the table polygon, the midpoint X of each column line, then
            /// the right edge. For example, a polygon from 100 to 500 with one line from X 200 to
            /// 205 gives 100, 202, 500, with the midpoint truncated by integer division. With
            /// verifyfilter true and ColumnsFilter off, the list is empty. Exceptions are swallowed
            /// and the values gathered so far are returned, so a null _Columns ends the list right
            /// after the left edge.
            /// </summary>
            internal List<int> GetColumnsX(bool verifyfilter = true)
            {
                List<int> ret = new List<int>();
                try
                {
                    if (verifyfilter && ColumnsFilter == false)
                        return ret;
                    ret.Add((int)_CurrentPolygon.CenterLeft.X);
                    for (int i = 0; i < _Columns.Count; i++)
                    {
                        int x = _Columns[i].P1.X + _Columns[i].P2.X;
                        x = x / 2;
                        ret.Add(x);
                    }
                    ret.Add((int)_CurrentPolygon.CenterRight.X);
                }
                catch { }
                return ret;
            }
            /// <summary>
            /// Same scheme on the vertical axis: top edge, midpoint Y of each row line, then bottom
            /// edge, gated by RowsFilter and with exceptions swallowed the same way.
            /// </summary>
            internal List<int> GetRowsY(bool verifyfilter = true)
            {
                List<int> ret = new List<int>();
                try
                {
                    if (verifyfilter && RowsFilter == false)
                        return ret;
                    ret.Add((int)_CurrentPolygon.CenterTop.Y);
                    for (int i = 0; i < _Rows.Count; i++)
                    {
                        int y = _Rows[i].P1.Y + _Rows[i].P2.Y;
                        y = y / 2;
                        ret.Add(y);
                    }
                    ret.Add((int)_CurrentPolygon.CenterBottom.Y);
                }
                catch { }
                return ret;
            }
        }

        /// <summary>
        /// Top-level template object. The lists must be non-null, as NewPattern and Normalize leave
        /// them, before NeedTables or the anchor lookups run, since these enumerate without null
        /// checks.
        /// </summary>
        public class Root
        {
            public const string VersionConst = "1.1";
            [JsonProperty("Version")]
            public string Version { get; set; }

            [JsonProperty("Setting")]
            public Setting Setting { get; set; }

            [JsonProperty("Anchors")]
            public List<Anchor> Anchors { get; set; }
            [JsonProperty("Attributes")]
            public List<Attribute> Attributes { get; set; }
            [JsonProperty("Tables")]
            public List<Table> Tables { get; set; }
            [JsonProperty("DrawingTables")]
            public List<DrawingTable> DrawingTables { get; set; }

            /// <summary>
            /// Returns the highest anchor ID present, so IDs 1, 4, 2 give 4. It returns 0 when the
            /// list is null, empty, or holds only IDs of 0 or below.
            /// </summary>
            public int GetNewAnchorID()
            {
                if (Anchors == null)
                    return 0;
                return GetNewAnchorID(Anchors);
            }
            private int GetNewAnchorID(List<Anchor> anchors)
            {
                int id = 0;
                foreach (var anch in anchors)
                {
                    if (anch.ID > id)
                        id = anch.ID;
                }
                return id;
            }

            /// <summary>
            /// Throws if Tables is null; true as soon as one table exists.
            /// </summary>
            internal bool NeedTables()
            {
                if (Tables.Count > 0)
                    return true;
                return false;
            }

            /// <summary>
            /// First replaces a null Setting and null lists, since the ForEach calls would throw on
            /// a null list. Then it resets each element with isFull passed through; for anchors,
            /// true also zeroes the success counts. Finally it renumbers each table's Ordinal to
            /// its index, so three tables get 0, 1, 2 whatever the JSON said.
            /// </summary>
            internal void Normalize(bool isFull = false)
            {
                if (Setting == null)
                    Setting = new JsonPattern.Setting();
                if (Anchors == null)
                    Anchors = new List<Anchor>();
                if (Attributes == null)
                    Attributes = new List<Attribute>();
                if (Tables == null)
                    Tables = new List<Table>();
                if (DrawingTables == null)
                    DrawingTables = new List<DrawingTable>();

                Setting.Reset();

                Anchors.ForEach(t => { t.Reset(isFull); });
                Attributes.ForEach(t => { t.Reset(isFull); });
                Tables.ForEach(t => { t.Reset(isFull); });
                DrawingTables.ForEach(t => { t.Reset(isFull); });


                for (int i = 0; i < Tables.Count; i++)
                {
                    Tables[i].Ordinal = i;
                }
            }

            internal bool IsSuccessAnchor(int anchorID)
            {
                // 0 - всегда найдено. Где-то 0 могло и потеряться, мы восстанавливаем
                if (anchorID == 0)
                    return true;
                // Unknown IDs count as not found: the private overload returns null for them, and
                // comparing with true turns null into false.
                return IsSuccessAnchor(this.Anchors, anchorID) == true;
            }

            /// <summary>
            /// The first anchor with the ID decides. It counts as found when it succeeded on this
            /// pass or on any pass since the last full reset.
            /// </summary>
            private bool? IsSuccessAnchor(List<Anchor> anchors, int anchorID)
            {
                foreach (var anc in anchors)
                {
                    if (anc.ID == anchorID)
                        return anc._Success || anc._SuccessCount > 0;
                }
                return null;
            }

            /// <summary>
            /// Returns null for ID 0 and for anchors not found on the current pass. Unlike
            /// IsSuccessAnchor, it ignores _SuccessCount, so an anchor found only on an earlier
            /// pass gives null here.
            /// </summary>
            internal Anchor GetAnchor(int anchorID)
            {
                if (anchorID == 0)
                    return null;
                return GetAnchor(this.Anchors, anchorID);
            }

            private Anchor GetAnchor(List<Anchor> anchors, int anchorID)
            {
                foreach (var anc in anchors)
                {
                    // Both tests must hold on the same anchor: if the first anchor with an ID has
                    // not succeeded, a later one with that ID that has succeeded is still
                    // returned.
                    if (anc.ID == anchorID && anc._Success)
                        return anc;
                }
                return null;
            }
        }
    }
}
