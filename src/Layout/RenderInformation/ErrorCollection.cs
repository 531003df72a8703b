using System;
using System.Collections.Generic;
using PritaNor.Blaise.Layout.Shared;
using System.Collections;

namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>
    /// An collection of all error/signal messages for a field plus the first relevant error message.
    /// </summary>
    /// <remarks>
    /// The error messages may be relevant or not.
    /// </remarks>
    public class ErrorCollection : ErrorCollectionBase , IEnumerable<Error>
    {
        /// <summary>
        /// Called when the field has been visited.
        /// </summary>
        internal void FieldIsVisited()
        {
            // FirstRelevant skips suppressed errors, so a field whose only relevant errors are
            // suppressed raises nothing here.
            Error firstRelevantError = FirstRelevant;
            if (firstRelevantError != null)
            {
                // Range checks are left out of this notification.
                if (firstRelevantError.ErrorKind != ErrorKind.RangeCheck)
                {
                    this.NotifyChanged("FirstRelevant");
                }
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="field"></param>
        internal ErrorCollection(DataField field)
        {
            _field = field;
            _field.DataValue.Changed += DataValue_Changed;
            // create the list after the subscription to the event
            _list = new List<Error>();
        }

        void DataValue_Changed(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            //range check needs to be removed if this is not relevant anymore
            // other checks are removed in the PropertyDefinitionEvaluator
            if (this.Count > 0)
            {
                // Only the entry at index 0 is examined. A range check at any other position is
                // not removed here.
                ErrorKind kind = this[0].ErrorKind;
                if (kind == ErrorKind.RangeCheck)
                {
                    // The range check is dropped once the value is back in range, and RemoveAt
                    // then raises a change.
                    if (!_field.DataValue.IsOutOfRange)
                    {
                        // remove it
                        this.RemoveAt(0);
                    }
                }

            }
        }

        /// <summary>
        /// Returns an item by its name.
        /// </summary>
        /// <param name="name">The name of the error to return</param>
        /// <returns>The error with the specified name.</returns>
        public Error GetByName(string name)
        {
            foreach (Error error in this)
            {
                // The name comparison is exact and case-sensitive, unlike the case-insensitive
                // lookup in CheckCollection. The first match is returned.
                if (error.Name == name)
                {
                    return error;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first error that is relevant.
        /// </summary>
        /// <param name="allowSuppressed">
        /// A value indicating whether a suppressed error should be returned.
        /// </param>
        /// <returns>The first error message that is relevant.</returns>        
        public override Error GetFirstRelevant(bool allowSuppressed)
        {
            Error result = null;
            // List order sets priority. A relevant but suppressed error is passed over and the
            // scan continues to later errors.
            for (int i = 0; (i < this.Count) && (result == null); i++)
            {
                if (this[i].IsRelevant)
                {
                    if (allowSuppressed || (!this[i].IsSuppressed))
                    {
                        result = this[i];
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Updates the suppressed state of a related error.
        /// </summary>
        /// <remarks>
        /// This method should only be invoked when a check has been changed.
        /// </remarks>
        /// <param name="check">The updated check.</param>
        internal void UpdateSuppressed(UpdateCheck check)
        {
            foreach (Error error in this)
            {
                // The match is case-sensitive, and only the first error with the check's name gets
                // the new suppressed state.
                if (error.Name == check.Name)
                {
                    error.IsSuppressed = check.IsSuppressed;
                    break;
                }
            }
        }
        
        /// <summary>
        /// Returns the number of items of the collection.
        /// </summary>
        public int Count
        {
            get { return _list.Count; }
        }

        /// <summary>
        /// Returns an item at a particular position in the collection.
        /// </summary>
        [DisallowInExpression]
        public Error this[int index]
        {
            get { return _list[index]; }
        }

        /// <summary>
        /// Removes all items from the collection.
        /// </summary>
        public void Clear()
        {
            // The notification is raised only when there was something to clear.
            bool changed = Count > 0;
            _list.Clear();
            if (changed)
            {
                NotifyChanged();
            }
        }

        /// <summary>
        /// Adds an item to the collection.
        /// </summary>
        /// <param name="item">
        /// The item to add to the collection.
        /// </param>
        public void Add(Error item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            // assure that the field is set before adding it to the collection
            item.Field = _field;
            _list.Add(item);
            // Each Add raises one "Count" change.
            this.NotifyChanged("Count");
        }

        /// <summary>
        /// Removes the item at a particular position from the collection.
        /// </summary>
        /// <param name="index"></param>
        public void RemoveAt(int index)
        {
            // List.RemoveAt throws for an out-of-range index before any notification is raised.
            bool changed = Count > index;            
            _list.RemoveAt(index);
            if (changed)
            {
                NotifyChanged();
            }
        }

        /// <summary>
        /// Inserts an item at a position in the collection.
        /// </summary>
        /// <param name="index">The index of the position to insert the item at</param>
        /// <param name="item">The item to insert into the collection</param>
        public void Insert(int index, Error item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            // assure that the field is set before inserting it into the collection
            item.Field = _field;

            _list.Insert(index, item);
            // Each Insert raises one "Count" change.
            this.NotifyChanged("Count");
        }
        
        #region IEnumerable<Error> Members
        /// <summary>
        /// Returns an enumerator that iterates through the items of the collection.
        /// </summary>
        /// <returns>An enumerator that iterates through the items of the collection.</returns>
        public IEnumerator<Error> GetEnumerator()
        {
            return _list.GetEnumerator();
        }
        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Returns an enumerator that iterates through the items of the collection.
        /// </summary>
        /// <returns>An enumerator that iterates through the items of the collection.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable)_list).GetEnumerator();
        }
        #endregion

        /// <summary>
        /// The field to which the errors pertain.
        /// </summary>    
        private DataField _field;
        
        /// <summary>
        /// The internal list of Error elements.
        /// </summary>        
        private List<Error> _list;
    }
}
