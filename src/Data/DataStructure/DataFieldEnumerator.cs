/*
 * Flattens a tree of fields into a sequence of data fields. Every enumerator handed out by
 * DataFieldEnumerable resets and advances the same source enumerator. A field that is not an
 * IDataField is descended through a child enumerator. A block field is descended through its
 * Fields, and any other field is taken as a field collection. The child's data fields are yielded
 * before the outer walk goes on. getAll selects GetAllDataFields over GetDataFields and also
 * descends into blocks without children.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Data.DataStructure
{
    /// <summary>
    /// Hands out a fresh enumerator on every GetEnumerator call, so each walk starts anew.
    /// </summary>
    internal class DataFieldEnumerable : IEnumerable<IDataField>
    {
        private IEnumerator<IField> _source;
        private bool _getAll;

        internal DataFieldEnumerable(IEnumerator<IField> enumerator, bool getAll)
        {
            _source = enumerator;
            _getAll = getAll;
        }

        #region IEnumerable<IDataField> Members

        public IEnumerator<IDataField> GetEnumerator()
        {
            return new DataFieldEnumerator(_source, _getAll);
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }

    internal class DataFieldEnumerator : IEnumerator<IDataField>
    {
        #region Private fields
        private IEnumerator<IField> _enumerator;
        /// <summary>
        /// Non-null while a nested collection is being walked. Current then reads from it instead
        /// of the outer enumerator.
        /// </summary>
        private IEnumerator<IDataField> _childEnumerator;
        private bool _getAll;
        #endregion

        internal DataFieldEnumerator(IEnumerator<IField> enumerator, bool getAll)
        {
            _enumerator = enumerator;
            _getAll = getAll;
            // Resetting the shared source makes each new enumerator start before its first field.
            _enumerator.Reset();
            _childEnumerator = null;
        }


        #region IEnumerator<IField> Members

        public IDataField Current
        {
            get
            {
                if (_childEnumerator != null)
                    return _childEnumerator.Current;

                // Null when the outer current field is not a data field. MoveToNextDataField uses
                // this null to spot containers.
                return _enumerator.Current as IDataField;
            }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            _enumerator.Dispose();
        }

        #endregion

        #region IEnumerator Members

        object IEnumerator.Current
        {
            get { return Current; }
        }

        private IField CurrentField
        {
            get { return _enumerator.Current; }
        }

        private bool MoveToNextChild()
        {
            bool result = _childEnumerator.MoveNext();

            // Dropping the exhausted child makes the next step fall through to the outer
            // enumerator.
            if (!result)
                _childEnumerator = null;
            
            return result;
        }

        private bool MoveToNextDataField()
        {
            bool moved = false;

            // move on in child
            if (_childEnumerator != null)
                moved = MoveToNextChild();
                        
            // move on in upper level
            if (!moved)
            {
                moved = _enumerator.MoveNext();

                // is current not a datafield?
                if (moved && Current == null)
                {
                    // when only needed set childenumerator
                    IBlockField blockField = CurrentField as IBlockField;
                    if (blockField != null)
                    {
                        if (blockField.HasChildren || _getAll)
                            SetFieldCollection(blockField.Fields);
                    }
                    else
                        SetFieldCollection(CurrentField as IFieldCollection);

                    // next without leave public method
                    return MoveToNextDataField();
                }
            }

            return moved;
        }

        private void SetFieldCollection(IFieldCollection fields)
        {
            // getAll picks GetAllDataFields, otherwise GetDataFields, matching the flag passed
            // down from the outer walk.
            _childEnumerator = _getAll ? fields.GetAllDataFields().GetEnumerator() : fields.GetDataFields().GetEnumerator();
        }


        public bool MoveNext()
        {
            return MoveToNextDataField();
        }

        public void Reset()
        {
            _enumerator.Reset();
        }

        #endregion
    }
}
