/*
 * Holds the Additional part of a selector as two raw string attributes, Snapshot and Alternate,
 * plus a RawSnapshot dictionary that XML serialization skips.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ProcessAgent
{
    // <Additional Snapshot="[{ FolderPath:'', File: 'Snapshot'}]" Alternate="folder/file" />
    public class BlockAdditional
    {
        [XmlAttribute("Snapshot")]
        public string Snapshot { get; set; }

        [XmlAttribute("Alternate")]
        public string Alternate { get; set; }

        [XmlIgnore]
        public Dictionary<string, string> RawSnapshot = null;
    }
}
