/*
 * Indexes fill collections by key: role collections by their role name, and category collections
 * by the code-and-role key from CategoryFillCollection.CodeRoleToKey. Both GetCollection overloads
 * return the collection stored under the key, or create and add one when none exists.
 */
using System;

using Blaise = PritaNor.Blaise;
using Shared = PritaNor.Blaise.Shared.Collections;

using Routing = PritaNor.Blaise.Runtime.Routing;

namespace PritaNor.Blaise.Runtime.Routing
{
    internal class ComputedFillCollectionDictionary :
        Shared.Collections.InterfaceCollection<
                   IdentifiableFillCollection, 
                   IComputedFillCollection>,
        IComputedFillCollectionDictionary
    {

        internal ComputedFillCollectionDictionary()
            : base(new IdentifiableFillCollectionCollection())
        {
        }

        internal IdentifiableFillCollectionCollection IndexedItems
        {
            get { return this.Items as IdentifiableFillCollectionCollection; }
        }

        #region IComputedFillCollectionDictionary Members

        /// <summary>
        /// The role is used as the key directly, which matches RoleFillCollection.Key.
        /// </summary>
        public int IndexOf(string role)
        {
            return IndexedItems.IndexOf(role);
        }

        /// <summary>
        /// Uses the role "Category", which gives the same key as an empty role; code 5 looks up
        /// "5Category".
        /// </summary>
        public int IndexOf(int code)
        {
            return IndexOf(code, "Category");
        }

        public int IndexOf(int code, string role)
        {
            string key = Routing.CategoryFillCollection.CodeRoleToKey(code, role);
            return IndexedItems.IndexOf(key);
        }
        #endregion

        #region internal methods
        /// <summary>
        /// Creates and adds an empty collection the first time a role is asked for, so later calls
        /// with that role return the same instance.
        /// </summary>
        internal RoleFillCollection GetCollection(string role)
        {
            int pos = IndexOf(role);
            if (pos < 0)
            {
                RoleFillCollection result = new RoleFillCollection(role);
                this.Add(result); ;
                return result;
            }
            return IndexedItems[pos] as RoleFillCollection;
        }

        /// <summary>
        /// Get-or-create keyed by CodeRoleToKey, so GetCollection(4, null) and GetCollection(4,
        /// "Category") return the same collection.
        /// </summary>
        internal CategoryFillCollection GetCollection(int code, string role)
        {
            int pos = IndexOf(code, role);
            if (pos < 0)
            {
                CategoryFillCollection result = new CategoryFillCollection(code, role);
                this.Add(result);
                return result;
            }
            return IndexedItems[pos] as CategoryFillCollection;
        }
        #endregion
    }
}
