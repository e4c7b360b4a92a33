/*
 * Gives an item a fixed Guid ID, a settable parent Guid and a group flag.
 */
using System;

namespace DiagramDesigner.Functionality 
{
    public interface IGroupable
    {
        Guid ID { get; }
        Guid ParentID { get; set; }
        bool IsGroup { get; set; }
    }
}
