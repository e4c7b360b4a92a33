/*
 * Turns objects into XML and back with XmlSerializer. Deserialize reads a whole string into a T.
 * Serialize writes UTF-8 bytes through the nested MyXmlTextWriter, and Serialize2 returns a string
 * built in a StringWriter. Both serializers drop the xsi and xsd namespace declarations and the
 * XML declaration, and they indent by five spaces. The custom writer also skips the start-document
 * call, strips a q1 prefix from element names and writes an empty PropertiesCollection with a
 * separate end tag.
 */
using System.Text;
using System.IO;
using System.Xml.Serialization;
using System.Xml;

namespace EditMyBlocks
{
    public class Serializer
    {
        public static T Deserialize<T>(string input) where T : class
        {
            XmlSerializer ser = new XmlSerializer(typeof(T));

            using (StringReader sr = new StringReader(input))
            {
                return (T)ser.Deserialize(sr);
            }
        }

        /// <summary>
        /// The serializer is built from the runtime type rather than from T, so an object passed
        /// through a base-typed variable still writes all of its own members.
        /// </summary>
        public static byte[] Serialize<T>(T ObjectToSerialize)
        {
            XmlSerializerNamespaces nmsp = new XmlSerializerNamespaces();
            XmlSerializer xmlSerializer = new XmlSerializer(ObjectToSerialize.GetType());
            // An empty prefix mapped to an empty namespace stops XmlSerializer from adding the
            // xmlns:xsi and xmlns:xsd declarations to the root element.
            nmsp.Add(string.Empty, string.Empty);

            using (MemoryStream memStm = new MemoryStream())
            {
                MyXmlTextWriter textWritter = new MyXmlTextWriter(memStm);
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = Encoding.UTF8;
                settings.OmitXmlDeclaration = true;
                settings.Indent = true;
                settings.IndentChars = "     ";

                using (var xmlWriter = XmlWriter.Create(textWritter, settings))
                {
                    xmlSerializer.Serialize(xmlWriter, ObjectToSerialize, nmsp);

                    return memStm.ToArray();
                }
            }
        }

        public static string Serialize2<T>(T ObjectToSerialize)
        {
            XmlSerializerNamespaces nmsp = new XmlSerializerNamespaces();
            XmlSerializer xmlSerializer = new XmlSerializer(ObjectToSerialize.GetType());
            nmsp.Add(string.Empty, string.Empty);

            using (StringWriter textWriter = new StringWriter())
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = Encoding.UTF8;
                settings.OmitXmlDeclaration = true;
                settings.Indent = true;
                settings.IndentChars = "     ";

                using (var xmlWriter = XmlWriter.Create(textWriter, settings))
                {
                    xmlSerializer.Serialize(xmlWriter, ObjectToSerialize, nmsp);
                    return textWriter.ToString();
                }
            }
        }






        public class MyXmlTextWriter : XmlTextWriter
        {
            /// <summary>
            /// Holds the name of the most recently started element. It is not reset when an element
            /// closes, so it tracks the last opened tag rather than the one being closed.
            /// </summary>
            private string _localName = ""; 

            public MyXmlTextWriter(Stream stream) : base(stream, Encoding.UTF8)
            {
                Indentation = 5;
                Formatting = Formatting.Indented;
            }

            /// <summary>
            /// Left empty so that nothing is emitted when the serializer asks for a document start.
            /// </summary>
            public override void WriteStartDocument()
            {
            }

            public override void WriteStartElement(string prefix, string localName, string ns)
            {
                _localName = localName;

                //Если это вставка xaml из задела
                if (prefix == "q1") { prefix = ""; }

                base.WriteStartElement(prefix, localName, ns);
            }

            /// <summary>
            /// Because _localName is the last started element, the full end tag is used only when a
            /// PropertiesCollection closes straight after opening. An empty collection is therefore
            /// written with separate start and end tags instead of a self-closing tag, and every
            /// other element closes normally.
            /// </summary>
            public override void WriteEndElement()
            {
                if (_localName == "PropertiesCollection")
                {
                    base.WriteFullEndElement();
                    return;
                }

                base.WriteEndElement();
            }
        }
    }
}
