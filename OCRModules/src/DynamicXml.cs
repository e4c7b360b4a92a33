/*
 * Wraps XML in a DynamicObject, so attributes and child elements read as dynamic members. Parse
 * and Load first rebuild the tree without namespaces, so members match local names. Each member
 * lookup returns an attribute value, a list, a nested wrapper, a text value or null.
 */
using System;
using System.Dynamic;
using System.Linq;
using System.Xml.Linq;

namespace OCRModules
{
    public class DynamicXml : DynamicObject
    {
        private XElement _root;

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
        /// Rebuilds the tree recursively, using local names and dropping xmlns declarations. A leaf
        /// keeps its text and attributes. An element with children keeps only its child elements
        /// and attributes, so text mixed between the children is lost.
        /// </summary>
        private static XElement RemoveNamespaces(XElement xElem)
        {
            var attrs = xElem.Attributes()
                .Where(a => !a.IsNamespaceDeclaration)
                .Select(a => new XAttribute(a.Name.LocalName, a.Value))
                .ToList();
            if (!xElem.HasElements)
            {
                XElement xElement1 = new XElement(xElem.Name.LocalName, attrs);
                xElement1.Value = xElem.Value;
                return xElement1;
            }
            XElement xElement = new XElement(xElem.Name.LocalName, xElem.Elements().Select(e => RemoveNamespaces(e)));
            xElement.Add(attrs);
            return xElement;
        }

        /// <summary>
        /// An attribute wins over child elements of the same name. Several children give a list,
        /// holding wrappers for children with elements and strings otherwise. One child becomes a
        /// wrapper when it has elements or attributes. An unknown name still returns true with
        /// null, so reading it yields null instead of throwing.
        /// </summary>
        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            result = null;

            var attribute = _root.Attribute(binder.Name);
            if (attribute != null)
            {
                result = attribute.Value;
                return true;
            }
            var nodes = _root.Elements(binder.Name);
            if (nodes.Count() > 1)
            {
                result = nodes.Select(n => n.HasElements ? (object)new DynamicXml(n) : n.Value).ToList();
                return true;
            }

            var node = _root.Element(binder.Name);
            if (node != null)
            {
                result = node.HasElements || node.HasAttributes ? (object)new DynamicXml(node) : node.Value;
                return true;
            }
            return true;
        }
    }
}
