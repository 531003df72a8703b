namespace PritaNor.Blaise.Data.DataStructure
{
    using System;
    using System.Collections;
    using PritaNor.Blaise.Shared.Collections;

    /// <summary>
    /// An indexable collection of named checks.
    /// </summary>
    public class NamedCheckCollection : CheckCollection
    {
        #region Fields

        private Hashtable _indexedNames;
        private Hashtable _indexedErrorIdents;

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="NamedCheckCollection"/> class.
        /// </summary>
        internal NamedCheckCollection()
            : this(false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NamedCheckCollection"/> class.
        /// </summary>
        /// <param name="createMissingItems">if set to <c>true</c> creates items in ItemCollection
        /// that are not in the CheckCollection.</param>
        internal NamedCheckCollection(bool createMissingItems)
            : base(createMissingItems)
        {
            this._indexedNames = new Hashtable(StringComparer.OrdinalIgnoreCase);
            this._indexedErrorIdents = new Hashtable(StringComparer.OrdinalIgnoreCase);
        }

        #endregion

        #region CheckCollection overrides

        /// <summary>
        /// Adds a check to the list and returns the index.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>The index item was added on</returns>
        internal override int AddCheck(Check item)
        {
            // The check is added to the base list first so its index can be stored in both name
            // maps.
            int result = base.AddCheck(item);
            if (!string.IsNullOrEmpty(item.FullName))
            {
                // Hashtable.Add throws on a duplicate key, so two checks whose full names differ
                // only in case cannot both be added, and the same holds for error idents.
                this._indexedNames.Add(item.FullName, result);
            }

            IBaseCheck baseCheck = item as IBaseCheck;

            if (baseCheck != null && !string.IsNullOrEmpty(baseCheck.ErrorIdent))
            {
                _indexedErrorIdents.Add(baseCheck.ErrorIdent, result);
            }

            return result;
        }



        #endregion

        #region INamedCheckCollection Members

        public int IndexOf(string checkName)
        {
            object result;

            // Error idents and names are looked up in separate maps; which one is chosen depends
            // only on the shape of the given string.
            if (BaseCheck.IsErrorIdent(checkName))
            {
                result = this._indexedErrorIdents[checkName];
            }
            else
            {
                result = this._indexedNames[checkName];
            }

            if (result == null)
            {

                return -1;
            }

            return (int)result;
        }


        #endregion

        /// <summary>
        /// Remove all elements from the collection
        /// </summary>
        public override void Clear()
        {
            // Both maps are cleared with the list so stored indices never point at removed checks.
            base.Clear();
            this._indexedNames.Clear();
            this._indexedErrorIdents.Clear();
        }
    }
}
