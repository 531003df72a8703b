/*
 * Gathers the visual styles of a template's controls into a list of named, reusable entries and
 * reads and writes that list as XML. ResourceControlStyle pairs a name with a ControlStyle.
 * ResourceControlStyleCollection.InitFrom walks a template's controls: where an equal style is
 * already in the list it reuses that entry, otherwise it adds a new one named after the control
 * kind plus a per-kind counter. Lookups by name ignore case. InitFrom relies on the list being
 * kept in comparer order, because it uses BinarySearch; ReadXml appends entries in document order
 * without sorting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Controls;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.Resource.DataLayer;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Constants;

namespace PritaNor.Blaise.Layout.Resource
{
    /// <summary>
    /// Orders entries by their ControlStyle alone and ignores Name, so two entries with equal
    /// styles compare equal whatever they are called.
    /// </summary>
    public class ResourceControlStyleComparer : IComparer<ResourceControlStyle>
    {
        public int Compare(ResourceControlStyle x, ResourceControlStyle y)
        {
            return ControlStyleComparer.Instance.Compare(x.ControlStyle, y.ControlStyle);
        }

        /// <summary>
        /// The comparer holds no state, so one shared instance serves every caller.
        /// </summary>
        private static ResourceControlStyleComparer _instance = new ResourceControlStyleComparer();
        public static ResourceControlStyleComparer Instance
        {
            get { return _instance; }
        }
    }

    public class ResourceControlStyle : IXmlSerializable
    {
        #region Fields
        private ControlStyle _controlStyle;
        private string _name;
        private const string xmlElementName = "ResourceControlStyle";
        private const string xmlNameName = "Name";
        #endregion

        #region Constructors
        /// <summary>
        /// Starts with an empty name and a fresh ControlStyle, so ReadXml and the
        /// ControlStyleString setter can fill _controlStyle in place.
        /// </summary>
        public ResourceControlStyle()
        {
            _name = "";
            _controlStyle = new ControlStyle();
        }
        #endregion

        #region Properties
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                }
            }
        }
        public ControlStyle ControlStyle
        {
            get
            {
                return _controlStyle;
            }
            set
            {
                _controlStyle = value;
            }
        }
        /// <summary>
        /// Exposes the style as XML fragment text; the getter serializes _controlStyle and the
        /// setter parses text back into the same object.
        /// </summary>
        public string ControlStyleString
        {
            get
            {
                // Create an XmlWriter and use it to serialize the control style to the
                // string.

                // Create encoding with no byte order mark.
                UnicodeEncoding uniEncoding = new UnicodeEncoding(false, false);
                // Specify that the XML writer should not indent.
                XmlWriterSettings writersettings = new XmlWriterSettings();
                writersettings.Encoding = uniEncoding;
                writersettings.Indent = false;
                writersettings.OmitXmlDeclaration = true; // to make sure we only write the inside of RC to the string
                using (StringWriter sw = new StringWriter(new StringBuilder()))
                {
                    using (XmlWriter writer = XmlWriter.Create(sw, writersettings))
                    {
                        _controlStyle.WriteXml(writer);
                    }

                    // The string is read only after the inner XmlWriter has been disposed, so its
                    // buffered output has already reached the StringWriter.
                    return sw.ToString();
                }
            }
            set
            {
                // A null or empty string leaves the current style as it is.
                if (!String.IsNullOrEmpty(value))
                {
                    using (StringReader sr = new StringReader(value))
                    {
                        using (XmlReader xreader = XmlReader.Create(sr))
                        {
                            // Reads into the existing ControlStyle instance rather than replacing
                            // it, so earlier references to ControlStyle see the new values.
                            _controlStyle.ReadXml(xreader);
                        }
                    }
                }
            }
        }
        #endregion

        #region methods
        /// <summary>
        /// The name taken from the control's NameProperty is replaced by a generated name when the
        /// collection's InitFrom adds this entry as new.
        /// </summary>
        internal void InitFrom(BaseControl control)
        {
            Name = control.NameProperty;
            ControlStyle.InitFrom(control);
        }
        #endregion

        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return (null);
        }

        /// <summary>
        /// is ResourceControlStyle ahead?
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public static bool ResourceControlStyleAhead(XmlReader reader)
        {
            return reader.IsStartElement(xmlElementName);
        }

        public void ReadXml(XmlReader reader)
        {
            // Taken before ReadStartElement, because once that call runs the reader has moved past
            // the start tag and no longer reports on it.
            bool isEmptyElement = reader.IsEmptyElement;
            if (reader.IsStartElement(xmlElementName))
            {
                // The Name attribute, written by WriteXml, supplies the entry's name.
                Name = reader.GetAttribute(xmlNameName);
                reader.ReadStartElement();
                if (!isEmptyElement)
                {
                    // An empty element has no content, so the style is read only for a non-empty
                    // element.
                    _controlStyle.ReadXml(reader);
                }
            }
            if (!isEmptyElement)
            {
                reader.ReadEndElement();
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(xmlElementName);
            // Writing Name as an attribute lets ReadXml restore it before the nested style
            // content.
            writer.WriteAttributeString(xmlNameName, Name);
            if (ControlStyle != null)
            {
                ControlStyle.WriteXml(writer);
            }
            writer.WriteEndElement();// resourceControlStyle
        }

        #endregion
    }

    /// <summary>
    /// collection of ResourceControlStyles. To serialize and deserialize
    /// </summary>
    public class ResourceControlStyleCollection : List<ResourceControlStyle>, IControlStyleContext, IXmlSerializable
    {
        private const string xmlElementName = "ResourceControlStyleCollection";

        #region constructors
        public ResourceControlStyleCollection()
        { }
        #endregion
        #region methods

        /// <summary>
        /// A null or empty name gives false; otherwise any entry whose name matches, ignoring case,
        /// counts.
        /// </summary>
        public bool Exists(string controlStyleName)
        {
            return !string.IsNullOrEmpty(controlStyleName) &&
                Exists(cs => cs.Name.Equals(controlStyleName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Returns the style of the first entry whose name matches ignoring case, or null for an
        /// empty name or no match.
        /// </summary>
        public ControlStyle this[string controlStyleName]
        {
            get
            {
                if (!string.IsNullOrEmpty(controlStyleName))
                {
                    var rcs = Find(cs => cs.Name.Equals(controlStyleName, StringComparison.OrdinalIgnoreCase));
                    if (rcs != null)
                    {
                        return rcs.ControlStyle;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// add the controlstyles of a template to this collection.
        /// This is to keep track of them when saving to xml. This way,
        /// controlstyles are reusable.
        /// </summary>
        /// <param name="tw"></param>
        /// <param name="tti"></param>
        /// <param name="minPropertyCount"></param>
        /// <param name="apply">if true, the SetControlStyle method of all controls is called.</param>
        internal void InitFrom(TemplateWrapper tw, Dictionary<ControlKind, int> tti, int minPropertyCount = 2, bool apply = true)
        {
            // Placeholders are skipped, and so are styles with fewer than minPropertyCount
            // properties; the controls behind them are not given a style name.
            foreach (var control in tw.Template.GetControls())
            {
                if (!(control is Placeholder))
                {
                    var rcs = new ResourceControlStyle();
                    rcs.InitFrom(control);
                    if (rcs.ControlStyle.Count >= minPropertyCount)
                    {
                        // BinarySearch assumes the list is sorted by the comparer. A negative
                        // result is the complement of the insertion point: with styles A and C
                        // present and B not found, idx is -2 and ~idx puts B at index 1, which
                        // keeps the list sorted.
                        int idx = BinarySearch(rcs, ResourceControlStyleComparer.Instance);
                        string controlStyleName;
                        if (idx < 0)
                        {
                            // new one
                            int count = 0;
                            // tti carries the per-kind counters across calls, so names stay unique
                            // when several templates share one collection. If tti holds 2 for a
                            // kind, the new entry is named with the kind's text followed by 2, and
                            // the counter becomes 3.
                            if (tti.ContainsKey(control.Kind))
                                count = tti[control.Kind];
                            tti[control.Kind] = count + 1;
                            rcs.Name = string.Format("{0}{1}", control.Kind, count);
                            Insert(~idx, rcs);
                            controlStyleName = rcs.Name;
                        }
                        else
                        {
                            // An equal style already exists, so the control gets that entry's name
                            // and identical styles share one entry.
                            controlStyleName = this[idx].Name;
                        }
                        if (apply)
                        {
                            control.SetControlStyle(controlStyleName);
                        }
                    }
                }
            }

            // The template is reassigned through its property setter only when controls were given
            // style names.
            if (apply)
            {
                tw.Template = tw.Template;
            }
        }
        #endregion
        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Existing entries are cleared so that reading replaces the contents rather than
            // adding to them.
            Clear();
            if (reader.IsStartElement(xmlElementName))
            {
                // Taken before ReadStartElement, which moves the reader past the start tag.
                bool isEmptyElement = reader.IsEmptyElement;

                reader.ReadStartElement(xmlElementName);
                // Reads each consecutive ResourceControlStyle child and stops at the first node
                // that is not one; entries keep document order.
                while (ResourceControlStyle.ResourceControlStyleAhead(reader))
                {
                    ResourceControlStyle rcs = new ResourceControlStyle();
                    rcs.ReadXml(reader);
                    Add(rcs);
                }
                if (!isEmptyElement)
                {
                    reader.ReadEndElement();
                }
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            // Entries are written in list order, which is comparer order when the list was built
            // by InitFrom.
            writer.WriteStartElement(xmlElementName);

            foreach (var rcs in this)
            {
                rcs.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
        #endregion
    }
}
