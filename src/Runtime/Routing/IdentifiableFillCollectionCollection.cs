/*
 * The keyed list that ComputedFillCollectionDictionary uses to store role and category fill
 * collections, which are found by their Key.
 */
using Blaise = PritaNor.Blaise;
using Shared = PritaNor.Blaise.Shared.Collections;

using Routing = PritaNor.Blaise.Runtime.Routing;


namespace PritaNor.Blaise.Runtime.Routing
{
    internal class IdentifiableFillCollectionCollection:
        Shared.Collections.IdentifiableCollection<Routing.IdentifiableFillCollection>
    {
        #region internal methods
        internal IdentifiableFillCollectionCollection() : base()
        {
        }
        #endregion
    }
}
