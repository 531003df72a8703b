using System;
using PritaNor.Blaise.Layout.Shared;
using System.ComponentModel;

namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>
    /// A collection of all error messages for a route object plus the first relevant error message.
    /// </summary>
    /// <remarks>
    /// The error messages may be relevant or not.
    /// </remarks>
    public abstract class ErrorCollectionBase : INotifyPropertyChanged
    {
        /// <summary>
        /// Returns the first error that is relevant.
        /// </summary>
        /// <param name="allowSuppressed">
        /// A value indicating whether a suppressed error should be returned.
        /// </param>
        /// <returns>The first error message that is relevant.</returns>        
        public abstract Error GetFirstRelevant(bool allowSuppressed);

        /// <summary>
        /// Gets the position of the error collection in a list of error collections.
        /// </summary>
        public int Index
        {
            // -1 means the collection has not been given a position in a list of error
            // collections.
            get
            {
                return this._index;
            }
            internal set
            {
                _index = value;
            }
        }


        /// <summary>
        /// Gets the first error message that is relevant.
        /// </summary>
        /// <remarks>
        /// The relevance is determined only on the basis of the answer status of the data value. It can be
        /// that the error pertains to another value that is the answer of another field, i.e. the first value
        /// is not answered and has a select. This needs to be established with the aid of the sets in the engine,.
        /// </remarks>        
        public Error FirstRelevant
        {
            get
            {
                // Suppressed errors are excluded, so everything built on FirstRelevant ignores
                // them.
                return GetFirstRelevant(allowSuppressed: false);
            }
        }

        /// <summary>
        /// Indicates whether the object has an error that is relevant.
        /// </summary>
        public bool IsRelevant
        {
            get
            {
                // This is false when every relevant error is suppressed.
                return FirstRelevant != null;
            }
        }

        /// <summary>
        /// The text that describes the relevant error/
        /// </summary>
        /// <remarks>
        /// This text will be an empty string if:
        /// The field has no errors
        /// The field has errors, but they are irrelevant;
        /// An error message is not provided.
        /// </remarks>
        public string Text
        {
            get
            {
                var e = FirstRelevant;
                // The result is empty when there is no unsuppressed relevant error or its text is
                // null or empty.
                return e != null && !String.IsNullOrEmpty(e.Text) ? e.Text : String.Empty;
            }
        }

        #region INotifyPropertyChanged Members
        /// <summary>
        /// Event triggered when a property of the collection changes.
        /// </summary>        
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        /// <summary>
        /// The default name is "Count". FieldIsVisited passes "FirstRelevant" instead.
        /// </summary>
        protected void NotifyChanged(string propertyName = "Count")
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private int _index = -1;
    }

}
