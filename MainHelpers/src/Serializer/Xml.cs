/*
 * Wraps XmlSerializer to turn objects into XML strings and back, without namespace declarations or
 * an XML declaration. Serialize writes through MyXmlTextWriter into a UTF-8 memory stream, strips
 * a leading byte order mark and decodes the bytes. SerializePS writes straight into a StringWriter
 * instead. Both deserialize methods read the string with character checking turned off.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Text;

namespace Serializer;

public class Xml
{
    public class MyXmlTextWriter : XmlTextWriter
    {
        string _localName = "";
        public MyXmlTextWriter(Stream stream) : base(stream, Encoding.UTF8)
        { }

        /// <summary>
        /// Left empty so that no XML declaration is written.
        /// </summary>
        public override void WriteStartDocument()
        {
            return;
        }

        public override void WriteStartElement(string? prefix, string? localName, string? ns)
        {
            _localName = localName;
            base.WriteStartElement(prefix, localName, ns);
        }

        /// <summary>
        /// When the most recently started element is named Element or Process, an empty element may
        /// close in short form, as in &lt;Element /&gt;. Every other name gets an explicit closing
        /// tag, as in &lt;Name&gt;&lt;/Name&gt;.
        /// </summary>
        public override void WriteEndElement()
        {
            if (_localName == "Element")
            {
                base.WriteEndElement();
                return;
            }
            if (_localName == "Process")
            {
                base.WriteEndElement();
                return;
            }
            base.WriteFullEndElement();
        }
    }

    /// <summary>
    /// With CheckCharacters off, the reader accepts characters outside the XML character range
    /// instead of throwing.
    /// </summary>
    public static T Deserialize<T>(string input)
        where T : class
    {
        System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(T));

        {
            using (var sr = new StringReader(input))
            using (var writer = System.Xml.XmlReader.Create(sr, new System.Xml.XmlReaderSettings { CheckCharacters = false }))
            {
                return (T)ser.Deserialize(writer);
            }
        }
    }

    public static T Deserialize<T>(string input, XmlRootAttribute xRoot)
                where T : class
    {
        System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(T), xRoot);

        {
            using (var sr = new StringReader(input))
            using (var writer = System.Xml.XmlReader.Create(sr, new System.Xml.XmlReaderSettings { CheckCharacters = false }))
            {
                return (T)ser.Deserialize(writer);
            }
        }
    }

    public static string Serialize<T>(T ObjectToSerialize)
    {
        System.Xml.Serialization.XmlSerializerNamespaces ns = new System.Xml.Serialization.XmlSerializerNamespaces();
        // Built from the runtime type, so a derived object is serialized as its own type rather
        // than as T.
        System.Xml.Serialization.XmlSerializer tp = new System.Xml.Serialization.XmlSerializer(ObjectToSerialize.GetType());
        // Mapping an empty prefix to an empty namespace stops the serializer from emitting its
        // default xsi and xsd declarations.
        ns.Add(string.Empty, string.Empty);
        using (MemoryStream stream = new MemoryStream())
        {
            MyXmlTextWriter writer = new MyXmlTextWriter(stream);

            var settings = new System.Xml.XmlWriterSettings { CheckCharacters = false, Encoding = System.Text.Encoding.UTF8, NewLineOnAttributes = false, OmitXmlDeclaration = true };

            using (var xw = System.Xml.XmlWriter.Create(writer, settings))
            {
                tp.Serialize(xw, ObjectToSerialize, ns);

                // Encoding.UTF8 can put a byte order mark at the start of the stream, and it is
                // dropped so the string doesn't begin with an invisible character.
                byte[] buffer = stream.ToArray();
                var newBuffer = RemoveBOM(buffer, buffer.Length);

                return Encoding.UTF8.GetString(newBuffer);
            }
        }
    }

    /// <summary>
    /// Copies the first bufLenght bytes and drops a leading UTF-8 byte order mark if there is one,
    /// so 10 bytes starting with the mark give 7. Buffers shorter than 3 bytes come back as
    /// unchanged copies.
    /// </summary>
    static byte[] RemoveBOM(byte[] bufRead, int bufLenght)
    {
        byte[] buffer = new byte[bufLenght];
        Buffer.BlockCopy(bufRead, 0, buffer, 0, buffer.Length);
        if (buffer.Length < 3)
        {
            return buffer;
        }

        try
        {
            if (buffer[0] == 0xef && buffer[1] == 0xbb && buffer[2] == 0xbf)
            {
                byte[] byTarget = new byte[buffer.Length - 3];
                Buffer.BlockCopy(buffer, 3, byTarget, 0, byTarget.Length);
                return byTarget;
            }
        }
        catch { }
        return buffer;
    }

    public static string SerializePS<T>(T ObjectToSerialize)
    {
        System.Xml.Serialization.XmlSerializerNamespaces ns = new System.Xml.Serialization.XmlSerializerNamespaces();
        System.Xml.Serialization.XmlSerializer tp = new System.Xml.Serialization.XmlSerializer(ObjectToSerialize.GetType());
        ns.Add(string.Empty, string.Empty);
        // A StringWriter yields the string directly, so there is no byte order mark to strip and
        // the closing-tag rules of MyXmlTextWriter don't apply.
        using (StringWriter stream = new StringWriter())
        {
            var settings = new System.Xml.XmlWriterSettings { CheckCharacters = false, Encoding = System.Text.Encoding.UTF8, NewLineOnAttributes = false, OmitXmlDeclaration = true };

            using (var xw = System.Xml.XmlWriter.Create(stream, settings))
            {
                tp.Serialize(xw, ObjectToSerialize, ns);

                return stream.ToString();
            }
        }
    }
}
