using System.Collections.Generic;

namespace PritaNor.Blaise.Shared.Collections
{
    /// <summary>
    /// Describes an interface wrapper to a collection implementing both <see cref="ICollection{T}"/> and <see cref="IIdentifiableObject"/>
    /// </summary>
    /// <typeparam name="T">The concrete underlying definition type</typeparam>
    /// <typeparam name="IT">The interface of the definition type</typeparam>
    public class IdentifiableInterfaceCollection<T, IT> : InterfaceCollection<T, IT>, IReplaceKey where T : class, IT, IIdentifiableObject
    {
        #region Constructors (2)

        /// <summary>
        /// Initializes a new instance of the IdentifiableInterfaceCollection class.
        /// </summary>
        /// <param name="list">The underlying <see cref="IdentifiableCollection{T}"/></param>
        public IdentifiableInterfaceCollection(IList<T> list) : base(new IdentifiableCollection<T>(list))
        {
        }

        /// <summary>
        /// Initializes a new instance of the IdentifiableInterfaceCollection class.
        /// </summary>
        /// <param name="list">The underlying <see cref="IdentifiableCollection{T}"/></param>
        /// <param name="allowEmptyKey">Set to true if empty keys are allowed</param>
        public IdentifiableInterfaceCollection(IList<T> list, bool allowEmptyKey)
            : base(new IdentifiableCollection<T>(list, allowEmptyKey))
        {
        }

        #endregion Constructors

        #region Properties (1)

        /// <summary>
        /// Gets the <see cref="IdentifiableCollection{T}"/>.
        /// </summary>
        public IdentifiableCollection<T> IdentifiableItems
        {
            // The base class always wraps an IdentifiableCollection built in the constructors, so
            // this cast never gives null.
            get { return Items as IdentifiableCollection<T>; }
        }

        #endregion Properties

        #region Methods (2)

        /// <summary>
        /// Replaces a key in the collection.
        /// </summary>
        /// <param name="oldKey">Old key</param>
        /// <param name="newKey">New key</param>
        /// <returns>True if the key was found and replaced</returns>
        public bool ReplaceKey(string oldKey, string newKey)
        {
            // Key changes go through the identifiable list so that its key index stays correct.
            return IdentifiableItems.ReplaceKey(oldKey, newKey);
        }

        /// <summary>
        /// Gets the index by identification.
        /// </summary>
        /// <param name="key">Identification on which the index is searched. Null always results in -1</param>
        /// <returns>The index if the item is found otherwise -1.</returns>
        public virtual int IndexOf(string key)
        {
            return IdentifiableItems.IndexOf(key);
        }

        #endregion Methods
    }
}
