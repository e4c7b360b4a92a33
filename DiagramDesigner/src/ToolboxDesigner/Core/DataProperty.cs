/*
 * Defines three value types for a property-grid editor. ImageType wraps a Guid that round-trips
 * through its string form. Property is a descriptor that is read from and written to XML
 * attributes and turned into PropertyAttributes for the grid, which marks it required, translates
 * its category, sets its order and hides some entries. Selector keeps a list of raw XML elements,
 * rebuilds them from a string and can flatten them into a DataTable, one row per element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Avalonia.PropertyGrid.Attributes;
using Avalonia.PropertyGrid.Services;
using DiagramDesigner;
using System.Reflection;
using Avalonia;
using System.Collections.Concurrent;
using MainHelpers;
using MVVM_Framework;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using PropertyModels.Extensions;
using PropertyModels.ComponentModel;
using Avalonia.Controls;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.ServiceModel.Channels;
using DiagramDesigner.Infrastructure;
using System.ComponentModel;
using Avalonia.Data;
using System.Runtime.InteropServices.JavaScript;

namespace ToolboxDesigner.Core
{
    /// <summary>
    /// Id's string form is the Guid text, and the string constructor parses that text back, so the
    /// two convert into each other.
    /// </summary>
    [TypeConverter(typeof(ImageTypeConverter))]
    public class ImageType : BindableBase
    {
        private Guid _id;

        public Guid Id
        {
            get => _id;
            set
            {
                SetProperty(ref _id, value);
                if (Paths.IsLorrotixTest) App.cLog.Write($"ImageType set: {_id} : {value}");
            }
        }

        public ImageType() { }
        /// <summary>
        /// A null or empty string leaves Id as Guid.Empty. Malformed text such as "abc" makes
        /// Guid.Parse throw, the catch swallows it, and Id also stays Guid.Empty.
        /// </summary>
        public ImageType(string value)
        {
            try
            {
                if (!string.IsNullOrEmpty(value))
                    Id = Guid.Parse(value);
            }
            catch { }
        }
        public ImageType(Guid id)
        {
            try
            {
                Id = id;
            }
            catch { }
        }

        public override string ToString()
        {
            return Id.ToString();
        }
    }

    /// <summary>
    /// Only the members marked DataMember (Name, Caption, Tooltip, CatalogName) take part in
    /// data-contract serialization. All the other fields travel only through ParseXml and SaveXml.
    /// </summary>
    [DataContract]
    public class Property
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Caption { get; set; }

        public string Type { get; set; }
        [DataMember]
        public string Tooltip { get; set; }
        [DataMember]
        public string CatalogName { get; set; }
        public bool Visible { get; set; } = true;
        public string Value { get; set; }
        public bool ReadOnly { get; set; }


        public string EnumVariants { get; set; }
        public string DefaultValue { get; set; }
        public string ValueType { get; set; }

        public bool IsRequired { get; set; }
        /// <summary>
        /// Defaults to true, which matches the "True" fallback ParseXml uses when the attribute is
        /// absent.
        /// </summary>
        public bool IsPSVerified { get; set; } = true;
        public string ProtoName { get; set; } = "";

        /// <summary>
        /// Holds the full source element text captured by ParseXml. SaveXml does not write it back.
        /// </summary>
        private string XmlOriginal = "";

        public Property()
        {
        }

        /// <summary>
        /// Each field is read from the attribute of the same name, and flags go through ToBoolean.
        /// Any exception during parsing returns null instead of a partial object, so callers must
        /// check the result.
        /// </summary>
        public static Property ParseXml(XElement itemXML)
        {
            try
            {
                var ns = (XNamespace)"http://schemas.microsoft.com/winfx/2006/xaml";
                var ns2 = (XNamespace)"clr-namespace:ToolboxDesigner.Core;assembly=DiagramDesigner";

                var result = new Property()
                {
                    XmlOriginal = itemXML.ToString(),
                    Name = itemXML.AttributeValue("Name"),
                    Tooltip = itemXML.AttributeValue("Tooltip"),
                    CatalogName = itemXML.AttributeValue("CatalogName"),
                    Type = itemXML.AttributeValue("Type"),
                    Value = itemXML.AttributeValue("Value"),
                    Visible = itemXML.AttributeValue("Visible").ToBoolean(),
                    DefaultValue = itemXML.AttributeValue("DefaultValue"),
                    ValueType = itemXML.AttributeValue("ValueType"),
                    EnumVariants = itemXML.AttributeValue("EnumVariants"),
                    Caption = itemXML.AttributeValue("Caption"),
                    ProtoName = itemXML.AttributeValue("ProtoName"),
                    ReadOnly = itemXML.AttributeValue("ReadOnly").ToBoolean(),
                    IsRequired = itemXML.AttributeValue("IsRequired").ToBoolean(),
                    IsPSVerified = itemXML.AttributeValue("IsPSVerified", "True").ToBoolean(),
                };
                return result;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Writes the same attribute names that ParseXml reads. XElement.SetAttributeValue drops an
        /// attribute whose value is null, so unset string fields leave no attribute at all.
        /// </summary>
        public XElement SaveXml()
        {
            var ns2 = (XNamespace)"clr-namespace:ToolboxDesigner.Core;assembly=DiagramDesigner";
            var res = new XElement(ns2 + "Property");
            res.SetAttributeValue("Name", Name);
            res.SetAttributeValue("Tooltip", Tooltip);
            res.SetAttributeValue("CatalogName", CatalogName);
            res.SetAttributeValue("Type", Type);
            res.SetAttributeValue("Value", Value);
            res.SetAttributeValue("Visible", Visible);
            res.SetAttributeValue("DefaultValue", DefaultValue);
            res.SetAttributeValue("ValueType", ValueType);
            res.SetAttributeValue("EnumVariants", EnumVariants);
            res.SetAttributeValue("Caption", Caption);
            res.SetAttributeValue("ProtoName", ProtoName);
            res.SetAttributeValue("ReadOnly", ReadOnly);
            res.SetAttributeValue("IsRequired", IsRequired);
            res.SetAttributeValue("IsPSVerified", IsPSVerified);
            return res;
        }

        /// <summary>
        /// The display name is Caption, or Name when Caption is empty. The catalog "Required" acts
        /// as a marker and is not a real category. Example: Name "Speed", empty Caption and
        /// CatalogName "Required" give DisplayName "Speed*", the translated main category and
        /// RequiredAttribute(true). This method also sets IsRequired on the instance itself, so a
        /// later SaveXml writes IsRequired as true. The default index of -1 adds no order
        /// attribute.
        /// </summary>
        public PropertyAttributes ToPropertyAttributes(int index = -1)
        {
            var displayName = string.IsNullOrEmpty(Caption) ? Name : Caption;
            var category = CatalogName;

            if (CatalogName == "Required")
            {
                IsRequired = true;
                category = "Main properties";
                displayName += "*";
            }

            var res = new PropertyAttributes()
            {
                Category = category,
                Description = Tooltip,
                IsReadOnly = ReadOnly,
                DisplayName = displayName,
                ValueType = ValueType
            };

            // Runs after the "Required" remapping, so the substituted "Main properties" category
            // is translated too.
            TranslateCategory(ref res);

            if (!string.IsNullOrEmpty(DefaultValue))
                res.Attributes.Add(new PropertyModels.ComponentModel.WatermarkAttribute(DefaultValue));

            res.Attributes.Add(new Avalonia.PropertyGrid.Attributes.RequiredAttribute(IsRequired));
            res.Attributes.Add(new PSVerifiedAttribute(IsPSVerified));
            res.Attributes.Add(new DescriptionAttribute(Tooltip));
            if (index >= 0)
                res.Attributes.Add(new PropertyOrderAttribute(index));

            // These entries are hidden from the grid by fixed values. The first compares Name, but
            // the next two compare Caption.
            if (Name == "ThumbImage")
                res.Attributes.Add(new BrowsableAttribute(false));

            if (Caption == "RobotBlockProcessArguments")
                res.Attributes.Add(new BrowsableAttribute(false));

            if (Caption == "RobotBlockRobotData")
                res.Attributes.Add(new BrowsableAttribute(false));

            return res;
        }


        /// <summary>
        /// Maps four fixed English category names to localized resource strings. Any other category
        /// passes through unchanged.
        /// </summary>
        private void TranslateCategory(ref PropertyAttributes propertyAttributes)
        {
            if (propertyAttributes.Category == "Main properties")
                propertyAttributes.Category = Languages.Properties.Resources.CategoryMainProperties;

            if (propertyAttributes.Category == "Custom properties")
                propertyAttributes.Category = Languages.Properties.Resources.CategoryCustomProperties;

            if (propertyAttributes.Category == "Output")
                propertyAttributes.Category = Languages.Properties.Resources.CategoryOutput;

            if (propertyAttributes.Category == "Error processing")
                propertyAttributes.Category = Languages.Properties.Resources.CategoryErrorProcessing;
        }

        /// <summary>
        /// Uses the same Caption-or-Name fallback as the display name, but never adds the "*"
        /// suffix.
        /// </summary>
        public string CaptionName => DiagramDesigner.Extensions.IsEmpty(Caption) ? Name : Caption;
    }

    [TypeConverter(typeof(SelectorTypeConverter))]
    public class Selector : BindableBase
    {
        private string _value;
        [XmlIgnore]
        public string Value
        {
            get => _value;
            set
            {
                _value = value;
                // Raises the change notification on every assignment, even when the value is the
                // same.
                OnPropertyChanged();
            }
        }


        /// <summary>
        /// Recomputed on each read from the compact XML of Elements. Two selectors with the same
        /// elements therefore hash equally, whatever text their Value holds.
        /// </summary>
        [XmlIgnore]
        public string Hash
        {
            get
            {
                return CalculateHash();
            }
        }

        public XElement XML
        {
            get
            {
                return this.ToXElement();
            }
        }

        public Selector()
        {
        }

        /// <summary>
        /// Value keeps the raw input text. Elements are taken from a Selector rebuilt out of that
        /// text, and any failure (invalid XML, or null input) leaves an empty element list while
        /// Value still holds the original text.
        /// </summary>
        public Selector(string value)
        {
            Value = value;
            Selector s;
            try
            {
                s = XElement.Parse(value).FromXElement<Selector>();
            }
            catch (Exception ex)
            {
                s = new Selector();
            }
            Elements = s.Elements;
        }

        [XmlAnyElement]
        public List<XElement> Elements { get; set; } = new();

        /// <summary>
        /// The copy is built from the serialized text, so its Elements are newly parsed objects and
        /// not shared. Its Value is the compact XML rather than this instance's Value.
        /// </summary>
        public Selector Copy()
        {
            return new Selector(this.ToString());
        }


        /// <summary>
        /// Gives one row per element: "Type" holds the element's local name, and there is one
        /// column for each distinct attribute local name in first-seen order. Example: &lt;A
        /// Index="1"/&gt; and &lt;B Text="x" Color="r"/&gt; give columns Type, Index, Text, Color
        /// and rows (A, 1, , ) and (B, , x, r). Cells that no element supplies stay DBNull.
        /// </summary>
        public System.Data.DataTable ToDataTable()
        {
            var attributesList = Elements
                .SelectMany(element => element.Attributes())
                .Select(attributes => attributes.Name.LocalName)
                .Distinct()
                .ToList();

            var dictList = new List<Dictionary<string, string>>();
            foreach (XElement element in Elements)
            {
                var data = new Dictionary<string, string>();
                var type = element.Name.LocalName;
                data.Add("Type", type);
                foreach (XAttribute item in element.Attributes())
                {
                    var val = item.Value;
                    // Attributes with the same local name in different namespaces collapse to one
                    // column, and the first value wins.
                    if (!data.ContainsKey(item.Name.LocalName))
                        data.Add(item.Name.LocalName, val);
                }
                dictList.Add(data);
            }

            var tbl = new System.Data.DataTable();

            // Tbl.Columns.Add throws on a duplicate name, so an element attribute literally named
            // "Type" is left out of the attribute columns; the per-row dictionary likewise keeps the
            // element name under "Type" and skips such an attribute.
            tbl.Columns.Add("Type");
            tbl.Columns.AddRange(attributesList.Where(h => h != "Type").Select(h => new System.Data.DataColumn(h)).ToArray());

            // Index and Text are appended when no element carries them, so these columns always
            // exist for whoever reads the table.
            if (!attributesList.Contains("Index"))
                tbl.Columns.Add(new System.Data.DataColumn("Index"));
            if (!attributesList.Contains("Text"))
                tbl.Columns.Add(new System.Data.DataColumn("Text"));

            foreach (var item in dictList)
            {
                System.Data.DataRow newRow = tbl.NewRow();
                foreach (var data in item)
                {
                    newRow.SetField(data.Key, data.Value);
                }
                tbl.Rows.Add(newRow);
            }
            return tbl;
        }

        /// <summary>
        /// DisableFormatting yields single-line XML, which is the stable text that Hash and Copy
        /// rely on.
        /// </summary>
        public override string ToString()
        {
            return XML.ToString(SaveOptions.DisableFormatting);
        }

        private string CalculateHash()
        {
            return ToString().ToHash();
        }

    }

}
