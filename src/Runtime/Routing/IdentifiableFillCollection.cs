/*
 * Base for fill collections that carry their own key, so that they can be kept in an
 * IdentifiableFillCollectionCollection. Subclasses define Key, and SetKey throws, so a key is
 * fixed once the collection is built.
 */
using System;

using Blaise = PritaNor.Blaise;
using Shared = PritaNor.Blaise.Shared.Collections;

using Meta = PritaNor.Blaise.Meta;
using Routing = PritaNor.Blaise.Runtime.Routing;

namespace PritaNor.Blaise.Runtime.Routing
{
    internal abstract class IdentifiableFillCollection : ComputedFillCollection,
        Shared.Collections.IIdentifiableObject
    {
        protected internal IdentifiableFillCollection()
            : base()
        {
        }

        #region IIdentifiableObject Members
        public abstract string Key
        {
            get;
        }
        public void SetKey(string value)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
