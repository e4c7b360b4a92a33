/*
 * Wraps one XAML.ConnectorSettings record and exposes its text fields as typed properties: enums,
 * integers and a Color. Each getter and setter converts on the spot and keeps no copy, so every
 * read and write goes straight to ConnectorSettings. That field must be assigned before any
 * property is touched, as ClassToolbox.AddConnector does before calling Initialize. The paired
 * To/From functions turn the stored strings into enum values and back, and any unrecognised text
 * falls to a fixed default. Serialize and Deserialize turn the wrapper into an XML string
 * identified by its root element, and back.
 */
using System.ComponentModel.Design;
using System.Drawing;
using System;
using System.Text;
using System.Xml.Serialization;
using static EditMyBlocks.XAML;

namespace EditMyBlocks
{
    /// <summary>
    /// Параметры коннектора блока
    /// </summary>
    public class ClassConnector
    {
        /// <summary>
        /// The wrapper's only state. Every property dereferences it, so a null value makes any
        /// property access throw NullReferenceException.
        /// </summary>
        public XAML.ConnectorSettings ConnectorSettings;

        #region Коннектор

        public ClassConnector() { }

        /// <summary>
        /// Идентификатор коннектора, посредством которого этот блок будет связан с другими блоками.
        /// </summary>
        public string Name
        {
            // A missing Name reads as "", which is also what ToString then shows.
            get { return this.ConnectorSettings.Name ?? ""; }
            set { this.ConnectorSettings.Name = value; }
        }
        /// <summary>
        /// Returning false tells reflection-based serializers and the property grid to treat Name
        /// as not to be persisted, because the value lives in ConnectorSettings.
        /// </summary>
        public bool ShouldSerializeName() { return false; }


        /// <summary>
        /// Ориентация коннектора
        /// </summary>
        public static OrientationEnum ToOrientationEnum(string value)
        {
            // Matching is exact and case-sensitive. "top", null or any other text gives None, and
            // FromOrientationEnum(None) writes "", which reads back as None again.
            if (value == "Top") return OrientationEnum.Top;
            if (value == "Bottom") return OrientationEnum.Bottom;
            if (value == "Right") return OrientationEnum.Right;
            if (value == "Left") return OrientationEnum.Left;

            return OrientationEnum.None;
        }
        public static string FromOrientationEnum(OrientationEnum value)
        {
            if (value == OrientationEnum.Left) return "Left";
            if (value == OrientationEnum.Right) return "Right";
            if (value == OrientationEnum.Top) return "Top";
            if (value == OrientationEnum.Bottom) return "Bottom";

            return "";
        }

        /// <summary>
        /// The value is stored as text, so setting Right writes "Right" into
        /// ConnectorSettings.Orientation.
        /// </summary>
        public OrientationEnum Orientation
        {
            get { return ToOrientationEnum(this.ConnectorSettings.Orientation); }
            set { this.ConnectorSettings.Orientation = FromOrientationEnum(value); }
        }
        public bool ShouldSerializeOrientation() { return false; }


        /// <summary>
        /// Позиция коннектора относительно координат X и Y элемента
        /// 0,0
        /// 0,0.5
        /// 0,1
        /// 0.5,0
        /// 0.5,1
        /// 1,0
        /// 1,0.5
        /// 1,1
        /// </summary>
        public static RelativePositionEnum ToRelativePositionEnum(string value)
        {
            // The text is "x,y" with fractions of the element's width and height. For example,
            // "0.5,1" is the middle of the bottom edge, so CenterBottom. Anything unmatched,
            // including null and "0,0", becomes LeftTop, which makes LeftTop both the corner case
            // and the fallback.
            if (value == "0.5,1") return RelativePositionEnum.CenterBottom;
            if (value == "0.5,0") return RelativePositionEnum.CenterTop;
            if (value == "0,1") return RelativePositionEnum.LeftBottom;
            if (value == "0,0.5") return RelativePositionEnum.LeftMiddle;
            if (value == "1,1") return RelativePositionEnum.RightBottom;
            if (value == "1,0.5") return RelativePositionEnum.RightMiddle;
            if (value == "1,0") return RelativePositionEnum.RightTop;

            return RelativePositionEnum.LeftTop;
        }
        /// <summary>
        /// LeftTop and any value not listed produce "0,0", the inverse of the fallback in
        /// ToRelativePositionEnum.
        /// </summary>
        public static string FromRelativePositionEnum(RelativePositionEnum value)
        {
            if (value == RelativePositionEnum.CenterBottom) return "0.5,1";
            if (value == RelativePositionEnum.CenterTop) return "0.5,0";
            if (value == RelativePositionEnum.LeftBottom) return "0,1";
            if (value == RelativePositionEnum.LeftMiddle) return "0,0.5";
            if (value == RelativePositionEnum.RightBottom) return "1,1";
            if (value == RelativePositionEnum.RightMiddle) return "1,0.5";
            if (value == RelativePositionEnum.RightTop) return "1,0";

            return "0,0";
        }

