/*
 * Gives dynamic, member-style read access to an XML document. After Parse or Load strip
 * namespaces, x.name returns the attribute or child elements called name, as a string, a list or a
 * nested DynamicXml. Nested objects are created only by TryGetMember, since the constructor is
 * private.
 */
using System.Dynamic;
using System.Linq;
using System.Xml.Linq;
using System;

namespace ProcessAgent
{
    public class DynamicXml : DynamicObject
    {
        XElement _root;
        private DynamicXml(XElement root)
        {
            _root = root;
        }

        public static DynamicXml Parse(string xmlString)
        {
            return new DynamicXml(RemoveNamespaces(XDocument.Parse(xmlString).Root));
        }

        public static DynamicXml Load(string filename)
        {
            return new DynamicXml(RemoveNamespaces(XDocument.Load(filename).Root));
        }

        /// <summary>
        /// Rebuilds the tree under local names and drops namespace declaration attributes, so
        /// members can be looked up by plain name. A leaf keeps its text, while an element with
        /// children gets only its rebuilt child elements and attributes, so text mixed between
        /// children is not copied.
        /// </summary>
        private static XElement RemoveNamespaces(XElement xElem)
        {
            var attrs = xElem.Attributes()
                .Where(a => !a.IsNamespaceDeclaration)
                .Select(a => new XAttribute(a.Name.LocalName, a.Value))
                .ToList();
            if (!xElem.HasElements)
            {
                var xAttribute = new XElement(xElem.Name.LocalName, attrs);
                xAttribute.Value = xElem.Value;
                return xAttribute;
            }
            var newElem = new XElement(xElem.Name.LocalName, xElem.Elements().Select(e => RemoveNamespaces(e)));
            newElem.Add(attrs);
            return newElem;
        }

        /// <summary>
        /// Looks for an attribute first, then repeated child elements, then a single child.
        /// Example: for &lt;a id="1"&gt;&lt;b&gt;x&lt;/b&gt;&lt;b&gt;y&lt;/b&gt;&lt;/a&gt;, d.id
        /// gives "1" and d.b gives a list of "x" and "y". An unknown name gives null rather than an
        /// exception, because the method returns true even when nothing matched.
        /// </summary>
        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {

            result = null;

            var att = _root.Attribute(binder.Name);
            if (att != null)
            {
                result = att.Value;
                return true;
            }


            var nodes = _root.Elements(binder.Name);
            // In a list, an item with child elements becomes a DynamicXml and any other item
            // becomes its text, so attributes on a childless repeated element cannot be reached
            // through the list, unlike in the single-element case below.
            if (nodes.Count() > 1)
            {
                result = nodes.Select(n =>
                {
                    if (n.HasElements)
                        return new DynamicXml(n);
                    else
                        return (object)n.Value;
                }).ToList();

                return true;
            }

            var node = _root.Element(binder.Name);
            if (node != null)
            {
                if (node.HasElements || node.HasAttributes)
                    result = new DynamicXml(node);
                else
                    result = node.Value;
                
                return true;
            }

            return true;
        }
    }
}
