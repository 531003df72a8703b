/*
 * Keyed list of per-mode route path sets, identified by mode name and backed by an initially empty
 * List.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Model
{
    internal class ModeAtomicRoutePathsCollection :
       IdentifiableInterfaceCollection<ModeAtomicRoutePaths, IModeAtomicRoutePaths>,
       IModeAtomicRoutePathsCollection
    {
        internal ModeAtomicRoutePathsCollection()
            : base(new List<ModeAtomicRoutePaths>())
        { }
    }
}
