using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Shared.Collections
{
    /// <summary>
    /// Describes a basic implementation of a collection of serializable objects.
    /// </summary>
    /// <typeparam name="T">The specific type of objects this collection holds</typeparam>
    /// <typeparam name="IT">The interface type of the specific objects this collection holds</typeparam>
    public abstract class SerializableObjectCollection<T, IT> : SerializableObject, IEnumerable<IT> where T : SerializableObject, IT
    {
        #region Private Fields (1)

        private InterfaceCollection<T, IT> _list;

        #endregion Private Fields

        #region Constructors (2)

        /// <summary>
        /// Initializes a new instance of the SerializableObjectCollection class.
        /// </summary>
        protected SerializableObjectCollection() : this(new List<T>())
        {
        }

        /// <summary>
        /// Initializes a new instance of the SerializableObjectCollection class.
        /// </summary>
        /// <param name="list">The specific list of objects</param>
        protected SerializableObjectCollection(IList<T> list)
        {
            _list = new InterfaceCollection<T, IT>(list);
        }

        #endregion Constructors

        #region Properties (2)

        /// <summary>
        /// Gets the Interface type collection that encapsulates the items.
        /// </summary>
        protected InterfaceCollection<T, IT> InterfaceCollection
        {
            get { return _list; }
        }

        /// <summary>
        /// Gets the items directly.
        /// </summary>
        protected IList<T> Items
        {
            get { return InterfaceCollection.Items; }
        }
        #endregion Properties

        #region Methods (11)

        // Public Methods (7) 

        /// <summary>
        /// Allows for access to the items by index.
        /// </summary>
        /// <param name="index">The index</param>
        /// <returns>The interface type item at the given index</returns>
        public IT this[int index]
        {
            // Only code in the class hierarchy or assembly can set items; the interface wrapper
            // silently ignores values that are not a T.
            protected internal set
            {
                _list[index] = value;
            }
            get 
            {
                return _list[index];
            }
        }

        /// <summary>
        /// Adds an item to the collection.
        /// </summary>
        /// <param name="item">The item to add</param>
        public virtual void Add(IT item)
        {
            // Items that are not a T are dropped silently by the interface wrapper.
            _list.Add(item);
        }

        /// <summary>
        /// Clears the collection.
        /// </summary>
        public virtual void Clear()
        {
            _list.Clear();
        }

        /// <summary>
        /// Gets the item count.
        /// </summary>
        public int Count
        {
            get { return _list.Count; }
        }

        /// <summary>
        /// Gets a new strongly typed enumerator.
        /// </summary>
        /// <returns>The enumerator</returns>
        public IEnumerator<IT> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        /// <summary>
        /// Gets a new generic enumerator.
        /// </summary>
        /// <returns>The enumerator</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable)_list).GetEnumerator();
        }

        // Protected Methods (4) 

        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            // no default support for attributes
        }

        /// <summary>
        /// Writes the items of the collection to the underlying stream.
        /// </summary>
        /// <param name="writer">The stream to which to write</param>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            foreach (T def in _list.Items)
            {
                def.WriteXml(writer);
            }
        }

        protected override void ReadXmlAttributes(XmlReader reader)
        {
            // no default support for attributes
        }

        /// <summary>
        /// Reads the xmldata from the underlying stream.
        /// </summary>
        /// <param name="reader">The stream to read</param>
        /// <exception cref="System.Xml.XmlException">May occur if stream is badly structured.</exception>
        protected override void ReadXmlElements(XmlReader reader)
        {
            T def;
            do
            {
                // The subclass returns null when no further item element follows, which ends the
                // loop.
                def= GetNextItem(reader);
                if (def != null)
                {
                    // The item reads its own element, attributes and children, which leaves the
                    // reader on the next sibling.
                    def.ReadXmlContent(reader);
                    this.Add(def);
                }
            }while(def != null);
        }

        /// <summary>
        /// Serializes the collection to another stream.
        /// </summary>
        /// <param name="writer">The stream to write to</param>
        /// <exception cref="System.Xml.XmlException">May occur if the object is invalid for serialization or used stream mis-behaves</exception>
        public override void WriteXml(XmlWriter writer)
        {
            // An empty collection writes nothing, not even its wrapper element, so reading it back
            // must treat the element as optional.
            if (this.Count > 0)
                base.WriteXml(writer);
        }

        /// <summary>
        /// Reads the xmldata from the stream.
        /// </summary>
        /// <param name="reader">The stream to read</param>
        /// <param name="isOptional">Wether the xml data is optional or not</param>
        /// <returns>True if the xml data was readable by this instance, otherwise false</returns>
        /// <exception cref="System.Xml.XmlException">If the stream is incorrectly readable</exception>
        public override bool ReadXml(System.Xml.XmlReader reader, bool isOptional)
        {
            // The collection is cleared before reading, so when the element is absent the
            // collection ends up empty, not as it was.
            this.Clear();
            return base.ReadXml(reader, isOptional);
        }

        /// <summary>
        /// Reads or awaits a next item in the stream.
        /// </summary>
        /// <param name="reader">The stream from which to read, it is allowed to wait for an item</param>
        /// <remarks>Callback method to call for each expected item in a stream of collection</remarks>
        protected abstract T GetNextItem(XmlReader reader);

        /// <summary>
        /// Reads the xmldata from the stream. 
        /// </summary>
        /// <param name="reader">The stream to read from</param>
        /// <exception cref="System.Xml.XmlException">If the stream is badly structured.</exception>
        public override void ReadXml(System.Xml.XmlReader reader)
        {
            // Reading as optional matches WriteXml, which leaves out empty collections entirely.
            ReadXml(reader, true);
        }
        #endregion Methods
    }
}
