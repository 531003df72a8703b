using System;
using System.Collections;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Meta.Runtime;

namespace PritaNor.Blaise.Data.DataStructure
{
    /// <summary>
    /// Return the list of RunTime data objects Name, Value and Status
    /// </summary>
    /// <remarks>This is the Composite collection in the composite pattern</remarks>
    
    public class NamedFieldCollection : FieldCollection
    {
        private Hashtable _indexedNames;

        internal NamedFieldCollection()
            : this(false)
        {
        }

        internal NamedFieldCollection(bool createMissingItems)
            : base(createMissingItems)
        {
            // Names are matched ignoring case, so "Age" and "AGE" are the same field.
            this._indexedNames = new Hashtable(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Gets the hash key.
        /// </summary>
        /// <param name="item">The item.</param>
        internal virtual string GetKey(Field item)
        {
            return item.FullName;
        }

        /// <summary>
        /// Adds a field to the list and returns the index.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>The index item was added on</returns>
        internal override int AddField(Field item)
        {
            int index = base.AddField(item);
            // Hashtable.Add throws when the key already exists, leaving the field in the base list
            // but not in the name map.
            this._indexedNames.Add(GetKey(item), index);
            return index;
        }


        #region INamedFieldCollection Members

        public int IndexOf(string fieldName)
        {
            // An unknown name yields null from the Hashtable, reported as -1; a null name throws
            // ArgumentNullException.
            object result = this._indexedNames[fieldName];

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
            base.Clear();

            _indexedNames.Clear();

        }
    }
}
