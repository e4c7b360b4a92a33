/*
 * Extensions that pull the first complete XML element out of a StringBuilder and convert objects
 * to and from XElement with XmlSerializer. The untyped FromXElement picks its target type from a
 * fixed list by matching the element's name against each type's XmlRoot element name.
 */
using DiagramDesigner.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace DiagramDesigner.Infrastructure
{
    internal static class XmlExtensions
    {

        /// <summary>
        /// Tracks open tags on a stack of their '&lt;' indexes; a '/&gt;' or '&lt;/' pops one, and
        /// when the stack empties, the text from that start to the next '&gt;' is returned in xml
        /// and removed from the builder. E.g. "ab&lt;x&gt;&lt;y/&gt;&lt;/x&gt;cd" yields
        /// "&lt;x&gt;&lt;y/&gt;&lt;/x&gt;" and leaves "abcd". Any exception, such as a '&lt;' as
        /// the last character or a closing mark with nothing open, returns false, as does text
        /// whose stack never empties.
        /// </summary>
        public static bool IsXML(this StringBuilder stringBuilder, out string xml)
        {
            string str = stringBuilder.ToString();
            Stack<int> ilist = new Stack<int>();
            int startIndex = 0;
            int endIndex = 0;
            bool isXML = false;
            xml = "";
            for (int i = 0; i < str.Length; i++)
            {
                try
                {
                    var c = str[i];
                    if (c == '<' && str[i + 1] != '/')
                    {
                        ilist.Push(i);

                    }
                    else if ((c == '>' && str[i - 1] == '/') || (c == '/' && str[i - 1] == '<'))
                    {
                        startIndex = ilist.Pop();
                        if (ilist.Count == 0)
                        {
                            for (int j = i; j < str.Length; j++)
                            {
                                if (str[j] == '>')
                                {
                                    endIndex = j + 1;
                                    isXML = true;
                                    xml = str.Substring(startIndex, endIndex - startIndex);
                                    stringBuilder.Remove(startIndex, endIndex - startIndex);
                                    break;
                                }
                            }
                            // Only the first top-level element is taken.
                            break;
                        }



                    }
                }
                catch (Exception e)
                {
                    return false;
                }



            }
            return isXML;
        }

        static Type[] knownTypes = new Type[] { typeof(State), typeof(LogItem), typeof(Var), typeof(Block), typeof(BlockList), typeof(PSInfo) };
        public static XElement ToXElement<T>(this T obj)
        {
            using (var memoryStream = new MemoryStream())
            {
                using (TextWriter streamWriter = new StreamWriter(memoryStream))
                {
                    // The serializer is built for the static type T, not the runtime type of obj.
                    var xmlSerializer = new XmlSerializer(typeof(T));
                    var settings = new XmlWriterSettings();
                    settings.OmitXmlDeclaration = true;


                    var xmlns = new XmlSerializerNamespaces();
                    // An empty prefix and namespace pair keeps the serializer from adding its
                    // default xsi and xsd namespace declarations to the root.
                    xmlns.Add("", "");
                    var writer = XmlWriter.Create(streamWriter, settings);
                    xmlSerializer.Serialize(writer, obj, xmlns);
                    return XElement.Parse(Encoding.UTF8.GetString(memoryStream.ToArray()));
                }
            }
        }

        public static T FromXElement<T>(this XElement xElement)
        {
            var xmlSerializer = new XmlSerializer(typeof(T));
            return (T)xmlSerializer.Deserialize(xElement.CreateReader());
        }

        public static object FromXElement(this XElement xElement)
        {
            // Matches on XmlRootAttribute, including inherited ones; with no match, type is null
            // and the XmlSerializer constructor throws ArgumentNullException.
            var type = knownTypes.FirstOrDefault(t => t.GetCustomAttributes(typeof(XmlRootAttribute), true).OfType<XmlRootAttribute>().Any(a => a.ElementName == xElement.Name.LocalName));
            var xmlSerializer2 = new XmlSerializer(type, knownTypes);
            return xmlSerializer2.Deserialize(xElement.CreateReader());
        }

    }
}
