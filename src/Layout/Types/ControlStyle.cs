using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.Types
{
  /// <summary>
  /// A ControlStyle is a  list of PropertyStyles
  /// </summary>
  public class ControlStyle : IXmlSerializable, IControlStyle, IHasPropertyNames, IEnumerable<PropertyStyle>
	{
		internal const string elementName = "ControlStyle";

		/// <summary>
		/// The list is kept sorted by name with PropertyStyleNameComparer, so that the name indexer
		/// can use binary search.
		/// </summary>
		List<PropertyStyle> _list;

		/// <summary>
		/// Create instance
		/// </summary>
		public ControlStyle()
		{
			_list = new List<PropertyStyle>();
		}

    /// <summary>
    /// Index by number
    /// </summary>
    /// <param name="index">Index</param>
    /// <returns>PropertyStyle at index position</returns>
    public PropertyStyle this[int index]
		{
			get { return _list[index]; }
		}

    /// <summary>
    /// Index by property name
    /// </summary>
    /// <param name="name">Property name</param>
    /// <returns>PropertyStyle for property with given name.
    /// Null if no PropertyStyle could be found for given name.</returns>
		public PropertyStyle this[string name]
		{
			get
			{
				// The probe carries only the name. The search relies on the list being in name
				// order.
				int index = _list.BinarySearch(new PropertyStyle{Name=name}, PropertyStyleNameComparer.Instance); 
				if(0 <= index)
				{
					return this[index];
				}
				return null;
			}
		}
		/// <summary>
		/// Number of properties
		/// </summary>
		public int Count
		{
			get { return _list.Count; }
		}

		#region IXmlSerializable Members

    /// <summary>
    /// XmlSerializable GetSchema()
    /// </summary>
    /// <returns>null</returns>
		public XmlSchema GetSchema()
		{
			return null;
		}

    /// <summary>
    /// Add PropertyStyle
    /// </summary>
    /// <param name="item">PropertyStyle</param>
		public void Add(PropertyStyle item)
		{
			// Styles that are not relevant are dropped. A second style with an existing name is
			// ignored, so the first one stays.
			if (item.IsRelevant)
			{
				int index = _list.BinarySearch(item, PropertyStyleNameComparer.Instance);
				if (0 > index)
				{
					_list.Insert(~index, item);
				}
			}
		}


    /// <summary>
    /// XmlSerialize ReadXml()
    /// </summary>
    /// <param name="reader">Serialization XmlReader</param>
		public void ReadXml(XmlReader reader)
		{
			// This must be read before ReadStartElement moves past the element. An empty
			// <ControlStyle/> has no end element to read.
			bool isEmpty = reader.IsEmptyElement; // (1)	(see comment below)

			reader.ReadStartElement(elementName);
			_list.Clear();

			while ( PropertyStyle.PropertyStyleAhead(reader) )
			{
				PropertyStyle ps = new PropertyStyle();
				ps.ReadXml(reader);
				// Items are appended in document order without Add, so lookup by name relies on
				// the XML being in name order, as WriteXml writes it.
				_list.Add(ps);
			}
			if (false == isEmpty)	// (1) .Net 2.0: fix empty element read
			{
				reader.ReadEndElement();
			}
		}
    /// <summary>
    /// XmlSerializable WriteXml()
    /// </summary>
    /// <param name="writer">Serialization XmlWriter</param>
		public void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement(elementName);

			foreach (PropertyStyle ps in _list)
			{
				if (ps.IsRelevant)
				{
					ps.WriteXml(writer);
				}
			}

			writer.WriteEndElement();
		}

		#endregion

		#region IHasPropertyNames Members
    /// <summary>
    /// Enumerate contained property names
    /// </summary>
		public IEnumerable<string> PropertyNames
		{
			// ConvertAll returns a new list, so later changes to this style do not show in it.
			get { return _list.ConvertAll( ps => ps.Name); }
		}
		#endregion

		#region IControlStyle Members
    /// <summary>
    /// Initialize propertystyles for controls, that are not contained in the current Control Style
    /// </summary>
    /// <param name="propertyOwner">The PropertiesObject that is to be syled</param>
		public void InitFrom(PropertiesObject propertyOwner)
		{
			if (null != propertyOwner)
			{
				foreach (Property prop in propertyOwner.Properties)
				{
					if (PropertyStyle.CanInitFrom(prop))
					{
						PropertyStyle ps = new PropertyStyle();
						ps.InitFrom(prop);
						// Add skips names already present, so styles that are already here keep
						// their values.
						Add(ps);
					}
				}
			}
		}
		#endregion

		#region IEnumerable<PropertyStyle> Members

    /// <summary>
    /// IEnumerable for use in foreach loop
    /// </summary>
    /// <returns></returns>
		public IEnumerator<PropertyStyle> GetEnumerator()
		{
			return _list.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _list.GetEnumerator();
		}

		#endregion

    /// <summary>
    /// Apply another style (with indirections) to get an absolute controlstyle
    /// values are overwritten with any applicable values of ControlStyle
    /// </summary>
    /// <param name="style">style reference value</param>
    /// <returns>absolute control style</returns>
		public ControlStyle ApplyStyle(Style style)
		{
			ControlStyle result = new ControlStyle();
			foreach (PropertyStyle ps in this)
			{
				PropertyStyle clone = ps.ApplyStyle(style);
				// Only results of kind Value are kept, which makes the result hold no
				// indirections. Null results are dropped.
				if (null != clone && clone.Kind == PropertyStyleKind.Value)
					result.Add(clone);
			}
			return result;
		}
	}
}
