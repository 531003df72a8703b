/*
 * Keeps the elements of an array local, created on demand by ArrayLocal.CreateLocal and stored at
 * position index minus MinIndex, with an optional upper bound set by SetMaxIndex. GetLocal extends
 * the list up to a requested index, and the indexer throws for indices out of range or that cannot
 * be created. Both enumerators walk indices upward from MinIndex through GetLocal, so walking can
 * create further locals. The walk ends at the first index GetLocal cannot supply. WriteXml writes
 * each element in turn, and ReadXml fills positions in document order and then trims any stored
 * items beyond those read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Data.DataStructure
{
    internal class LocalCollection : ILocalCollection
    {
        #region Static

        private const string xmlElementName = "LocalCollection";

        #endregion

        /// <summary>
        /// Factory for new elements; a null result from CreateLocal stops further growth.
        /// </summary>
        private ArrayLocal _localCreator;

        /// <summary>
        /// Position 0 holds the element for index _minIndex. Growth is sequential, so there are no
        /// gaps.
        /// </summary>
        private IList<Local> _locals;

        /// <summary>
        /// Lowest valid index; starts at 0 and is changed only by SetMinIndex.
        /// </summary>
        private int _minIndex;

        /// <summary>
        /// While false, no upper bound applies to indices.
        /// </summary>
        private bool _hasMaxIndex;

        private int _maxIndex;

        /// <summary>
        /// Single instance returned by every GetEnumerator call.
        /// </summary>
        private LocalEnumerator _enumerator;

        internal LocalCollection(ArrayLocal localCreator)
        {
            _localCreator = localCreator;
            _locals = new List<Local>();
            _minIndex = 0;
            _enumerator = new LocalEnumerator(this);
        }

        internal Local GetLocal(int index)
        {
            // Example: with _minIndex 1, index 3 gives storeNo 2, the third stored item.
            int storeNo = index - _minIndex;
            Local result = null;

            if (storeNo >= 0 && storeNo < _locals.Count)
            {
                return _locals[storeNo];
            }
            else
            {
                // Growth happens only within bounds. Example: with _minIndex 1, two items stored
                // and index 4, the loop appends until Count is 4, when Count - 1 + 1 equals 4. It
                // stops early if the creator returns null, and it returns the last item created or
                // null.
                if (index >= _minIndex && (!_hasMaxIndex || index <= _maxIndex))
                {
                    do
                    {
                        result = CreateNextLocal(index);
                    } while (result != null && _locals.Count - 1 + _minIndex < index);
                }
            }

            return result;
        }

        internal Local CreateNextLocal(int index)
        {
            Local result = _localCreator.CreateLocal(index);

            if (result != null)
            {
                // Appended at the end; positions match indices only because GetLocal calls this in
                // order.
                AddLocal(result);
            }
            return result;
        }

        #region ILocalCollection Members

        public Local this[int index]
        {
            get
            {
                // Bounds are checked before any growth. A null from GetLocal, when the creator
                // cannot make the element, throws the same exception.
                if (index < _minIndex || (_hasMaxIndex && index > _maxIndex))
                {
                    throw new ArgumentOutOfRangeException("Index out of range");
                }

                Local field = GetLocal(index);

                if (field != null)
                {
                    return field;
                }

                throw new ArgumentOutOfRangeException("Index out of range");
            }
        }

        #endregion

        internal void SetMaxIndex(int value)
        {
            _maxIndex = value;

            _hasMaxIndex = true;
        }

        internal void SetMinIndex(int value)
        {
            // Existing items keep their positions and so map to new indices. The shared enumerator
            // is rewound because its start depends on MinIndex.
            _minIndex = value;

            GetEnumerator().Reset();
        }

        internal int MinIndex
        {
            get
            {
                return _minIndex;
            }
        }

        internal int AddLocal(Local item)
        {
            _locals.Add(item);

            // Returns the storage position, not the index.
            return _locals.Count - 1;
        }

        public IEnumerator<Local> GetCreatedItems()
        {
            return new LocalEnumerator(this);
        }

        /// <summary>
        /// Always returns the same shared enumerator instance, rewound to the start, so two loops
        /// over this collection at the same time interfere; GetCreatedItems gives an independent one.
        /// </summary>
        public IEnumerator<Local> GetEnumerator()
        {
            _enumerator.Reset();
            return _enumerator;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return (System.Collections.IEnumerator)this.GetEnumerator();
        }

        internal int Count
        {
            get
            {
                return _locals.Count;
            }
        }

        #region Read/Write XML
        public void WriteXml(XmlWriter writer)
        {
            // Nothing is written when no items are stored, so the reader later finds no element
            // and clears the collection.
            if (this.Count > 0)
            {

                writer.WriteStartElement(xmlElementName);

                // A separate enumerator, so the shared one is not disturbed. It advances through
                // GetLocal until that returns null, which can call the creator for indices past
                // those already stored.
                IEnumerator<Local> enumerator = this.GetCreatedItems();

                enumerator.Reset();

                while (enumerator.MoveNext())
                {
                    Local field = enumerator.Current;

                    field.WriteXml(writer);

                }

                writer.WriteEndElement();
            }
        }

        protected internal void ReadXml(XmlReader reader)
        {
            string name;
            // Counts the Local elements read; element n goes to index _minIndex + n.
            int index = 0;
            if (reader.IsStartElement(xmlElementName))
            {
                bool isEmptyElement = reader.IsEmptyElement;
                reader.ReadStartElement();

                if (!isEmptyElement)
                {
                    while (Local.IsLocalAhead(reader, out name))
                    {
                        // GetLocal creates elements as needed, so the stored count reaches the
                        // number of elements in the XML.
                        Local local = this.GetLocal(this._minIndex + index);

                        local.ReadXml(reader);

                        index++;
                    }

                    reader.ReadEndElement();
                }
            }


            // Drops stored items the XML did not contain. Example: with 5 stored and 3 read,
            // positions 4 and 3 are removed, leaving 3. With a missing or empty element,
            // everything is cleared.
            if (index < this.Count)
            {
                if (index == 0)
                {
                    _locals.Clear();
                }
                else
                {
                    while (Count > index)
                    {
                        _locals.RemoveAt(this.Count - 1);
                    }
                }
            }
        }

        #endregion

    }

    internal class LocalEnumerator : IEnumerator<Local>
    {
        private LocalCollection _parent;

        /// <summary>
        /// Index of the current element, not its position; it is MinIndex - 1 before the first
        /// MoveNext.
        /// </summary>
        private int _currentLocalIndex;

        internal LocalEnumerator(LocalCollection parent)
        {
            _parent = parent;
            Reset();
        }

        #region IEnumerator<Local> Members

        public Local Current
        {
            get
            {
                // Calls GetLocal on every read, so reading Current can create the element if it is
                // not yet stored.
                return _parent.GetLocal(_currentLocalIndex);
            }
        }

  
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
        }

        #endregion

        #region IEnumerator Members

        object System.Collections.IEnumerator.Current
        {
            get
            {
                return this.Current;
            }
        }

        public bool MoveNext()
        {
            this._currentLocalIndex++;
            // Moving forward may create the next element; the walk ends at the first index
            // GetLocal cannot supply.
            return _parent.GetLocal(_currentLocalIndex) != null;
        }

        public void Reset()
        {
            // Set one below MinIndex so the first MoveNext lands on MinIndex.
            this._currentLocalIndex = _parent.MinIndex - 1;
        }

        #endregion
    }
}
