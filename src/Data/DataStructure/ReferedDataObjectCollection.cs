using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Data.DataStructure
{
    /// <summary>
    /// Base class for collections that refer to objects being part of a blockinstance.
    /// </summary>
    /// <typeparam name="T">The concrete item type in the collection.</typeparam>
    /// <typeparam name="IT">The interface type that the items implement.</typeparam>
    public abstract class ReferedDataObjectCollection<T, IT> : IEnumerable<IT>, IXmlSerializable where T : ReferedDataObject, IT
    {
        private IdentifiableInterfaceCollection<T, IT> _collection;

        protected internal abstract DataBlock ParentBlock { get; }

        protected internal abstract string ElementName { get; }

        protected abstract bool IsElementAhead(XmlReader reader);

        protected abstract T CreateItem();

        protected ReferedDataObjectCollection()
        {
            _collection = new IdentifiableInterfaceCollection<T, IT>(new List<T>());
        }

        internal bool AddNewItem(T item)
        {
            // Uniqueness is by name; a null item or one with a duplicate name is rejected and
            // false is returned.
            if ((item != null) && (_collection.IndexOf(item.Name) < 0))
            {
                _collection.Add(item);
                return true;
            }

            return false;
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        protected internal void Clear()
        {
            _collection.Clear();
        }

        protected internal virtual void Add(T item)
        {
            _collection.Add(item);
        }

        protected internal void RemoveAt(int index)
        {
            _collection.RemoveAt(index);
        }

        public void ReadXml(XmlReader reader)
        {
            // Existing items are discarded even when the element is absent, so missing XML yields
            // an empty collection.
            Clear();
            if (reader.IsStartElement(ElementName))
            {
                var isEmptyElement = reader.IsEmptyElement;
                reader.ReadStartElement();
                if (!isEmptyElement)
                {
                    // Each item's ReadXml must consume its own element, or this loop never
                    // advances.
                    while (IsElementAhead(reader))
                    {
                        var item = CreateItem();
                        item.ReadXml(reader);
                        // Add is virtual and, unlike AddNewItem, does not reject duplicate names
                        // read from XML.
                        Add(item);
                    }

                    reader.ReadEndElement();
                }
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            // An empty collection writes no element, which ReadXml reads back as empty.
            if (this.Count > 0)
            {
                writer.WriteStartElement(ElementName);
                foreach (var item in _collection)
                {
                    ((T)item).WriteXml(writer);
                }

                writer.WriteEndElement();
            }
        }

        // IEnumerable implementation.
        public IEnumerator<IT> GetEnumerator()
        {
            return _collection.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _collection.GetEnumerator();
        }

        /// <summary>
        /// Gets the number of objects in the collection.
        /// </summary>
        public int Count
        {
            get { return _collection.Count; }
        }

        /// <summary>
        /// Gets the object at the index specified.
        /// </summary>
        public IT this[int index]
        {
            get { return _collection[index]; }
        }

        /// <summary>
        /// Gets the index of a data object with the specified qualified local name. If no data object has this name, -1 is returned.
        /// </summary>
        /// <param name="name">The name of the data object.</param>
        /// <returns>Returns the index of the data object with this local name, or -1 if no such object exists in this collection.</returns>
        public int IndexOf(string name)
        {
            return (_collection.IndexOf(name));
        }
    }
}
