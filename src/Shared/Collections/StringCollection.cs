/*
 * Holds an ordered list of strings, searched without regard to case, and serializes it to XML
 * through the SerializableObject base, one Item element per entry. Writing an empty list emits
 * nothing, and reading elements replaces the contents.
 */
using System;
using System.Collections.Generic;
using System.Xml;


namespace PritaNor.Blaise.Shared.Collections
{
	public class StringCollection : SerializableObject, IStringCollection
	{
		private List<string> _list;

		public StringCollection()
		{
			_list = new List<string>();
		}

		const string xmlItem = "Item";

		public void Add(string value)
		{
			_list.Add(value);
		}

		public void Clear()
		{
			_list.Clear();
		}

		/// <summary>
		/// Linear scan using ordinal case-insensitive comparison that returns the first match, so
		/// with "abc" and "ABC" both stored, either lookup gives the lower index; no match gives
		/// -1.
		/// </summary>
		public int IndexOf(string value)
		{
			// This must match the Contains method, otherwise results from IndexOf won't be usable with the indexer.
			for (int i = 0; i < this.Count; i++)
			{
				if (StringComparer.OrdinalIgnoreCase.Equals(this[i], value))
				{
					return i;
				}
			}

		    return -1;
		}

		public bool Contains(string value)
		{
		    return (IndexOf(value) > -1);
		}

		#region IEnumerable<string> Implementation

		public string this[int index]
		{
			get { return _list[index]; }
		}

		public int Count
		{
			get { return _list.Count; }
		}

		public IEnumerator<string> GetEnumerator()
		{
			return _list.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return _list.GetEnumerator();
		}

		#endregion

		#region SerializableObject Implementation

		protected override string XmlStartElementName
		{
			get { return "StringCollection"; }
		}

		protected override void WriteXmlAttributes(System.Xml.XmlWriter writer)
		{
		}

		protected override void ReadXmlAttributes(System.Xml.XmlReader reader)
		{
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			foreach (string s in this)
			{
				writer.WriteElementString(xmlItem, s);
			}
		}

		/// <summary>
		/// An empty collection writes no element at all, not even its start element.
		/// </summary>
		public override void WriteXml(System.Xml.XmlWriter writer)
		{
			if (Count > 0)
			{
				base.WriteXml(writer);
			}
		}

		public override void ReadXml(System.Xml.XmlReader reader)
		{
			base.ReadXml(reader, true);
		}

		protected override void ReadXmlElements(XmlReader reader)
		{
			// Clearing first makes a read replace the contents rather than append to them.
			_list.Clear();

			// Reading stops at the first element not named Item.
			while (reader.IsStartElement(xmlItem))
			{
				Add(reader.ReadElementString());
			}
		}

		#endregion
	}
}
