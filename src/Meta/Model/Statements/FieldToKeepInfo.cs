/*
 * Per-entry record held by FieldsToKeepList: whether the field's type is a block, whether that
 * block has import or transit parameters, and, for arrays with numeric bounds, the index ranges
 * still left.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.Model.Statements
{
    internal class FieldToKeepInfo
    {
        private List<IndexRange> _indices;
        private bool _hasImportOrTransitParameters;
        private bool _typeIsBlock;

        /// <summary>
        /// Used for plain fields and groups; Indices stays null here.
        /// </summary>
        internal FieldToKeepInfo(bool typeIsBlock, bool hasImportOrTransitParameters = false)
        {
            _typeIsBlock = typeIsBlock;
            _hasImportOrTransitParameters = hasImportOrTransitParameters;
        }

        /// <summary>
        /// Starts with one inclusive range, e.g. 1 and 10 give [1..10], later trimmed by
        /// MarkAlreadyKept.
        /// </summary>
        internal FieldToKeepInfo(bool typeIsBlock, bool hasImportOrTransitParameters, int minIndex, int maxIndex)
        {
            _typeIsBlock = typeIsBlock;
            _hasImportOrTransitParameters = hasImportOrTransitParameters;
            _indices = new List<IndexRange>();
            _indices.Add(new IndexRange() { MinIndex = minIndex, MaxIndex = maxIndex });
        }

        public bool TypeIsBlock
        {
            get { return _typeIsBlock; }
        }

        public bool HasImportOrTransitParameters
        {
            get { return _hasImportOrTransitParameters; }
        }

        public bool TypeIsBlockWithImportOrTransitParameters
        {
            get { return (_typeIsBlock && _hasImportOrTransitParameters); }
        }

        internal List<IndexRange> Indices
        {
            get { return _indices; }
        }
    }
}
