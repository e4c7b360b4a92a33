/*
 * Keeps an editable recognition pattern in RP.Pattern and mirrors its lists as lazily built work
 * collections (Setting, Anchors, Attributes, Tables, DrawingTables) for the editor. Each Get*
 * method builds its collection from RP.Pattern on first use and then returns the cached one. Each
 * add, delete, copy or move method changes the RP.Pattern lists directly, then either sets the
 * matching cache to null so the next Get* rebuilds it, or calls Reset on the owning work object.
 * Edits set IsChanged and raise StatusChanged so listeners refresh. OpenFiles loads the pattern
 * and the source image, and the Processing* methods run recognition on that data and report
 * progress through Notification.
 */
using Avalonia.Controls;
using Avalonia.Media;
using OCRModules;
using static OCRModules.JsonPattern;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Attribute = OCRModules.JsonPattern.Attribute;

namespace PatternGenerator
{
    public class ClassPattern : IDisposable
    {
        /// <summary>
        /// Set to null by Dispose, so members that read RP cannot be used after disposal.
        /// </summary>
        public MainRecognizePattern RP;

        /// <summary>
        /// These five caches hold wrappers around the objects in RP.Pattern. Null means "not built
        /// yet" or "invalidated by an edit". The matching Get* method fills each one.
        /// </summary>
        public SettingWork? Setting { get; set; }
        public AnchorWorkCollection? Anchors { get; set; }
        public AttributeWorkCollection? Attributes { get; set; }
        public TableWorkCollection? Tables { get; set; }
        public DrawingTableWorkCollection? DrawingTables { get; set; }

        /// <summary>
        /// Raised by OpenFiles just before a new source image is loaded.
        /// </summary>
        public event EventHandler? UpdateThumbnails;

        /// <summary>
        /// ClearData leaves every cache null, so IsNew is true until the Get* methods have run.
        /// </summary>
        public ClassPattern()
        {
            RP = new MainRecognizePattern();
            RP.Pattern = JsonPattern.NewPattern();
            ClearData();
        }
        /// <summary>
        /// Writes the _IsChanged field directly, so Changed is not raised here. The Status
        /// assignment raises StatusChanged only if Status was not already None.
        /// </summary>
        public void ClosePattern()
        {
            ClearData();
            RP.Pattern = JsonPattern.NewPattern();
            Status = ProcessedStatus.None;
            _IsChanged = false;
        }
        /// <summary>
        /// Dropping the caches does not touch RP.Pattern. The next Get* call rebuilds each cache
        /// from whatever pattern is current.
        /// </summary>
        public void ClearData()
        {
            Setting = null;
            Anchors = null;
            Attributes = null;
            Tables = null;
            DrawingTables = null;
        }
        /// <summary>
        /// Replaces the anchor, attribute and table lists with empty ones and drops those three
        /// caches. The drawing-table list, the DrawingTables cache and Setting are left as they
        /// are.
        /// </summary>
        public void ClearPattern()
        {
            RP!.Pattern!.Anchors = new List<Anchor>();
            RP!.Pattern!.Attributes = new List<Attribute>();
            RP!.Pattern!.Tables = new List<Table>();

            Anchors = null;
            Attributes = null;
            Tables = null;
        }

        /// <summary>
        /// Any exception from RP.Dispose is swallowed, and RP is nulled only if Dispose returns
        /// normally.
        /// </summary>
        public void Dispose()
        {
            try
            {
                RP?.Dispose();
                RP = null;
            }
            catch { }
        }

        /// <summary>
        /// Changed follows every IsChanged assignment, FilesChanged follows OpenFiles reloads,
        /// StatusChanged follows edits and Status changes, and PropertiesChanged is raised only by
        /// DeleteAnchor.
        /// </summary>
        public event EventHandler? Changed;
        public event EventHandler? FilesChanged;
        public event EventHandler? StatusChanged;
        public event EventHandler? PropertiesChanged;
        public event EventHandler<EventStatusArgs>? Notification;
        /// <summary>
        /// Sends a status message to the UI. OpenFiles passes an empty string to clear the message.
        /// </summary>
        public void OnNotification(string value, Color color)
        {
            Notification?.Invoke(this, new EventStatusArgs() { Value = value, ForeColor = color });
        }
        public void OnNotification(string value)
        {
            Notification?.Invoke(this, new EventStatusArgs() { Value = value, ForeColor = Colors.Black });
        }

