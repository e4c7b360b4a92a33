/*
 * XML models for breakpoints. Each Breakpoint holds a block ID as text, and BreakpointList writes
 * them as repeated breakpoint elements inside a breakpoints element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace DiagramDesigner.Models
{

    [XmlRoot("Breakpoint")]
    public class Breakpoint
    {
        public Breakpoint()
        {
        }

        /// <summary>
        /// Stores the Guid in its default hyphenated text form.
        /// </summary>
        public Breakpoint(Guid blockID)
        {
            BlockID = blockID.ToString();
        }

        [XmlAttribute("BlockID")]
        public string BlockID { get; set; }
    }


    [XmlRoot("breakpoints")]
    public class BreakpointList
    {
        public BreakpointList()
        {
            Breakpoints = new List<Breakpoint>();
        }

        /// <summary>
        /// Copies the sequence into a new list; a null argument leaves Breakpoints null.
        /// </summary>
        public BreakpointList(IEnumerable<Breakpoint> breakpoints)
        {
            if (breakpoints != null)
            {
                Breakpoints = breakpoints.ToList();
            }
        }

        [XmlElement("breakpoint")]
        public List<Breakpoint> Breakpoints { get; set; }
    }


}
