/*
 * A check that also exposes its computed fills, both as a flat list and as a role and code
 * dictionary.
 */
using PritaNor.Blaise.Data.DataStructure;

namespace PritaNor.Blaise.Runtime.Routing
    {
    public interface IRouteBaseCheck : IBaseCheck
        {
        IComputedFillCollection Fills { get; }
        IComputedFillCollectionDictionary FillsDictionary { get; }
        }
    }