        /// <summary>
        /// True while any cache is unbuilt, or when all four element caches are empty. Setting is
        /// checked for null but is not part of the emptiness test.
        /// </summary>
        public bool IsNew
        {
            get
            {
                if (Setting is null || Anchors is null || Attributes is null || Tables is null || DrawingTables is null)
                {
                    return true;
                }

                if (Anchors.Count == 0 && Attributes.Count == 0 && Tables.Count == 0 && DrawingTables.Count == 0)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Reads only the Anchors cache, so it stays false until GetAnchors has built it, even if
        /// RP.Pattern holds a last_page anchor.
        /// </summary>
        internal bool IsExistsLastPage
        {
            get
            {
                if (Anchors is null || Anchors.Count == 0)
                {
                    return false;
                }

                for (int i = 0; i < Anchors.Count; i++)
                {
                    if (Anchors[i].Mode == AnchorModeEnum.last_page)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        private bool _IsChanged = false;
        /// <summary>
        /// The setter raises Changed on every assignment, including when the value is the same.
        /// </summary>
        public bool IsChanged { 
            get { 
                return _IsChanged; 
            } 
            set { 
                _IsChanged = value; 
                Changed?.Invoke(this, EventArgs.Empty); 
            }
        }

        public ClassFileSource FileSource { get { return RP.FileSource; } }
        public string FilePattern { get { return RP.FilePattern; } set { RP.FilePattern = value; } }

        public string NameSource
        {
            get
            {
                return FileSource.GetNameSource();
            }
        }
        /// <summary>
        /// Returns "New pattern" whenever FilePattern does not name an existing file, which
        /// includes an empty path after a failed load.
        /// </summary>
        public string NamePattern
        {
            get
            {
                if (!File.Exists(FilePattern))
                {
                    return "New pattern";
                }

                return Path.GetFileName(FilePattern);
            }
        }

        private ProcessedStatus _Status = ProcessedStatus.None;
        /// <summary>
        /// The old value is kept so StatusChanged fires only on a real change. Setting Success
        /// twice raises nothing the second time, which is why ProcessingElementsGenerator raises
        /// the event itself in that case.
        /// </summary>
        public ProcessedStatus Status
        {
            get
            {
                return _Status;
            }
            set
            {
                ProcessedStatus sts = _Status;
                _Status = value;
                if (sts != _Status)
                {
                    StatusChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// True only when a source file is set, RP.ImageSource is loaded and a pattern object
        /// exists.
        /// </summary>
        public bool IsDataExists
        {
            get
            {
                if (FileSource.IsEmpty)
                {
                    return false;
                }

                if (RP.ImageSource == null)
                {
                    return false;
                }

                if (RP.Pattern == null)
                {
                    return false;
                }

                return true;
            }
        }
        /// <summary>
        /// Adds three further checks to the IsDataExists conditions: RP.cOCRDoc, RP.cOCRAnchors and
        /// RP.tableOCR must all be non-null. ProcessingElementsGenerator returns without doing
        /// anything unless this holds.
        /// </summary>
        public bool IsDataWithOCRExists
        {
            get
            {
                if (FileSource.IsEmpty)
                {
                    return false;
                }

                if (RP.ImageSource == null)
                {
                    return false;
                }

                if (RP.Pattern == null)
                {
                    return false;
                }

                if (RP.cOCRDoc is null)
                {
                    return false;
                }

                if (RP.cOCRAnchors is null)
                {
                    return false;
                }

                if (RP.tableOCR is null)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// The wrapper shares RP.Pattern.Setting, so edits through it go straight into the pattern.
        /// </summary>
        internal SettingWork GetSetting()
        {
            if (Setting is not null)
            {
                return Setting;
            }
            Setting = new SettingWork() { Main = RP.Pattern!.Setting };
            return Setting;
        }
        /// <summary>
        /// A null or failing RP.Pattern.Anchors is swallowed by the catch. The result is then an
        /// empty collection, or a partly filled one if a later item throws. Either way the
        /// collection is cached and returned.
        /// </summary>
        internal AnchorWorkCollection GetAnchors()
        {
            if (Anchors is not null)
            {
                return Anchors;
            }

            Anchors = new AnchorWorkCollection();
            try
            {
                foreach (Anchor anchor in RP.Pattern.Anchors!)
                {
                    AnchorWork work = new AnchorWork() { Main = anchor };
                    work.Reset();
                    Anchors.Add(work);
                }
            }
            catch { }
            return Anchors;
        }
        /// <summary>
        /// Built the same way as GetAnchors. An exception leaves an empty or partial collection
        /// cached.
        /// </summary>
        internal AttributeWorkCollection GetAttributes()
        {
            if (Attributes is not null)
            {
                return Attributes;
            }

            Attributes = new AttributeWorkCollection();
            try
            {
                foreach (Attribute attr in RP.Pattern.Attributes!)
                {
                    AttributeWork work = new AttributeWork() { Main = attr };
                    work.Reset();
                    Attributes.Add(work);
                }
            }
            catch { }
            return Attributes;
        }
        /// <summary>
        /// Built the same way as GetAnchors, with one TableWork per pattern table, in list order.
        /// </summary>
        internal TableWorkCollection GetTables()
        {
            if (Tables is not null)
            {
                return Tables;
            }

            Tables = new TableWorkCollection();
            try
            {
                foreach (Table table in RP.Pattern.Tables!)
                {
                    TableWork work = new TableWork() { Main = table };
                    work.Reset();
                    Tables.Add(work);
                }
            }
            catch { }
            return Tables;
        }
        /// <summary>
        /// Built the same way as GetAnchors from RP.Pattern.DrawingTables.
        /// </summary>
        internal DrawingTableWorkCollection GetDrawingTables()
        {
            if (DrawingTables is not null)
            {
                return DrawingTables;
            }

            DrawingTables = new DrawingTableWorkCollection();
            try
            {
                foreach (DrawingTable table in RP.Pattern.DrawingTables!)
                {
                    DrawingTableWork work = new DrawingTableWork() { Main = table };
                    work.Reset();
                    DrawingTables.Add(work);
                }
            }
            catch { }
            return DrawingTables;
        }
        /// <summary>
        /// The new ID is one more than the value GetNewAnchorID returns. Dropping the Anchors cache
        /// makes the next GetAnchors include the new anchor.
        /// </summary>
        internal Anchor AddAnchor()
        {
            Anchor anchor = new Anchor();
            anchor.Reset(true);
            anchor.ID = RP.Pattern!.GetNewAnchorID() + 1;
            RP.Pattern.Anchors!.Add(anchor);
            Anchors = null;
            IsChanged = true;
            StatusChanged?.Invoke(this, EventArgs.Empty);
            return anchor;
        }
        /// <summary>
        /// Each new attribute gets the NoName resource text as its name. Duplicate names are not
        /// checked.
        /// </summary>
        internal Attribute AddAttribute()
        {
            Attribute attribute = new Attribute();
            attribute.Reset(true);
            attribute.Name = Properties.Resources.NoName;
            RP.Pattern!.Attributes!.Add(attribute);

            Attributes = null;
            IsChanged = true;
            StatusChanged?.Invoke(this, EventArgs.Empty);
            return attribute;
        }
        /// <summary>
        /// The ordinal follows the last table's ordinal, not the count. If the last ordinal is 4
        /// the new one is 5. For an empty list, the null from LastOrDefault makes the sum null, so
        /// ?? gives 0.
        /// </summary>
        internal Table AddTable()
        {
            Table table = new Table();
            table.Reset(true);
            table.Ordinal = RP.Pattern!.Tables.LastOrDefault()?.Ordinal + 1 ?? 0;
            RP.Pattern!.Tables!.Add(table);

            Tables = null;
            IsChanged = true;
            StatusChanged?.Invoke(this, EventArgs.Empty);
            return table;
        }
        /// <summary>
        /// The column index is the last column's Index plus one, or 0 for no columns. Reset on the
        /// table wrapper lets it pick up the new column in place of a cache rebuild.
        /// </summary>
        internal Column AddColumn(TableWork table)
        {
            Column column = new Column();
            column.Index = table.Main!.Columns!.LastOrDefault()?.Index + 1 ?? 0;
            column.Caption = Properties.Resources.NoName;
            table.Main!.Columns!.Add(column);

            table.Reset();
            IsChanged = true;
            StatusChanged?.Invoke(this, EventArgs.Empty);
            return column;
        }
        /// <summary>
        /// The first place gets Binding "Right" and the second gets "Left". From the third place
        /// on, the binding is whatever a new AnchorPlace starts with.
        /// </summary>
        internal AnchorPlace AddAnchorPlace(AnchorWork anchor)
        {
            AnchorPlace place = new AnchorPlace();
            if (anchor.Main!.Places!.Count == 0)
            {
                place.Binding = "Right";
            }
            else if (anchor.Main!.Places!.Count == 1)
            {
                place.Binding = "Left";
            }

            anchor.Main.Mode = anchor.Main.Mode;

            anchor.Main.Places!.Add(place);

            anchor.Reset();
            IsChanged = true;
            StatusChanged?.Invoke(this, EventArgs.Empty);
            return place;
        }
        /// <summary>
        /// The propName "AreaAnchorPlace" replaces any existing area place with one bound
        /// "BottomLeft". Any other propName appends to Places with the same Right-then-Left rule as
        /// the anchor overload.
        /// </summary>
        internal AnchorPlace AddAnchorPlace(AttributeWork attribute, string propName)
        {
            AnchorPlace place = new AnchorPlace();

            if (propName == "AreaAnchorPlace")
            {
                place.Binding = "BottomLeft";

                attribute.Main.AreaAnchorPlace = place;
            }
            else
            {
                if (attribute.Main.Places!.Count == 0)
                {
                    place.Binding = "Right";
                }
                else if (attribute.Main.Places!.Count == 1)
                {
                    place.Binding = "Left";
                }

                attribute.Main.Places!.Add(place);
            }

            attribute.Reset();
            IsChanged = true;
            StatusChanged?.Invoke(this, EventArgs.Empty);
            return place;
        }
        /// <summary>
        /// Drawing-table columns are AnchorPlace objects and follow the same Right-then-Left
        /// binding rule, based on the current column count.
        /// </summary>
        internal AnchorPlace AddAnchorPlace(DrawingTableWork drawtab)
        {
            AnchorPlace place = new AnchorPlace();
            if (drawtab.Main!.Columns!.Count == 0)
            {
                place.Binding = "Right";
            }
            else if (drawtab.Main!.Columns!.Count == 1)
            {
                place.Binding = "Left";
            }

            drawtab.Main.Columns!.Add(place);

            drawtab.Reset();
            IsChanged = true;
            StatusChanged?.Invoke(this, EventArgs.Empty);
            return place;
        }
        /// <summary>
        /// Each named slot gets a fixed binding and replaces whatever place was there. For a
        /// propName outside the four names, the new place is attached to nothing, yet the table is
        /// still reset and marked changed.
        /// </summary>
        internal AnchorPlace AddAnchorPlace(TableWork table, string propName)
        {
            AnchorPlace place = new AnchorPlace();

            if (propName == "ParentAnchor")
            {
                place.Binding = "Bottom";
                table.Main.ParentAnchor = place;
            }
            else if (propName == "LimitingAnchor")
            {
                place.Binding = "Top";
                table.Main.LimitingAnchor = place;
            }
            else if (propName == "UpperBoundingAnchor")
            {
                place.Binding = "BottomArea";
                table.Main.UpperBoundingAnchor = place;
            }
            else if (propName == "LowerBoundingAnchor")
            {
                place.Binding = "TopArea";
                table.Main.LowerBoundingAnchor = place;
            }

            table.Reset();
            IsChanged = true;
            StatusChanged?.Invoke(this, EventArgs.Empty);
            return place;
        }
        /// <summary>
        /// The four corner places get their bindings after Reset(true), so each corner is bound to
        /// its own position.
        /// </summary>
        internal DrawingTable AddDrawingTable()
        {
            DrawingTable table = new DrawingTable();
            table.Reset(true);
            table.TopLeft.Binding = "TopLeft";
            table.TopRight.Binding = "TopRight";
            table.BottomRight.Binding = "BottomRight";
            table.BottomLeft.Binding = "BottomLeft";

            RP.Pattern.DrawingTables!.Add(table);

            DrawingTables = null;
            IsChanged = true;
            StatusChanged?.Invoke(this, EventArgs.Empty);
            return table;
        }
        /// <summary>
        /// Lets outside code ask listeners to refresh without changing Status.
        /// </summary>
        public void OnStatusChanged()
        {
            StatusChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Builds one pattern table per OCR table in RP.tableOCR, which must be non-null. Its
        /// columns are taken from the first row's cell count and captioned NoName1, NoName2, and so
        /// on. Tables with no rows, or with an empty first row, are skipped.
        /// </summary>
        internal void AddAllTables(int mincolumns, bool deleteall)
        {
            // Dropped up front because the pattern's table list changes below, whether or not
            // deleteall is set.
            Tables = null;
            if (deleteall)
            {
                RP!.Pattern!.Tables.Clear();
            }

            foreach (var table in RP.tableOCR!.Tables)
            {
                if (table.Rows.Count == 0 || table.Rows[0].Cells.Count == 0)
                {
                    continue;
                }

                Table tab = new Table();
                tab.Reset(true);
                tab.Ordinal = table.Index;
                for (int j = 0; j < table.Rows[0].Cells.Count; j++)
                {
                    Column c = new Column();
                    c.Index = j;
                    c.Caption = $"{Properties.Resources.NoName}{j + 1}";
                    tab.Columns.Add(c);
                }

                // With mincolumns 2, a two-column table is skipped and a three-column table is
                // kept. A mincolumns of 0 or less keeps every table.
                if (mincolumns > 0 && tab.Columns.Count <= mincolumns)
                {
                    continue;
                }

                RP.Pattern.Tables.Add(tab);
            }

            IsChanged = true;
            StatusChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Both caches are dropped because DeletePlaceAnchor can also remove places from
        /// attributes.
        /// </summary>
        internal void DeleteAnchor(AnchorWork item)
        {
            DeleteAnchor(RP.Pattern!.Anchors, item.Main);

            Anchors = null;
            Attributes = null;

            IsChanged = true;
            PropertiesChanged?.Invoke(this, EventArgs.Empty);
            StatusChanged?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// Remove compares by reference for these objects, so main.ID is read only when main was in
        /// the list.
        /// </summary>
        private bool DeleteAnchor(List<Anchor> anchors, Anchor? main)
        {
            if (anchors!.Remove(main))
            {
                DeletePlaceAnchor(main.ID);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Removes every place whose ID equals the deleted anchor's ID from all pattern anchors and
        /// attributes.
        /// </summary>
        private void DeletePlaceAnchor(int id)
        {
            DeletePlaceAnchor(RP.Pattern!.Anchors, id);
            DeletePlaceAnchor(RP.Pattern!.Attributes, id);
        }
        private void DeletePlaceAnchor(List<Anchor> anchors, int id)
        {
            foreach (var anchor in anchors!)
            {
                // The i-- after RemoveAt keeps the loop on the element that moved into slot i.
                // With IDs [3,3,5] and id 3, both 3s are removed and 5 is kept.
                for (int i = 0; i < anchor.Places.Count; i++)
                {
                    if (anchor.Places[i].ID == id)
                    {
                        anchor.Places.RemoveAt(i);
                        i--;
                    }
                }
            }
        }
        /// <summary>
        /// Same scan as the anchor overload, applied to attribute place lists.
        /// </summary>
        private void DeletePlaceAnchor(List<Attribute> attributes, int id)
        {
            foreach (var attribute in attributes!)
            {
                for (int i = 0; i < attribute.Places.Count; i++)
                {
                    if (attribute.Places[i].ID == id)
                    {
                        attribute.Places.RemoveAt(i);
                        i--;
                    }
                }
            }
        }
        /// <summary>
        /// Nothing else refers to an attribute by ID here, so only the list and its cache change.
        /// </summary>
        internal void DeleteAttribute(AttributeWork item)
        {
            RP.Pattern!.Attributes!.Remove(item.Main);

            Attributes = null;

            IsChanged = true;
            StatusChanged?.Invoke(this, EventArgs.Empty);
        }
        internal void DeleteTable(TableWork item)
        {
            RP.Pattern!.Tables!.Remove(item.Main);

            Tables = null;

            IsChanged = true;
            StatusChanged?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// The column is removed from the table model, and the wrapper is reset in place, not
        /// rebuilt.
        /// </summary>
        internal void DeleteColumn(TableWork table, ColumnWork item)
        {
            table.Main.Columns!.Remove(item.Main);

            table.Reset();

            IsChanged = true;
            StatusChanged?.Invoke(this, EventArgs.Empty);
        }
        internal void DeleteDrawingTable(DrawingTableWork item)
        {
            RP.Pattern!.DrawingTables!.Remove(item.Main);

            DrawingTables = null;

            IsChanged = true;
            StatusChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The copy gets a fresh ID from GetNewAnchorID plus one, so it does not share the source
        /// anchor's ID. It is appended at the end of the list.
        /// </summary>
        internal Anchor CopyAnchor(AnchorWork anchor)
        {
            int newid = RP.Pattern!.GetNewAnchorID() + 1;
            Anchor newanchor = anchor.Main.Copy();
            newanchor.ID = newid++;
            RP.Pattern.Anchors!.Add(newanchor);
            Anchors = null;
            IsChanged = true;
            StatusChanged?.Invoke(this, EventArgs.Empty);
            return newanchor;
        }
        /// <summary>
        /// The copy is renamed to the NoName resource text and appended at the end.
        /// </summary>
        internal Attribute CopyAttribute(AttributeWork item)
        {
            Attribute newattribute = item.Main.Copy();
            newattribute.Name = Properties.Resources.NoName;
            RP.Pattern!.Attributes!.Add(newattribute);

            Attributes = null;

            IsChanged = true;
            StatusChanged?.Invoke(this, EventArgs.Empty);
            return newattribute;
        }
        /// <summary>
        /// The copy is appended at the end, and no field of it is changed here.
        /// </summary>
        internal Table CopyTable(TableWork item)
        {
            Table newtable = item.Main.Copy();
            RP.Pattern!.Tables!.Add(newtable);

            Tables = null;

            IsChanged = true;
            StatusChanged?.Invoke(this, EventArgs.Empty);
            return newtable;
        }

        /// <summary>
        /// Passing filePattern forces a pattern reload. For the source, at most one branch of the
        /// else-if chain applies: a new file, then a different page, then a changed auto-rotate
        /// setting, then a changed auto-alignment setting. Exceptions are swallowed, but
        /// FilesChanged is still raised from the outer finally when a reload was flagged.
        /// </summary>
        public async Task OpenFiles(string? fileSource = null, string? filePattern = null, int? pageIndex = null, bool reloadPattern = false, bool reloadSource = false)
        {
            try
            {
                if (filePattern is not null)
                {
                    FilePattern = filePattern;
                    reloadPattern = true;
                }

                if (reloadPattern)
                {
                    // ClosePattern installs an empty pattern first. When FilePattern does not
                    // exist, the editor is left with a new blank pattern.
                    ClosePattern();
                    if (File.Exists(FilePattern))
                    {
                        OCRModules.Error err = RP.LoadPattern();
                        if (err.YesError)
                        {
                            OnNotification(err.Value, Colors.Red);
                            // A failed load falls back to a blank pattern and clears FilePattern,
                            // so NamePattern then shows "New pattern".
                            RP.Pattern = JsonPattern.NewPattern();
                            FilePattern = "";
                        }
                    }
                }

                if (fileSource is not null)
                {
                    // A null pageIndex defaults to page 1 when a new source file is set.
                    FileSource.SetNameSource(fileSource, pageIndex ?? 1);
                    reloadSource = true;
                }
                else if (pageIndex is not null && pageIndex != FileSource.CurrentPageIndex)
                {
                    FileSource.SetPageIndex(pageIndex ?? 1);
                    reloadSource = true;
                }
                else if (FileSource.LastAutoRotatedPage != RP.Pattern.Setting.AutoRotatedPage)
                {
                    FileSource.LastAutoRotatedPage = RP.Pattern.Setting.AutoRotatedPage;
                    reloadSource = true;
                }
                else if (FileSource.LastAutoAlignmentPage != RP.Pattern.Setting.AutoAlignmentPage)
                {
                    FileSource.LastAutoAlignmentPage = RP.Pattern.Setting.AutoAlignmentPage;
                    reloadSource = true;
                }

                if (reloadSource && !FileSource.IsEmpty)
                {
                    OnNotification(Properties.Resources.LoadImage);
                    UpdateThumbnails?.Invoke(this, EventArgs.Empty);
                    bool loadFailed = false;
                    try
                    {
                        // Set so that a loaded image also raises FilesChanged, even when no
                        // pattern was reloaded.
                        reloadPattern = true;

                        OCRModules.Error result = new OCRModules.Error("");
                        // The image loads on the thread pool so the awaiting caller is not
                        // blocked. The result is read only after the await completes.
                        await Task.Run(() =>
                        {
                            result = RP.LoadImage();
                        });
                        if (result.YesError)
                        {
                            OnNotification(result.Value, Colors.Red);
                            loadFailed = true;
                            // Early return still passes through both finally blocks, keeping the
                            // error message and raising FilesChanged.
                            return;
                        }
                    }
                    finally
                    {
                        // Clears the "loading" text; an error message shown when loading failed
                        // is kept.
                        if (!loadFailed)
                        {
                            OnNotification("");
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                if (reloadPattern | reloadSource) { FilesChanged?.Invoke(this, EventArgs.Empty); }
            }
        }
        /// <summary>
        /// FilePattern is updated before saving, so NamePattern reflects the new file. Setting
        /// IsChanged to false raises Changed.
        /// </summary>
        internal void SavePattern(string fileName)
        {
            FilePattern = fileName;
            RP.SavePattern(FilePattern);
            IsChanged = false;
        }
        /// <summary>
        /// Status is reset to None first. Called with no file arguments, OpenFiles reloads the
        /// image only if the page or the auto-rotate or auto-alignment settings changed.
        /// </summary>
        internal async Task ProcessingDocumentGenerator(bool enableOcrTables)
        {
            Status = ProcessedStatus.None;
            await OpenFiles(null, null);

            {
                OnNotification(Properties.Resources.ProcessingDocument);
                try
                {
                    OCRModules.Error result = new OCRModules.Error("");
                    await Task.Run(() =>
                    {
                        // Recognition runs on the thread pool. A failure sets Status to Error,
                        // shows the error in red and skips element processing.
                        result = RP.RecognizeDocument(true);
                    });
                    if (result.YesError)
                    {
                        Status = ProcessedStatus.Error;
                        OnNotification(result.Value, Colors.Red);
                        return;
                    }

                    // On success, processing continues in ProcessingElementsGenerator. Any
                    // exception from either step is swallowed, and Status then stays None.
                    ProcessingElementsGenerator(enableOcrTables);
                }
                catch
                { }
            }
        }
        /// <summary>
        /// Runs RP.ProcessingElements on the current OCR results, shows its message in red if it
        /// failed and in black otherwise, then reports at most one failing anchor and marks Status
        /// as Success.
        /// </summary>
        internal void ProcessingElementsGenerator(bool enableOcrTables)
        {
            try
            {
                if (!IsDataWithOCRExists)
                {
                    return;
                }

                OnNotification(Properties.Resources.ProcessingElements);
                OCRModules.Error err = RP.ProcessingElements(enableOcrTables);
                if (err.YesError)
                {
                    OnNotification(err.Value, Colors.Red);
                }
                else
                {
                    OnNotification(err.Value);
                }

                // Only the first anchor that did not succeed is reported, because of the break.
                // Anchors in last_page mode are ignored. The message includes the parent's ID when
                // the anchor has a parent.
                foreach (Anchor anchor in RP.Pattern.Anchors)
                {
                    if (anchor._Mode != AnchorModeEnum.last_page && !anchor._Success)
                    {
                        string textErr = (anchor._ParentAnchor == null) ? $"Error anchor ID {anchor.ID}" : $"Error anchor ID {anchor.ID} parent anchor ID {anchor.GetMainID()}";
                        OnNotification(textErr, Colors.Red);
                        break;
                    }
                }
                // Status is already Success after an earlier run, so the assignment below would
                // raise nothing. The event is raised here so listeners still refresh.
                if (Status == ProcessedStatus.Success)
                {
                    StatusChanged?.Invoke(this, EventArgs.Empty);
                }
                Status = ProcessedStatus.Success;
            }
            catch
            { }
        }
        /// <summary>
        /// Maps a pattern object to its work wrapper by reference comparison with _Main. Only
        /// caches that are already built are searched, so an unbuilt cache gives null. A place is
        /// looked up in anchors, then attributes, then drawing tables, then tables, and the first
        /// match is returned.
        /// </summary>
        internal object? GetInstance(object? native)
        {
            try
            {
                if (native is Anchor anchor)
                {
                    return GetInstanceAnchors(Anchors, anchor);
                }
                else if (native is Attribute attribute)
                {
                    return GetInstanceAttributes(Attributes, attribute);
                }
                else if (native is AnchorPlace anchorplace)
                {
                    {
                        AnchorPlaceWork? native2 = GetInstancePlaces(Anchors, anchorplace);
                        if (native2 is not null)
                        { return native2; }

                        native2 = GetInstancePlaces(Attributes, anchorplace);
                        if (native2 is not null)
                        { return native2; }

                        native2 = GetInstancePlaces(DrawingTables, anchorplace);
                        if (native2 is not null)
                        { return native2; }

                        native2 = GetInstancePlaces(Tables, anchorplace);
                        if (native2 is not null)
                        { return native2; }

                        return null;
                    }
                }
            }
            catch
            {
            }

            return null;
        }
        /// <summary>
        /// Checks the four named anchor slots of each table, in a fixed order, and returns the
        /// first wrapper whose _Main is the given place.
        /// </summary>
        private AnchorPlaceWork? GetInstancePlaces(TableWorkCollection? tables, AnchorPlace anchorplace)
        {
            if (tables is null) { return null; }
            {
                foreach (TableWork table in tables)
                {
                    if (table.ParentAnchor != null && table.ParentAnchor._Main == anchorplace)
                    {
                        return table.ParentAnchor;
                    }
                    if (table.LimitingAnchor != null && table.LimitingAnchor._Main == anchorplace)
                    {
                        return table.LimitingAnchor;
                    }
                    if (table.UpperBoundingAnchor != null && table.UpperBoundingAnchor._Main == anchorplace)
                    {
                        return table.UpperBoundingAnchor;
                    }
                    if (table.LowerBoundingAnchor != null && table.LowerBoundingAnchor._Main == anchorplace)
                    {
                        return table.LowerBoundingAnchor;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Searches each drawing table's column wrappers, skipping tables whose Columns is null.
        /// </summary>
        private AnchorPlaceWork? GetInstancePlaces(DrawingTableWorkCollection? drawingTables, AnchorPlace anchorplace)
        {
            if (drawingTables is null) { return null; }
            {
                foreach (DrawingTableWork drawingTable in drawingTables)
                {
                    if (drawingTable.Columns != null)
                    {
                        foreach (AnchorPlaceWork column in drawingTable.Columns)
                        {
                            if (column._Main == anchorplace)
                            {
                                return column;
                            }
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Searches each anchor's place wrappers, skipping anchors whose Places is null.
        /// </summary>
        private AnchorPlaceWork? GetInstancePlaces(AnchorWorkCollection? anchors, AnchorPlace anchorplace)
        {
            if (anchors is null) { return null; }
            {
                foreach (AnchorWork anchor in anchors!)
                {
                    if (anchor.Places != null)
                    {
                        foreach (AnchorPlaceWork place in anchor.Places)
                        {
                            if (place._Main == anchorplace)
                            {
                                return place;
                            }
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Checks each attribute's Places list first, then its AreaAnchorPlace, and returns the
        /// first wrapper whose _Main matches.
        /// </summary>
        private AnchorPlaceWork? GetInstancePlaces(AttributeWorkCollection? attributes, AnchorPlace anchorplace)
        {
            if (attributes is null) { return null; }
            {
                foreach (AttributeWork attribute in attributes!)
                {
                    if (attribute.Places != null)
                    {
                        foreach (AnchorPlaceWork place in attribute.Places)
                        {
                            if (place._Main == anchorplace)
                            {
                                return place;
                            }
                        }
                    }

                    if (attribute.AreaAnchorPlace is not null && attribute.AreaAnchorPlace._Main == anchorplace)
                    {
                        return attribute.AreaAnchorPlace;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Linear search with reference equality. Returns null when the cache is unbuilt or has no
        /// wrapper for the anchor.
        /// </summary>
        private AnchorWork? GetInstanceAnchors(AnchorWorkCollection? anchors, Anchor anchor)
        {
            if (anchors is null) { return null; }
            {
                foreach (AnchorWork work in anchors!)
                {
                    if (work._Main == anchor)
                    {
                        return work;
                    };
                }
            }
            return null;
        }
        private AttributeWork? GetInstanceAttributes(AttributeWorkCollection? attributes, Attribute attribute)
        {
            if (attributes is null) { return null; }
            {
                foreach (AttributeWork wrk in attributes!)
                {
                    if (wrk._Main == attribute)
                    {
                        return wrk;
                    }
                    ;
                }
            }
            return null;
        }
        /// <summary>
        /// Returns a snapshot array of the Anchors cache, which must have been built first. With a
        /// null cache, the foreach in AddToListAnchors throws.
        /// </summary>
        internal AnchorWork[] GetAllAnchors()
        {
            List<AnchorWork> list = new List<AnchorWork>();
            AddToListAnchors(ref list, Anchors);
            return list.ToArray();
        }
        private void AddToListAnchors(ref List<AnchorWork> list, AnchorWorkCollection? anchors)
        {
            foreach (AnchorWork anchor in anchors!)
            {
                list.Add(anchor);
            }
        }
        /// <summary>
        /// Removes the place from the anchor model and resets the wrapper so its place list matches
        /// again.
        /// </summary>
        internal void DeleteAnchorPlace(AnchorWork anchor, AnchorPlaceWork item)
        {
            anchor.Main.Places!.Remove(item.Main);

            anchor.Reset();
            IsChanged = true;
            StatusChanged?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// "AreaAnchorPlace" clears the single area slot. Any other propName removes item from the
        /// Places list.
        /// </summary>
        internal void DeleteAnchorPlace(AttributeWork attribute, AnchorPlaceWork item, string propName)
        {
            if (propName == "AreaAnchorPlace")
            {
                attribute.Main.AreaAnchorPlace = null;
            }
            else
            {
                attribute.Main.Places!.Remove(item.Main);
            }

            attribute.Reset();
            IsChanged = true;
            StatusChanged?.Invoke(this, EventArgs.Empty);
        }
        internal void DeleteAnchorPlace(DrawingTableWork drawtab, AnchorPlaceWork item)
        {
            drawtab.Main.Columns!.Remove(item.Main);

            drawtab.Reset();
            IsChanged = true;
            StatusChanged?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// Clears the slot named by propName, not by matching item. An unknown name clears nothing,
        /// but the table is still reset and marked changed.
        /// </summary>
        internal void DeleteAnchorPlace(TableWork table, AnchorPlaceWork item, string propName)
        {
            if (propName == "ParentAnchor")
            {
                table.Main.ParentAnchor = null;
            }
            else if (propName == "LimitingAnchor")
            {
                table.Main.LimitingAnchor = null;
            }
            else if (propName == "UpperBoundingAnchor")
            {
                table.Main.UpperBoundingAnchor = null;
            }
            else if (propName == "LowerBoundingAnchor")
            {
                table.Main.LowerBoundingAnchor = null;
            }

            table.Reset();
            IsChanged = true;
            StatusChanged?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// Reverse(index - 1, 2) swaps the item with its predecessor, so [A,B,C] with B becomes
        /// [B,A,C]. An index of 0, or -1 when the item is absent, returns false.
        /// </summary>
        internal bool MoveUpAnchorPlace(AttributeWork attribute, AnchorPlaceWork item)
        {
            try
            {
                var index = attribute.Main.Places!.IndexOf(item.Main);
                if (index <= 0) { return false; }

                attribute.Main.Places!.Reverse(index - 1, 2);

                attribute.Reset();
                IsChanged = true;
                StatusChanged?.Invoke(this, EventArgs.Empty);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Same swap-with-predecessor step, applied to drawing-table columns.
        /// </summary>
        internal bool MoveUpAnchorPlace(DrawingTableWork table, AnchorPlaceWork item)
        {
            try
            {
                var index = table.Main!.Columns!.IndexOf(item.Main);
                if (index <= 0) { return false; }

                table.Main!.Columns!.Reverse(index - 1, 2);

                table.Reset();
                IsChanged = true;
                StatusChanged?.Invoke(this, EventArgs.Empty);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Reverse(index, 2) swaps the item with its successor. For the last item, or a missing one
        /// (index -1), Reverse throws, and the catch returns false with the list unchanged.
        /// </summary>
        internal bool MoveDownAnchorPlace(AttributeWork attribute, AnchorPlaceWork item)
        {
            try
            {
                var index = attribute.Main.Places!.IndexOf(item.Main);
                if (index >= attribute.Main.Places!.Count) { return false; }

                attribute.Main.Places!.Reverse(index, 2);

                attribute.Reset();
                IsChanged = true;
                StatusChanged?.Invoke(this, EventArgs.Empty);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Same swap-with-successor step for drawing-table columns. The ends are handled by the
        /// exception path, as in the attribute overload.
        /// </summary>
        internal bool MoveDownAnchorPlace(DrawingTableWork table, AnchorPlaceWork item)
        {
            try
            {
                var index = table.Main.Columns!.IndexOf(item.Main);
                if (index >= table.Main.Columns!.Count) { return false; }

                table.Main.Columns!.Reverse(index, 2);

                table.Reset();
                IsChanged = true;
                StatusChanged?.Invoke(this, EventArgs.Empty);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Swaps the place with its predecessor in the anchor's Places list, then resets the anchor
        /// wrapper.
        /// </summary>
        internal bool MoveUpAnchorPlace(AnchorWork anchor, AnchorPlaceWork item)
        {
            try
            {
                var index = anchor.Main.Places!.IndexOf(item.Main);
                if (index <= 0) { return false; }

                anchor.Main.Places!.Reverse(index - 1, 2);

                anchor.Reset();
                IsChanged = true;
                StatusChanged?.Invoke(this, EventArgs.Empty);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Swaps the place with its successor. A last or missing item makes Reverse throw, and the
        /// method returns false.
        /// </summary>
        internal bool MoveDownAnchorPlace(AnchorWork anchor, AnchorPlaceWork item)
        {
            try
            {
                var index = anchor.Main.Places!.IndexOf(item.Main);
                if (index >= anchor.Main.Places!.Count) { return false; }

                anchor.Main.Places!.Reverse(index, 2);

                anchor.Reset();
                IsChanged = true;
                StatusChanged?.Invoke(this, EventArgs.Empty);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// The pattern's anchor order changes, so the whole Anchors cache is dropped, not reset.
        /// </summary>
        internal bool MoveUpAnchor(AnchorWork anchor)
        {
            try
            {
                var index = RP.Pattern.Anchors!.IndexOf(anchor.Main);
                if (index <= 0) { return false; }

                RP.Pattern.Anchors!.Reverse(index - 1, 2);

                Anchors = null;
                IsChanged = true;
                StatusChanged?.Invoke(this, EventArgs.Empty);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// For the last anchor, Reverse(index, 2) runs past the end and throws, so the catch
        /// returns false.
        /// </summary>
        internal bool MoveDownAnchor(AnchorWork anchor)
        {
            try
            {
                var index = RP.Pattern.Anchors!.IndexOf(anchor.Main);
                if (index >= RP.Pattern.Anchors!.Count) { return false; }

                RP.Pattern.Anchors!.Reverse(index, 2);

                Anchors = null;
                IsChanged = true;
                StatusChanged?.Invoke(this, EventArgs.Empty);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Swaps the attribute with its predecessor in RP.Pattern.Attributes and drops the cache so
        /// the next GetAttributes rebuilds it in the new order.
        /// </summary>
        internal bool MoveUpAttribute(AttributeWork attribute)
        {
            try
            {
                var index = RP.Pattern.Attributes!.IndexOf(attribute.Main);
                if (index <= 0) { return false; }

                RP.Pattern.Attributes!.Reverse(index - 1, 2);

                Attributes = null;
                IsChanged = true;
                StatusChanged?.Invoke(this, EventArgs.Empty);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Swaps the attribute with its successor. A last or missing attribute makes Reverse throw,
        /// and the method returns false.
        /// </summary>
        internal bool MoveDownAttribute(AttributeWork attribute)
        {
            try
            {
                var index = RP.Pattern.Attributes!.IndexOf(attribute.Main);
                if (index >= RP.Pattern.Attributes!.Count) { return false; }

                RP.Pattern.Attributes!.Reverse(index, 2);

                Attributes = null;
                IsChanged = true;
                StatusChanged?.Invoke(this, EventArgs.Empty);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Runs the import on the thread pool, then drops the Attributes cache so the next
        /// GetAttributes rebuilds it from the pattern list.
        /// </summary>
        internal async Task ImportFormFields()
        {
            await Task.Run(() =>
            {
                RP.ImportFormFields();
                Attributes = null;
            });
        }
    }
}
