namespace PritaNor.Blaise.Data.DataStructure
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Xml;
    using PritaNor.Blaise.Meta.Runtime;
    using PritaNor.Blaise.Meta.Runtime.Expressions;

    /// <summary>
    /// Implements <see cref="ICheckCollection"/>.
    /// </summary>
    public class CheckCollection : ICheckCollection
    {
        #region fields
        private IList<Check> _checks;
        private bool _createMissingItems;
        private int _minIndex;
        private bool _hasMaxIndex;
        private int _maxIndex;
        private CheckEnumerator _enumerator;
        private int? _baseCheckCount;
        #endregion

        #region property
        protected internal string ElementName
        {
            get { return xmlElementName; }
        }
        #endregion

        #region xml stuff
        private const string xmlElementName = "Checks";
        #endregion

        #region ctors
        protected internal CheckCollection(bool createMissingItems)
        {
            _checks = new List<Check>();
            // Indexes count from 0 unless SetMinIndex moves the start.
            _minIndex = 0;
            _createMissingItems = createMissingItems;
            _enumerator = new CheckEnumerator(this, createMissingItems);
            // The count starts at 0 so that AddCheck can sum the definition counts; it becomes
            // null once any of them is unknown.
            _baseCheckCount = 0;
        }
        #endregion

        #region methods
        // methods associated with the construction process
        internal void SetMaxIndex(int value)
        {
            _maxIndex = value;
            _hasMaxIndex = true;
        }

        internal void SetMinIndex(int value)
        {
            _minIndex = value;
            // The shared enumerator's position depends on the minimum index, so it is rewound to
            // the new start.
            GetEnumerator().Reset();
        }

        internal int MinIndex
        {
            get { return _minIndex; }
        }

        internal bool HasMaxIndex
        {
            get { return _hasMaxIndex; }
        }

        internal int MaxIndex
        {
            get { return _maxIndex; }
        }

        /// <summary>
        /// Get check item by index.
        /// </summary>
        /// <param name="index">Index of the item to get, counted from the minimum index.</param>
        /// <param name="allowCreate">If true, then a missing check item will be created, otherwise null is returned.</param>
        /// <returns>Check item or null if it does not exist and allowCreate is false.</returns>
        protected internal virtual ICheck GetCheck(int index, bool allowCreate)
        {
            // The list is zero-based while callers pass indexes from the minimum, e.g. minimum 1
            // and index 3 reads slot 2.
            int internalIndex = index - _minIndex;

            // allowCreate is not used here; an index outside the stored checks always gives null.
            if ((internalIndex >= 0) && (internalIndex < _checks.Count))
            {
                return _checks[internalIndex]; // and we're done
            }
            return null; // stop
        }
        #endregion

        protected internal int Count
        {
            get { return _checks.Count; }
        }

        /// <summary>
        /// Get data item by index.
        /// </summary>
        /// <param name="index">Index of the item to get, counted from the minimum index.</param>
        /// <returns>Instance of the specified field type.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if the index is out of range.</exception>
        public ICheck this[int index]
        {
            get
            {
                // The range check happens first; an index inside the bounds but not stored still
                // throws below.
                if ((index < _minIndex) || ((_hasMaxIndex) && (index > _maxIndex)))
                {
                    throw new ArgumentOutOfRangeException("Index out of range");
                }

                ICheck result = GetCheck(index, _createMissingItems);

                if (result == null)
                {
                    throw new ArgumentOutOfRangeException("Index out of range");
                }
                return result;
            }
        }

        public virtual void Clear()
        {
            _checks.Clear();
            GetEnumerator().Reset();
            // An empty collection's base count is known again and starts back at 0.
            _baseCheckCount = 0;
        }


        /// <summary>
        /// Adds a check
        /// </summary>
        /// <remarks>
        /// This bypasses the minimum and maximum index.
        /// </remarks>
        internal virtual int AddCheck(Check item)
        {
            _checks.Add(item);

            // Once either count is null it stays null until Clear, since any unknown count makes
            // the total unknown.
            if (item.Definition.BaseCheckCount != null && BaseCheckCount != null)
            {
                _baseCheckCount += item.Definition.BaseCheckCount;
            }
            else
            {
                _baseCheckCount = null;
            }

            // The returned position is zero-based in the list, not offset by the minimum index.
            return _checks.Count - 1;
        }

        /// <summary>
        /// The total number of checks used by successive instances
        /// of this collection, if they all have the same definition.
        /// </summary>
        protected internal int? BaseCheckCount
        {
            get
            {
                return _baseCheckCount;
            }
        }

        #region Xml

        public IEnumerator<ICheck> GetCreatedItems()
        {
            // A fresh enumerator is returned, so enumerating here does not disturb the shared one
            // from GetEnumerator.
            return new CheckEnumerator(this, false);
        }


        /// <summary>
        /// Clears the data in all created checks.
        /// </summary>
        public void ClearData()
        {
            IEnumerator<ICheck> checks = GetCreatedItems();
            checks.Reset();
            while (checks.MoveNext())
            {
                (checks.Current as Check).ClearData();
            }
        }

        /// <summary>
        /// Serializes the contents of the instance to Xml in the format used by Blaise.
        /// </summary>
        public void WriteXml(XmlWriter writer, XmlRecordWriteMode mode)
        {
            // The Checks envelope is only written in hierarchical mode, and never for an empty
            // collection.
            bool writeEnvelope = mode == XmlRecordWriteMode.HierarchicalRecord && Count > 0;

            if (writeEnvelope)
            {
                writer.WriteStartElement(ElementName);
            }
            if (Count > 0)
            {
                IEnumerator<ICheck> checks = this.GetCreatedItems();
                checks.Reset();
                while (checks.MoveNext())
                {
                    checks.Current.WriteXml(writer, mode);
                }
            }
            if (writeEnvelope)
            {
                writer.WriteEndElement();
            }
        }
        #endregion

        #region IEnumerable
        public IEnumerator<ICheck> GetEnumerator()
        {
            // Every call returns the same shared enumerator rewound to the start, so two loops
            // over one collection at the same time interfere.
            _enumerator.Reset();
            return _enumerator;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            // Unlike the generic overload, this one does not rewind the enumerator.
            return _enumerator as IEnumerator;
        }
        #endregion

        public IEnumerable<IBaseCheck> GetBaseChecks()
        {
            return new BaseCheckEnumerable(GetEnumerator());
        }
    }

    internal class CheckEnumerator : IEnumerator<ICheck>
    {
        private CheckCollection _parent;
        private int _currentCheckIndex;
        private bool _createMissingItems;

        internal CheckEnumerator(CheckCollection parent, bool createMissingItems)
        {
            _parent = parent;
            _createMissingItems = createMissingItems;
            Reset();
        }

        #region IEnumerator<ICheck> Members

        public ICheck Current
        {
            // Current never creates an item; a position past the end gives null.
            get { return _parent.GetCheck(_currentCheckIndex, false); }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
        }

        #endregion

        #region IEnumerator Members

        object IEnumerator.Current
        {
            get { return Current; }
        }

        internal int CurrentCheckIndex
        {
            get { return _currentCheckIndex; }
        }

        public bool MoveNext()
        {
            _currentCheckIndex++;
            // Enumeration stops at the first index with no stored check.
            return (_parent.GetCheck(_currentCheckIndex, _createMissingItems) != null);
        }

        public void Reset()
        {
            // Starts one before the minimum, so the first MoveNext lands on the minimum index.
            _currentCheckIndex = _parent.MinIndex - 1;
        }

        #endregion

    }
}