        public RelativePositionEnum RelativePosition
        {
            get { return ToRelativePositionEnum(this.ConnectorSettings.RelativePosition); }
            set { this.ConnectorSettings.RelativePosition = FromRelativePositionEnum(value); }
        }
        public bool ShouldSerializeRelativePosition() { return false; }

        /// <summary>
        /// Определяет максимальное допустимое количество входящих подключений
        /// </summary>
        public int MaxInConnections
        {
            // The limit is stored as decimal text and parsed by ClassSystem.ToInt32, so setting
            // 100 writes "100".
            get { return ClassSystem.ToInt32(this.ConnectorSettings.MaxInConnections); }
            set { this.ConnectorSettings.MaxInConnections = value.ToString(); }
        }
        public bool ShouldSerializeMaxInConnections() { return false; }


        /// <summary>
        /// Определяет максимальное допустимое количество исходящих подключений
        /// </summary>
        public int MaxOutConnections
        {
            get { return ClassSystem.ToInt32(this.ConnectorSettings.MaxOutConnections); }
            set { this.ConnectorSettings.MaxOutConnections = value.ToString(); }
        }
        public bool ShouldSerializeMaxOutConnections() { return false; }

        /// <summary>
        /// Заголовок коннектора. Указанное имя отображается рядом с коннектором.
        /// </summary>
        public string Caption
        {
            get { return this.ConnectorSettings.Caption ?? ""; }
            set { this.ConnectorSettings.Caption = value; }
        }
        public bool ShouldSerializeEnumVariants() { return false; }


        /// <summary>
        /// Цвет коннектора
        /// </summary>
        public Color Color
        {
            // A null colour string reads as Black. Otherwise the string is parsed as an HTML
            // colour, such as the "#RRGGBB" form that ToRGB writes.
            get
            {
                if (this.ConnectorSettings.Color == null)
                    return Color.Black;

                return ColorTranslator.FromHtml(this.ConnectorSettings.Color);

            }
            set { this.ConnectorSettings.Color = ToRGB(value); }
        }
        /// <summary>
        /// The alpha channel is dropped, so a semi-transparent colour reads back opaque. For
        /// example, Color.Red (255,0,0) becomes "#FF0000".
        /// </summary>
        public static string ToRGB(Color c) => "#" + c.R.ToString("X2") + c.G.ToString("X2") + c.B.ToString("X2");
        public bool ShouldSerializeColor() { return false; }


        #endregion //Коннектор

        #region Общие функции

        /// <summary>
        /// The Name is used as the display text of the connector.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }

        #endregion

        /// <summary>
        /// Writes defaults through the typed setters, so the record holds Name "", Orientation "",
        /// RelativePosition "0,0", both limits "0" and Caption "". Color is not set, so it stays
        /// null and reads as Black.
        /// </summary>
        internal void Initialize()
        {
            this.Name = "";
            this.Orientation = OrientationEnum.None;
            this.RelativePosition = RelativePositionEnum.LeftTop;
            this.MaxInConnections = 0;
            this.MaxOutConnections = 0;
            this.Caption = "";
        }

        /// <summary>
        /// Сериализовать данный класс
        /// </summary>
        /// <returns></returns>
        internal string Serialize()
        {
            // Serializer yields bytes. Encoding.UTF8.GetString keeps a leading byte-order mark as
            // the character U+FEFF, so the BOM is removed first and the string starts at the XML
            // text.
            var data = Serializer.Serialize(this);
            data = ClassSystem.RemoveBOM(data, data.Length);
            string s = Encoding.UTF8.GetString(data);
            return s;
        }

        /// <summary>
        /// Восстановить данный класс
        /// </summary>
        /// <returns></returns>
        internal static ClassConnector Deserialize(string data)
        {
            // Проверим тип параметра
            if (!data.StartsWith("<ClassConnector>"))
                return null;
            // Text that does not begin exactly with "<ClassConnector>", or that fails to parse,
            // yields null, so callers must check the result.
            try
            {
                return Serializer.Deserialize<ClassConnector>(data);
            }
            catch
            {
                return null;
            }
        }
    }


}
