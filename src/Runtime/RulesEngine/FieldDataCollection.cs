/*
 * Keeps field data in insertion order together with a name index that ignores case, and reads and
 * writes the data as a "Fields" XML element. Every item goes through AddItem, which appends it to
 * the list and stores its list position under its name. GetField can therefore find a field by
 * name without scanning, while enumeration follows the list. ReadXml replaces all contents, and
 * the parameterless XML methods use the BlaiseApiService format.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Meta.ValueTypes;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Runtime.RulesEngine
{
    internal class FieldDataCollection<T, IT> : IEnumerable<IT>, IXmlSerializable
        where T : FieldData, IT, new()
        where IT : IFieldData
    {
        /// <summary>
        /// This holds the items, and the positions stored in _keys index into it. Here only Clear
        /// and AddItem change it, which keeps the two in step.
        /// </summary>
        internal InterfaceCollection<T, IT> _list;
        /// <summary>
        /// Maps each field name, ignoring case, to its position in _list.
        /// </summary>
        private Hashtable _keys;

        internal FieldDataCollection()
        {
            _list = new InterfaceCollection<T, IT>(new List<T>());
            _keys = new Hashtable(StringComparer.OrdinalIgnoreCase);
        }

        public void Clear()
        {
            _list.Clear();
            _keys.Clear();
        }

        public IT Add(string name, DataType datatype)
        {
            T item = new T();
            item.Name = name;
            item.SetDataType(datatype);
            AddItem(item);
            return item;
        }

        private void AddItem(T item)
        {
            _list.Add(item);
            // Names must be unique ignoring case: a name already present makes Hashtable.Add throw
            // ArgumentException, after the item has already been appended to the list.
            _keys.Add(item.Name, _list.Count - 1);
        }

        #region IXmlSerializable Members

        public bool ContainsData
        {
            get { return _list.Count > 0; }
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        internal void ReadXml(XmlReader reader, XmlDataFormat format)
        {
            // Existing fields are dropped first, even when no Fields element follows.
            Clear();
            if (reader.IsStartElement("Fields"))
            {
                // This is read before ReadStartElement because an empty <Fields/> has no end tag
                // to consume.
                bool isEmptyElement = reader.IsEmptyElement;
                reader.ReadStartElement();
                while (reader.IsStartElement("Field"))
                {
                    T item = new T();
                    if (item != null)
                    {
                        // Each item reads its own Field element and must move the reader past it,
                        // or this loop would never end.
                        item.ReadXml(reader, format);
                        AddItem(item);
                    }
                    else
                    {
                        reader.ReadStartElement();
                    }
                }

                if (!isEmptyElement)
                {
                    reader.ReadEndElement();
                }
            }
        }

        public void ReadXml(XmlReader reader)
        {
            ReadXml(reader, XmlDataFormat.BlaiseApiService);
        }

        internal void WriteXml(XmlWriter writer, XmlDataFormat format)
        {
            writer.WriteStartElement("Fields");
            foreach (T item in _list.Items)
            {
                item.WriteXml(writer, format);
            }
            writer.WriteEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            WriteXml(writer, XmlDataFormat.BlaiseApiService);
        }

        #endregion

        #region IEnumerable<T> Members

        public void Assign(IEnumerable<IFieldData> data)
        {
            foreach (IFieldData item in data)
            {
                // Each source field becomes a new field with the same name and data type, and then
                // its value is copied in. Nothing is cleared first, so a name that is already
                // present throws.
                Add(item.Name, item.Value.DataType).Value.Assign(item.Value);
            }
        }

        public IT GetField(string name)
        {
            // Hashtable returns null for a missing key, so an unknown name gives default(IT).
            object index = _keys[name];
            if (index == null)
            {
                return default(IT);
            }
            else
            {
                return _list[(int)index];
            }
        }

        public IEnumerator<IT> GetEnumerator()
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
    }
}
