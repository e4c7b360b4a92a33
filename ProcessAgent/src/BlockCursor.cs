/*
 * Maps the Cursor element of a selector to an empty class, so the element's presence is all it
 * records.
 */
using System.Xml.Serialization;

namespace ProcessAgent
{
    [XmlRoot("Cursor")]
    public class BlockCursor 
    {
    }
}
