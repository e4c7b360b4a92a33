/*
 * Extension helpers and one small transform type for the diagram designer cover string and XML
 * reads, visual-tree searches, canvas positioning with optional grid snapping, point comparisons
 * with a 5-unit tolerance, DataGrid and collection helpers, and conversions between block
 * selectors, tables and XML. The methods keep no state of their own. Grid snapping reads
 * Settings.Instance, and Variables.IsCurrentModeInRunningModes decides whether a DiagramProperty
 * yields its Value or its DefaultValue. The positioning helpers build on each other: AddToLeft and
 * AddToTop read through GetLeft and GetTop, which turn an unset NaN into 0, then write through
 * SetLeft and SetTop, which round, snap and clamp.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using Avalonia.Input;
using Avalonia.Media;
using Avalonia.Platform.Storage;
using Avalonia.PropertyGrid.Services;
using Avalonia.VisualTree;
using DiagramDesigner.Functionality;
using DiagramDesigner.Infrastructure;
using DiagramDesigner.Models;
using static DiagramDesigner.Models.Globals;
using DiagramDesigner.ViewModels;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Path = System.IO.Path;
using Point = Avalonia.Point;

namespace DiagramDesigner {
    public static partial class Extensions {
        /// <summary>
        /// Treats null, "" and whitespace-only strings alike as empty, because the value is trimmed
        /// before the check.
        /// </summary>
        public static bool IsEmpty(this string str) {
            if (str == null)
                return true;
            return string.IsNullOrEmpty(str.Trim());
        }

        /// <summary>
        /// The exact negation of IsEmpty: whitespace-only text counts as not filled.
        /// </summary>
        public static bool IsNotEmpty(this string str) {
            if (str == null)
                return false;
            return !string.IsNullOrEmpty(str.Trim());
        }

        /// <summary>
        /// Joins each column's GridLength text with single spaces, and the final Trim removes the
        /// trailing separator. An empty collection gives "".
        /// </summary>
        public static string toString(this ColumnDefinitions coldef) {
            string res = "";
            foreach (var col in coldef) {
                res += col.Width.ToString() + " ";
            }

            return res.Trim();
        }

        /// <summary>
        /// Returns defValue only when the attribute is absent. A present but empty attribute
        /// returns "", not defValue.
        /// </summary>
        public static string AttributeValue(this XElement element, string name,
            string defValue = null) {
            XAttribute a = element.Attribute(name);
            if (a == null)
                return defValue;
            return a.Value;
        }

        public static string AttributeValue(this XElement element, XName name, string defValue = null) {
            XAttribute a = element.Attribute(name);
            if (a == null)
                return defValue;
            return a.Value;
        }

        /// <summary>
        /// Looks only at direct child elements with that name and returns the first one's full text
        /// value, or defValue when there is none.
        /// </summary>
        public static string ElementValue(this XElement element, string name, string defValue = null) {
            XElement a = element.Element(name);
            if (a == null)
                return defValue;
            return a.Value;
        }

        public static string ElementValue(this XElement element, XName name, string defValue = null) {
            XElement a = element.Element(name);
            if (a == null)
                return defValue;
            return a.Value;
        }

        /// <summary>
        /// Recursively unions the painted bounds of this visual and all its descendants, each
        /// mapped into this visual's coordinates. A visual that is not effectively visible
        /// contributes an empty rect, and so does its whole subtree.
        /// </summary>
        public static Rect GetDescendantBounds(this Visual visual) {
            if (!visual.IsEffectivelyVisible)
                return RectEmpty();

            Rect bounds = RectEmpty();
            foreach (var child in visual.GetVisualChildren()) {
                Rect descendantBounds = GetDescendantBounds(child);
                // The child's result is in the child's own space, so it must be translated into
                // this visual's space before the union.
                bounds = bounds.Union(TransformToAncestor(descendantBounds, child, visual));
            }

            bounds = bounds.Union(GetVisibleBounds(visual));

            return bounds;
        }

        /// <summary>
        /// Counts a visual as drawn only when it paints something: text, a border or panel with a
        /// background or border brush, a templated control with a background, or a shape with a
        /// stroke or fill. Anything else adds an empty rect, so pure layout containers do not
        /// enlarge the result.
        /// </summary>
        private static Rect GetVisibleBounds(Visual visual) {
            if (visual is TextBlock)
                return visual.Bounds;

            if (visual is Border border && ( border.Background != null || border.BorderBrush != null ))
                return visual.Bounds;

            if (visual is Panel panel && panel.Background != null)
                return visual.Bounds;


            if (visual is Avalonia.Controls.Primitives.TemplatedControl templatedControl &&
                templatedControl.Background != null)
                return visual.Bounds;

            if (visual is Shape shape && ( shape.Stroke != null || shape.Fill != null ))
                return visual.Bounds;

            return RectEmpty();
        }

        /// <summary>
        /// Maps only the two corners through TranslatePoint. When a corner cannot be translated,
        /// because no common ancestor exists, it falls back to default, which is (0,0).
        /// </summary>
        private static Rect TransformToAncestor(Rect bounds, Visual from, Visual to) {
            var topLeft = from.TranslatePoint(bounds.TopLeft, to) ?? default;
            var bottomRight = from.TranslatePoint(bounds.BottomRight, to) ?? default;
            return new Rect(topLeft, bottomRight);
        }

        public static Rect RectEmpty() {
            return new Rect(0, 0, 0, 0);
        }

        public static Size SizeEmpty() {
            return new Size(0, 0);
        }


        /// <summary>
        /// Wraps TransformToVisual, which can give no matrix. GeneralTransform then leaves points
        /// unchanged.
        /// </summary>
        public static GeneralTransform TransformToAncestor(this Visual from, Visual to) {
            return new GeneralTransform(from.TransformToVisual(to));
        }

        public static double ActualWidth(this Visual v) {
            return v.Bounds.Width;
        }

        public static double ActualHeight(this Visual v) {
            return v.Bounds.Height;
        }

        public static StyledElement? GetParent(this StyledElement v) {
            return v.Parent;
        }

        public static Avalonia.Media.Brush ToBrush(this Avalonia.Media.IImmutableSolidColorBrush b) {
            return new Avalonia.Media.SolidColorBrush(b.Color, b.Opacity);
        }

        /// <summary>
        /// Takes the largest X and the largest Y separately, so the result need not be one of the
        /// list's points. The maxima start from MyPoint.Empty rather than from the first element.
        /// </summary>
        public static Avalonia.Point GetBottomRight(this List<Avalonia.Point> list) {
            MyPoint maxpoint = MyPoint.Empty;
            foreach (Avalonia.Point point in list) {
                if (point.X > maxpoint.X)
                    maxpoint.X = point.X;
                if (point.Y > maxpoint.Y)
                    maxpoint.Y = point.Y;
            }

            return (Avalonia.Point)maxpoint;
        }

        /// <summary>
        /// Removes case-insensitive duplicates in place and keeps the first occurrence. For
        /// ["A","b","a","B"] the result is ["A","b"].
        /// </summary>
        public static void DistinctLow(this List<string> list) {
            for (int i = 0; i < list.Count; i++) {
                var current = list[i];
                for (int j = i + 1; j < list.Count; j++) {
                    var next = list[j];
                    if (current.ToLower() == next.ToLower()) {
                        list.RemoveAt(j);
                        // Stepping j back after RemoveAt makes the element that shifted into slot
                        // j be compared too.
                        j--;
                        continue;
                    }
                }
            }
        }

        /// <summary>
        /// Searches the visual children depth-first and checks each Control before its descendants.
        /// The recursion happens only for Controls, so the subtree under a non-Control visual is
        /// never searched. Returns null when nothing matches.
        /// </summary>
        public static Control FindName(this Control templatedParent, string name) {
            foreach (Visual v in templatedParent.GetVisualChildren()) {
                if (v is Control c) {
                    if (c.Name == name)
                        return c;
                    var child = FindName(c, name);
                    if (child != null)
                        return child;
                }
            }

            return null;
        }

        public static int GetChildrenCount(this Visual reference) {
            return reference.GetVisualChildren().Count();
        }

        /// <summary>
        /// ElementAt re-enumerates the visual children on each call. An index out of range throws.
        /// </summary>
        public static Visual GetChild(this Visual reference, int childIndex) {
            return ( reference.GetVisualChildren() ).ElementAt(childIndex);
        }

        /// <summary>
        /// Depth-first search for the first descendant of type T. Children that are not T are
        /// searched recursively. A T child whose name does not match is neither returned nor
        /// searched into.
        /// </summary>
        public static T FindChild<T>(this Visual parent, string childName = null)
            where T : Visual {
            if (parent == null)
                return null;

            T foundChild = null;

            int childrenCount = parent.GetChildrenCount();
            for (int i = 0; i < childrenCount; i++) {
                var child = parent.GetChild(i);

                if (( child as T ) == null) {
                    foundChild = FindChild<T>(child, childName);

                    if (foundChild != null)
                        break;
                } else if (!string.IsNullOrEmpty(childName)) {
                    var frameworkElement = child as Visual;

                    if (frameworkElement != null && ( (Visual)frameworkElement ).Name == childName) {
                        foundChild = (T)(object)child;
                        break;
                    }
                } else {
                    foundChild = (T)(object)child;
                    break;
                }
            }

            return foundChild;
        }

        /// <summary>
        /// Walks up the Parent chain, not the visual-tree parent, and returns the nearest ancestor
        /// of type T. The start element is never returned itself, and the result is null when the
        /// chain ends.
        /// </summary>
        public static T FindParent<T>(this Visual child) where T : Visual {
            if (child == null)
                return null;

            Visual parentObject = ( (Visual)child ).Parent as Visual;

            T parent = parentObject as T;
            if (parent != null) {
                return parent;
            }

            return FindParent<T>(parentObject);
        }

        public static MyPoint Center(this MyRect rect) {
            return new MyPoint(rect.X + ( rect.Width / 2 ), rect.Y + ( rect.Height / 2 ));
        }

        public static DesignerItem FindDesignerItem(this Visual child) {
            return FindParent<DesignerItem>(child);
        }

        /// <summary>
        /// Rounds to a whole number first, then snaps to the grid when grid snapping is on. Values
        /// of zero or below are stored as 0, so items never go to negative coordinates. With grid
        /// 10, 37.4 rounds to 37, then 3.7 rounds to 4, giving 40.
        /// </summary>
        public static Visual SetLeft(this Visual item, double val) {
            val = Math.Round(val);
            if (val > 0) {
                if (Settings.Instance.SettingEnableGrid)
                    val = val.RoundTo(Settings.Instance.SettingGridValue);
                Canvas.SetLeft(item, val);
            } else {
                Canvas.SetLeft(item, 0);
            }

            return item;
        }

        /// <summary>
        /// Same rules as SetLeft on the vertical axis: round, snap when the grid is enabled, and
        /// clamp non-positive values to 0.
        /// </summary>
        public static Visual SetTop(this Visual item, double val) {
            val = Math.Round(val);
            if (val > 0) {
                if (Settings.Instance.SettingEnableGrid)
                    val = val.RoundTo(Settings.Instance.SettingGridValue);
                Canvas.SetTop(item, val);
            } else {
                Canvas.SetTop(item, 0);
            }

            return item;
        }

        /// <summary>
        /// Snaps to the nearest multiple of numround and uses 5 when numround is zero or negative.
        /// Math.Round rounds halves to even by default, so 12.5 with step 5 gives 2.5, then 2, then
        /// 10, while 17.5 gives 3.5, then 4, then 20.
        /// </summary>
        public static double RoundTo(this double num, int numround) {
            if (numround <= 0)
                numround = 5;
            return Math.Round(num / numround) * numround;
        }


        public static int GetZIndex(this Visual item) {
            return item.ZIndex;
        }

        /// <summary>
        /// Uses the raw Canvas coordinates, so an item with no Left or Top set gives NaN here,
        /// unlike GetLeft and GetTop.
        /// </summary>
        public static Point GetCenter(this Visual item) {
            return new Point(( Canvas.GetLeft(item) + ( item.ActualWidth() / 2 ) ),
                ( Canvas.GetTop(item) + ( item.ActualHeight() / 2 ) ));
        }

        public static double GetTopCenter(this Visual item) {
            return Canvas.GetTop(item) + ( item.ActualHeight() / 2 );
        }

        public static double GetLeftCenter(this Visual item) {
            return Canvas.GetLeft(item) + ( item.ActualWidth() / 2 );
        }

        /// <summary>
        /// Difference of the vertical centres. It is positive when item's centre lies below
        /// item2's.
        /// </summary>
        public static double GetTopDelta(this Visual item, Visual item2) {
            return item.GetTopCenter() - item2.GetTopCenter();
        }

        public static double GetLeftDelta(this Visual item, Visual item2) {
            return item.GetLeftCenter() - item2.GetLeftCenter();
        }

        /// <summary>
        /// Grows the canvas rect by extension on every side. Left 10, top 20, size 50x30 with
        /// extension 5 gives (5,15,60,40).
        /// </summary>
        public static Rect GetRect(this Visual item, int extension = 0) {
            return new Rect(
                Canvas.GetLeft(item) - extension,
                Canvas.GetTop(item) - extension,
                item.ActualWidth() + ( extension * 2 ),
                item.ActualHeight() + ( extension * 2 ));
        }

        /// <summary>
        /// An unset Canvas.Top reads as NaN, and it is reported as 0 so callers can do arithmetic
        /// with it.
        /// </summary>
        public static double GetTop(this Visual item) {
            var top = Canvas.GetTop(item);
            if (double.IsNaN(top))
                top = 0;
            return top;
        }

        public static double GetLeft(this Visual item) {
            var left = Canvas.GetLeft(item);
            if (double.IsNaN(left))
                left = 0;
            return left;
        }

        /// <summary>
        /// Moves by delta through SetLeft, so the result is also rounded, grid-snapped and clamped
        /// at 0. A small delta may be absorbed by the snapping.
        /// </summary>
        public static Visual AddToLeft(this Visual item, double delta) {
            var oldl = item.GetLeft();
            return item.SetLeft(oldl + delta);
        }

        public static Visual AddToTop(this Visual item, double delta) {
            var oldt = item.GetTop();
            return item.SetTop(oldt + delta);
        }


        public static void SetZIndex(this Visual item, int value) {
            item.ZIndex = value;
        }

        public static Avalonia.Point Center(this Rect rect) {
            return new Avalonia.Point(rect.X + ( rect.Width / 2 ), rect.Y + ( rect.Height / 2 ));
        }

        /// <summary>
        /// Coordinates within 5 units of each other count as equal. The same tolerance is used by
        /// every EqualsX, EqualsY and EqualsXY overload here.
        /// </summary>
        public static bool EqualsX(this Point p1, Point p2) {
            return Math.Abs(p1.X - p2.X) <= 5;
        }

        public static bool EqualsY(this Point p1, Point p2) {
            return Math.Abs(p1.Y - p2.Y) <= 5;
        }

        public static bool EqualsXY(this Point p1, Point p2) {
            return Math.Abs(p1.X - p2.X) <= 5 && Math.Abs(p1.Y - p2.Y) <= 5;
        }

        /// <summary>
        /// An empty list gives false. Otherwise the result is true only when every point's X is
        /// within 5 of p2.X.
        /// </summary>
        public static bool EqualsX(this List<Point> list, Point p2) {
            if (list.Count == 0)
                return false;
            foreach (Point p in list) {
                if (Math.Abs(p.X - p2.X) > 5)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Compares only the dictionary keys' X values; the int values are ignored. An empty
        /// dictionary gives false.
        /// </summary>
        public static bool EqualsX(this Dictionary<Point, int> list, Point p2) {
            if (list.Count == 0)
                return false;
            foreach (KeyValuePair<Point, int> item in list) {
                if (Math.Abs(item.Key.X - p2.X) > 5)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Uses the current culture's number text but swaps any comma for a dot, so the comma
        /// between X and Y stays unambiguous. In a comma-decimal culture (1.5, 2) becomes "1.5,2".
        /// </summary>
        public static string toString(this Point p) {
            try {
                return p.X.ToString().Replace(",", ".") + "," + p.Y.ToString().Replace(",", ".");
            }
            catch {
                return "";
            }
        }

        /// <summary>
        /// Keeps only Unicode letters and digits, so "A-1 b" becomes "A1b".
        /// </summary>
        public static string ToLetterOrDigit(this string value) {
            var sb = new System.Text.StringBuilder();

            foreach (char item in value) {
                if (char.IsLetterOrDigit(item))
                    sb.Append(item);
            }

            return sb.ToString();
        }


        /// <summary>
        /// Reads the button state from the pointer point taken relative to v.
        /// </summary>
        public static bool IsLeftButtonPressed(this PointerEventArgs e, Visual v) {
            return e.GetCurrentPoint(v).Properties.IsLeftButtonPressed;
        }

        public static bool IsRightButtonPressed(this PointerEventArgs e, Visual v) {
            return e.GetCurrentPoint(v).Properties.IsRightButtonPressed;
        }

        public static bool IsMiddleButtonPressed(this PointerEventArgs e, Visual v) {
            return e.GetCurrentPoint(v).Properties.IsMiddleButtonPressed;
        }

        /// <summary>
        /// Reports a capture by any element, not only by the element that handles the event.
        /// </summary>
        public static bool IsMouseCaptured(this PointerEventArgs e) {
            return e.Pointer?.Captured != null;
        }

        public static void CaptureMouse(this PointerEventArgs e, Control v) {
            e.Pointer?.Capture(v);
        }

        public static void ReleaseMouseCapture(this PointerEventArgs e) {
            e.Pointer?.Capture(null);
        }


        /// <summary>
        /// The coordinates pass through float, so precision drops to single.
        /// </summary>
        public static Point ToPoint(this Vector p) {
            return new Point((float)p.X, (float)p.Y);
        }

        /// <summary>
        /// Only the exact origin counts as empty, so a real point at (0,0) is reported as empty
        /// too.
        /// </summary>
        public static bool IsEmpty(this Point p) {
            return p.X == 0 && p.Y == 0;
        }

        public static bool IsEmpty(this Size s) {
            return s.Width == 0 && s.Height == 0;
        }

        /// <summary>
        /// Only the width is checked: a zero-width rect of any height is empty, while a zero-height
        /// rect with positive width is not.
        /// </summary>
        public static bool IsEmpty(this Avalonia.Rect r) {
            return r.Width <= 0;
        }

        /// <summary>
        /// Appends every Connector in the visual subtree to connectors. The search does not go
        /// inside a Connector, so nested connectors are not collected.
        /// </summary>
        public static void GetConnectors(this Visual parent, List<Connector> connectors) {
            int childrenCount = parent.GetChildrenCount();
            for (int i = 0; i < childrenCount; i++) {
                var child = parent.GetChild(i);

                if (child is Connector)
                    connectors.Add(child as Connector);
                else
                    GetConnectors(child, connectors);
            }
        }

        public static bool IntersectsWithRects(this Rect rect, IEnumerable<Rect> rects) {
            foreach (var rectbounds in rects) {
                if (rect.Intersects(rectbounds))
                    return true;
            }

            return false;
        }


        /// <summary>
        /// In a running mode the stored Value is deserialized, otherwise the DefaultValue. Any
        /// failure, including a wrong cast, yields default(T).
        /// </summary>
        public static T DeserializeTo<T>(this DiagramProperty property) {
            try {
                T data;
                if (Variables.IsCurrentModeInRunningModes)
                    data = (T)Serializer.Binary.Deserialize(property.Value);
                else
                    data = (T)Serializer.Binary.Deserialize(property.DefaultValue);
                return data;
            } catch {
                return default(T);
            }
        }

        /// <summary>
        /// Returns the value of the first parameter whose local name is ThumbImage. When there is
        /// none, or the read throws, the result is "".
        /// </summary>
        public static string GetThumbImageID(this Block block) {
            try {
                foreach (var param in block.Parameters) {
                    if (param.Name.LocalName == "ThumbImage") {
                        return param.Value;
                    }
                }
            } catch {
            }
            return "";
        }

        /// <summary>
        /// Text that is not a valid GUID maps to Guid.Empty instead of throwing.
        /// </summary>
        public static Guid ToGuid(this string value) {
            if (!Guid.TryParse(value, out var guid))
                return Guid.Empty;
            return guid;
        }

        /// <summary>
        /// Clears Additional on the caller's selector itself before serializing, so that data is
        /// gone from the passed object afterwards. The XML is written unformatted.
        /// </summary>
        public static ToolboxDesigner.Core.Selector ToSelector(this BlockSelector blocksel) {
            blocksel.Additional = null;

            return new ToolboxDesigner.Core.Selector(blocksel.ToXElement().ToString(SaveOptions.DisableFormatting));
        }

        /// <summary>
        /// Returns null when the selector text is not valid XML or cannot be converted.
        /// </summary>
        public static BlockSelector ToBlockSelector(
            this ToolboxDesigner.Core.Selector sel) {
            try {
                return XElement.Parse(sel.ToString()).FromXElement<BlockSelector>();
            } catch {
                return null;
            }
        }

        public static int ToInt(this CurrentRunMode value) {
            return (int)value;
        }

        /// <summary>
        /// Keeps a most-recent-first list of at most 20 paths. A path already present is moved to
        /// the front. With 20 entries and a new path, the last entry is dropped and the new one
        /// goes to index 0, leaving 20.
        /// </summary>
        public static void AddRemove(this System.Collections.ObjectModel.ObservableCollection<string> lastFiles,
            string path) {
            if (lastFiles.Contains(path))
                lastFiles.Remove(path);
            if (lastFiles.Count >= 20)
                lastFiles.RemoveAt(lastFiles.Count - 1);
            lastFiles.Insert(0, path);
        }

        /// <summary>
        /// int.Parse throws on non-numeric text. The number is cast with no check that it names a
        /// defined CurrentRunMode.
        /// </summary>
        public static CurrentRunMode ToCurrentRunMode(this string value) {
            return (CurrentRunMode)int.Parse(value);
        }

        /// <summary>
        /// Writes UTF-8 XML without a declaration. The writer is disposed before the optional "###"
        /// marker is written, so its buffered output is already in the stream and the marker always
        /// comes after the XML.
        /// </summary>
        public static byte[] ToByteArray(this XElement xml, bool writepostfix = true) {
            using (var stream = new MemoryStream()) {
                var settings = new XmlWriterSettings();
                settings.Encoding = Encoding.UTF8;
                settings.OmitXmlDeclaration = true;
                using (var writer = XmlWriter.Create(stream, settings)){
                        xml.Save(writer);
                }
                if (writepostfix) {
                    stream.WriteByte((byte)'#');
                    stream.WriteByte((byte)'#');
                    stream.WriteByte((byte)'#');
                }

                return stream.ToArray();
            }
        }

        public static IStorageFolder ToStorage(this string path) {
            try {
                return null;
            } catch {
                return null;
            }
        }


        /// <summary>
        /// Gets the element's screen position. Unless relativeToScreen is set, the main window's
        /// screen origin is subtracted: an element at screen (300,200) in a window at (100,50)
        /// gives (200,150). The size comes from Bounds.
        /// </summary>
        public static Rect GetAbsolutePlacement(this Control element, bool relativeToScreen = false) {
            var ab = element.PointToScreen(new Point(0, 0));
            if (relativeToScreen)
                return new Rect(ab.X, ab.Y, element.ActualWidth(), element.ActualHeight());
            var topLevel = App.ThisMainWindow;
            Visual tl = (Visual)topLevel;
            var screensPos = tl.PointToScreen(new Point(0, 0));
            var pos = new Point(ab.X - screensPos.X, ab.Y - screensPos.Y);
            return new Rect(pos.X, pos.Y, element.ActualWidth(), element.ActualHeight());
        }

        public static bool EqualsX(this MyPoint p1, MyPoint p2) {
            return Math.Abs(p1.X - p2.X) <= 5;
        }

        public static bool EqualsY(this MyPoint p1, MyPoint p2) {
            return Math.Abs(p1.Y - p2.Y) <= 5;
        }

        public static bool EqualsXY(this MyPoint p1, MyPoint p2) {
            return Math.Abs(p1.X - p2.X) <= 5 && Math.Abs(p1.Y - p2.Y) <= 5;
        }

        /// <summary>
        /// Same rule as the Point list overload: false on empty, and true only when every X is
        /// within 5 of p2.X.
        /// </summary>
        public static bool EqualsX(this List<MyPoint> list, MyPoint p2) {
            if (list.Count == 0)
                return false;
            foreach (var p in list) {
                if (Math.Abs(p.X - p2.X) > 5)
                    return false;
            }

            return true;
        }

        public static bool EqualsX(this Dictionary<MyPoint, int> list, MyPoint p2) {
            if (list.Count == 0)
                return false;
            foreach (var p in list) {
                if (Math.Abs(p.Key.X - p2.X) > 5)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Turns table rows into XML elements. The first column is the master: rows with an empty
        /// master are skipped. The master value, without spaces, becomes the element name, and the
        /// other non-empty cells become attributes.
        /// </summary>
        public static ToolboxDesigner.Core.Selector ToSelector(this DataTable table) {
            var selector = new ToolboxDesigner.Core.Selector();
            try {
                var cols = from c in table.Columns.Cast<DataColumn>() select c.ColumnName;
                string masterCol = cols.First();

                List<Dictionary<string, string>> elements =
                    new List<Dictionary<string, string>>();

                foreach (DataRow r in table.Rows) {
                    // Field<string> throws on a column that does not hold strings. The catch then
                    // returns the selector with whatever was added before the failure.
                    if (!string.IsNullOrEmpty(r.Field<string>(masterCol))) {
                        var dict = new Dictionary<string, string>();
                        foreach (string s in cols) {
                            string value = r.Field<string>(s);
                            if (!string.IsNullOrEmpty(value)) {
                                dict.Add(s, value);
                            }
                        }

                        elements.Add(dict);
                    }
                }

                foreach (var element in elements) {
                    // Skip(1) drops the master entry. This relies on the dictionary listing
                    // entries in insertion order, with the master column added first.
                    var att = from r in element.Skip(1) select new XAttribute(r.Key, r.Value);

                    XElement e = new XElement(element.FirstOrDefault().Value.Replace(" ", ""), att);

                    selector.Elements.Add(e);
                }
            } catch {
            }


            return selector;
        }

        /// <summary>
        /// Reads the cell's ColumnIndex property by reflection, public or not. A missing property
        /// or a failed read gives -1.
        /// </summary>
        public static int GetColumnIndex(this DataGridCell cell) {
            try {
                object value = typeof(DataGridCell).GetProperty("ColumnIndex",
                    System.Reflection.BindingFlags.NonPublic |
                    System.Reflection.BindingFlags.Instance |
                    System.Reflection.BindingFlags.Public).GetValue(cell, null);
                return ClassSystem.ToInt32($"{value}");
            } catch {
                return -1;
            }
        }

        /// <summary>
        /// Same reflection lookup for RowIndex, with -1 when it cannot be read.
        /// </summary>
        public static int GetRowIndex(this DataGridCell cell) {
            try {
                object value = typeof(DataGridCell).GetProperty("RowIndex",
                    System.Reflection.BindingFlags.NonPublic |
                    System.Reflection.BindingFlags.Instance |
                    System.Reflection.BindingFlags.Public).GetValue(cell, null);
                return ClassSystem.ToInt32($"{value}");
            } catch {
                return -1;
            }
        }

        /// <summary>
        /// Adds items one by one, so each one raises its own change notification.
        /// </summary>
        public static void AddRange<T>(this ObservableCollection<T> items, IEnumerable<T> additionalCollection) {
            foreach (var newitem in additionalCollection) {
                items.Add(newitem);
            }
        }

        /// <summary>
        /// Swaps by remove-and-insert at each index. For [A,B,C] and indices 0 and 2: remove 0
        /// gives [B,C], inserting C at 0 gives [C,B,C], remove 2 gives [C,B], and inserting A at 2
        /// gives [C,B,A].
        /// </summary>
        public static void SwapItem<T>(this ObservableCollection<T> items, int sourceIndex, int targetIndex) {
            var source = items[sourceIndex];
            var target = items[targetIndex];
            items.RemoveAt(sourceIndex);
            items.Insert(sourceIndex, target);
            items.RemoveAt(targetIndex);
            items.Insert(targetIndex, source);
        }

        /// <summary>
        /// Does nothing for a null or already closed window, so callers need no checks of their
        /// own.
        /// </summary>
        public static void ActivateIfPossible(this IControlClosedWindow window) {
            if (window == null)
                return;
            if (window.IsClosed)
                return;
            window.ActivateWindow();
        }

        /// <summary>
        /// Deserializes to object and enumerates it dynamically, writing each item as text. A value
        /// that is not enumerable or is null ends the loop in the catch, giving an empty or partial
        /// list.
        /// </summary>
        public static List<string> DeserializeToList(this DiagramProperty property) {
            List<string> res = new List<string>();
            try {
                dynamic data = property.DeserializeTo<object>();
                foreach (object value in data) {
                    res.Add($"{value}");
                }
            } catch {
            }

            return res;
        }

        /// <summary>
        /// Same mode rule as DeserializeTo: Value in running modes, DefaultValue otherwise, and ""
        /// if reading fails.
        /// </summary>
        public static string GetValue(this DiagramProperty property) {
            try {
                if (Variables.IsCurrentModeInRunningModes)
                    return property.Value;
                return property.DefaultValue;
            } catch {
                return "";
            }
        }

        /// <summary>
        /// Returns default(T) when no row is selected or the selected item is not a T.
        /// </summary>
        public static T GetSelectedObject<T>(this DataGrid datagrid) {
            try {
                if (datagrid.GetSelectedIndexRow() >= 0) {
                    return (T)datagrid.SelectedItem;
                }
            } catch {
            }

            return default(T);
        }

        public static int GetSelectedIndexRow(this DataGrid datagrid) {
            try {
                return datagrid.SelectedIndex;
            } catch {
            }

            return -1;
        }

        /// <summary>
        /// Returns an empty array when nothing is selected, but null when an item cannot be cast to
        /// T.
        /// </summary>
        public static T[] GetListSelectedObject<T>(this DataGrid datagrid) {
            try {
                var res = new List<T>();
                if (datagrid.SelectedItems.Count > 0) {
                    foreach (var item in datagrid.SelectedItems) {
                        res.Add((T)item);
                    }
                }

                return res.ToArray();
            } catch {
            }

            return null;
        }

        /// <summary>
        /// Setting ItemsSource to null and back makes the grid rebuild its rows from the same
        /// source.
        /// </summary>
        public static void Refresh(this DataGrid datagrid) {
            try {
                var srcbnd = datagrid.ItemsSource;
                datagrid.ItemsSource = null;
                datagrid.ItemsSource = srcbnd;
            } catch {
            }
        }

        /// <summary>
        /// Unparsable text gives 0, which cannot be told apart from a real "0".
        /// </summary>
        public static int ToInt(this string value) {
            int res;
            if (int.TryParse(value, out res))
                return res;
            return 0;
        }

        /// <summary>
        /// Switches between the standard wait cursor and the default cursor; errors are swallowed.
        /// </summary>
        public static void UseWaitCursor(this Window window, bool toggleWaitCursorOn) {
            try {
                if (toggleWaitCursorOn)
                    window.Cursor = new Avalonia.Input.Cursor(Avalonia.Input.StandardCursorType.Wait);
                else
                    window.Cursor = Avalonia.Input.Cursor.Default;
            } catch {
            }
        }



        /// <summary>
        /// Lists only the directory's own files, with no subfolders, whose extension equals "."
        /// plus Variables.DiagramExtension in any letter case. All files share the same directory,
        /// so a hidden directory yields none of them. The list is built in full before it is
        /// returned.
        /// </summary>
        public static IEnumerable<FileViewModel> EnumerateDiagramFiles(this DirectoryInfo directory) {
            List<FileViewModel> list = new List<FileViewModel>();
            foreach (FileInfo file in directory
                         .GetFiles()
                         .Where(file => !file.Directory.Attributes.HasFlag(FileAttributes.Hidden) &&
                                        file.Extension.Equals("." + Variables.DiagramExtension,
                                            StringComparison.OrdinalIgnoreCase))) {
                var m = new FileViewModel(file);
                list.Add(m);
            }

            return list;
        }
    }

    /// <summary>
    /// Applies an optional matrix. When it is absent, points and rects pass through unchanged.
    /// </summary>
    public class GeneralTransform {
        private Matrix? transform;

        public GeneralTransform(Matrix? transform) {
            this.transform = transform;
        }

        public Point Transform(Point point) {
            if (transform.HasValue)
                return point.Transform(transform.Value);
            return point;
        }


        /// <summary>
        /// Maps only the top-left and bottom-right corners, so the result matches the transformed
        /// area only for transforms that keep edges axis-aligned.
        /// </summary>
        public Rect TransformBounds(Rect rect) {
            if (transform.HasValue) {
                var topLeft = rect.TopLeft.Transform(transform.Value);
                var bottomRight = rect.BottomRight.Transform(transform.Value);
                return new Rect(topLeft, bottomRight);
            }

            return rect;
        }
    }
}
