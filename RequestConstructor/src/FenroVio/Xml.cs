/*
 * Turns an object into an XML string with XmlSerializer, with no XML declaration and no namespace
 * declarations on the root. Serialize writes UTF-8 bytes into a memory stream through
 * MyXmlTextWriter, then strips a leading byte order mark with RemoveBOM before decoding.
 * SerializePS writes straight into a StringWriter with a standard XmlWriter instead, so it needs
 * no byte handling and does not use the custom empty-element rules.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Xml;
using System.Text;

namespace FenroVio
{
    public class Xml
    {
        /// <summary>
        /// Writer that suppresses the document start and picks how an element is closed.
        /// </summary>
        public class MyXmlTextWriter : XmlTextWriter
        {
            /// <summary>
            /// Name of the most recently opened element, not necessarily the one being closed.
            /// </summary>
            string _localName = "";
            public MyXmlTextWriter(Stream stream)
                : base(stream, Encoding.UTF8)
            { }

            /// <summary>
            /// Left empty so no XML declaration is written.
            /// </summary>
            public override void WriteStartDocument()
            {
                return;
            }
            public override void WriteStartElement(string prefix, string localName, string ns)
            {
                _localName = localName;
                base.WriteStartElement(prefix, localName, ns);
            }
            /// <summary>
            /// Only when the last opened element is named "Element" or "Process" may an empty
            /// element be closed in short form; otherwise a full end tag is forced, so an empty Url
            /// becomes &lt;Url&gt;&lt;/Url&gt;.
            /// </summary>
            public override void WriteEndElement()
            {
                switch (_localName)
                {
                    case "Element":
                    case "Process":
                        base.WriteEndElement();
                        break;
                    default:
                        base.WriteFullEndElement();
                        break;
                }
            }
        }


        /// <summary>
        /// A null argument yields an empty string, not an empty document.
        /// </summary>
        public static string Serialize<T>(T objectToSerialize)
        {
            if (objectToSerialize == null)
            {
                return string.Empty;
            }

            var xns = new XmlSerializerNamespaces();
            var xmlSerializer = new XmlSerializer(objectToSerialize.GetType());
            // Mapping the empty prefix to the empty namespace keeps XmlSerializer from adding the
            // xsi and xsd declarations to the root.
            xns.Add(string.Empty, string.Empty);


            using (var memoryStream = new MemoryStream())
            {
                // A UTF-8 XmlTextWriter emits the three-byte preamble first, which is why the
                // bytes pass through RemoveBOM below.
                var newStream = new FenroVio.Xml.MyXmlTextWriter(memoryStream);
                var settingsxml = new XmlWriterSettings() { CheckCharacters = false, Encoding = Encoding.UTF8, NewLineOnAttributes = false, OmitXmlDeclaration = true };
                using (var xmlTextWriter = XmlWriter.Create( newStream, settingsxml ))
                {
                    xmlSerializer.Serialize(xmlTextWriter, objectToSerialize, xns);
                    // The bytes are read while the writers are still open.
                    byte[] temp = memoryStream.ToArray();
                    byte[] fromArray1 = RemoveBOM(temp, temp.Length);
                    return Encoding.UTF8.GetString(fromArray1);
                }
            }


        }
        /// <summary>
        /// Copies the first bufLength bytes and drops a leading UTF-8 byte order mark (EF BB BF). A
        /// 10-byte buffer starting with it returns 7 bytes; buffers shorter than 3 bytes come back
        /// unchanged.
        /// </summary>
        private static byte[] RemoveBOM(byte[] bufRead, int bufLength)
        {
            var destinationArray = new byte[bufLength];
            Buffer.BlockCopy(bufRead, 0, destinationArray, 0, destinationArray.Length);
            if (destinationArray.Length < 3)
                return destinationArray;
            try
            {
                if (destinationArray[0] == 0xEF && destinationArray[1] == 0xBB && destinationArray[2] == 0xBF)
                {
                    var destinationArray2 = new byte[destinationArray.Length - 3];
                    Buffer.BlockCopy(destinationArray, 3, destinationArray2, 0, destinationArray2.Length);
                    return destinationArray2;
                }
            }
            catch { };

            return destinationArray;
        }
        /// <summary>
        /// Same output shape as Serialize, but built as a string, so no preamble bytes arise.
        /// </summary>
        public static string SerializePS<T>(T objectToSerialize)
        {
            if (objectToSerialize == null)
            {
                return string.Empty;
            }

            var xns = new XmlSerializerNamespaces();
            var xmlSerializer = new XmlSerializer(objectToSerialize.GetType());
            xns.Add(string.Empty, string.Empty);


            using (var memoryStream = new StringWriter())
            {
                var settingsxml = new XmlWriterSettings() { CheckCharacters = false, Encoding = Encoding.UTF8, NewLineOnAttributes = false, OmitXmlDeclaration = true };
                using (var xmlTextWriter = System.Xml.XmlWriter.Create(memoryStream, settingsxml))
                {
                    xmlSerializer.Serialize(xmlTextWriter, objectToSerialize, xns);
                    return memoryStream.ToString();
                }
            }


        }
    }
}
