/*
 * A list of fills looked up by their variable name. SetItem gets or creates a fill: an existing
 * fill with that name is returned unchanged, and otherwise an enumeration fill or a variable fill
 * is made, depending on the expression's type structure. XML reading does not create fills; it
 * reads into fills that are already present, matched by variable name. The collection therefore
 * has to be built with the same fills before ReadXml is called.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using Blaise = PritaNor.Blaise;
using Shared = PritaNor.Blaise.Shared.Collections;

using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Expressions;

using Routing = PritaNor.Blaise.Runtime.Routing;
using DataStructure = PritaNor.Blaise.Data.DataStructure;
using Data = PritaNor.Blaise.Data;
using Meta = PritaNor.Blaise.Meta.Runtime;
using Types = PritaNor.Blaise.Meta.Runtime.Types;
using ValueTypes = PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Runtime.Routing
{
    internal class ComputedFillCollection :
        Blaise.Shared.Collections.IdentifiableInterfaceCollection<
           Routing.ComputedFill, 
           Routing.IComputedFill>,
        Routing.IComputedFillCollection,
        System.Xml.Serialization.IXmlSerializable
    {
        private const string xmlElementName = "ComputedFillCollection";

        protected internal ComputedFillCollection()
            : base(new List<ComputedFill>())
        {
        }

        /// <summary>
        /// Returns null when no fill has that variable name.
        /// </summary>
        internal Routing.ComputedFill GetItem(string variableName)
        {
            int pos = IndexOf(variableName);
            if (pos >= 0)
            {
                return this.Items[pos];
            }
            return null;
        }

        /// <summary>
        /// The default name is the expression's text, the same default the ComputedFill constructor
        /// uses.
        /// </summary>
        internal Routing.ComputedFill SetItem(IExpression definition)
        {
            return SetItem(definition, definition.ToString());
        }

        internal Routing.ComputedFill SetItem(IExpression definition, string variableName)
        {
            // When the name is already present, the existing fill is returned even if its
            // definition differs from this one.
            int pos = IndexOf(variableName);
            if (pos < 0)
            {
                Routing.ComputedFill newEntry = null;
                if (definition.TypeName.TypeStructure == Types.TypeStructure.Enumeration)
                {
                    newEntry = new ComputedEnumerationFill(definition, variableName);
                }
                else
                {
                    newEntry = new ComputedVariableFill(definition, variableName);
                }
                if (newEntry != null)
                {
                    Add(newEntry);
                }
                return newEntry;
            }
            return this.Items[pos];
        }

        /// <summary>
        /// A null item is ignored. With checkIndex false the item is added even when a fill with
        /// the same variable name is already present.
        /// </summary>
        internal void Add(Routing.IComputedFill item, bool checkIndex)
        {
            if (item != null)
            {
                if (!checkIndex || IndexOf(item.VariableName) < 0)
                {
                    Add(item);
                }
            }
        }

        #region XMLSerializable Members
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // When the element is missing, the collection is left unchanged.
            if (reader.IsStartElement(xmlElementName))
            {
                bool isEmptyElement = reader.IsEmptyElement;

                reader.ReadStartElement();

                string variableName;

                while (ComputedFill.ComputedFillAhead(reader, out variableName))
                {
                    ComputedFill fill = GetItem(variableName);
                    if (fill != null)
                    {
                        fill.ReadXml(reader);
                    }
                    else throw new ArgumentException("No ComputedFill found for " + variableName);
                }
                if (!isEmptyElement)
                {
                    reader.ReadEndElement();
                }
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            // An empty collection writes nothing at all, and ReadXml accepts the missing element.
            if (Count > 0)
            {
                writer.WriteStartElement(xmlElementName);

                foreach (ComputedFill fill in this.Items)
                {
                    fill.WriteXml(writer);
                }

                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Lets callers check for the element, or skip it, without reading it into a collection.
        /// </summary>
        internal static bool IsComputedFillCollectionAhead(XmlReader reader)
        {
            return reader.IsStartElement(xmlElementName);
        }

        internal static bool Skip(XmlReader reader)
        {
            return DataStructure.XmlUtil.SkipElement(reader, xmlElementName);
        }
        #endregion
    }
}
