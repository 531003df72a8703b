/*
 * A record's parallels collection that makes the base collection build route-aware parallels.
 * Defined block parallels become DefinedRouteBlockParallel, and array parallels become
 * RouteArrayParallel, whose elements in turn are RouteBlockParallel. It also reports whether any
 * of these parallels sits on a block whose local route status is Keep.
 */
using System;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.DataValues;

namespace PritaNor.Blaise.Runtime.Routing.Parallels
    {
    internal class RouteParallelCollection : ParallelCollection
        {
        internal RouteParallelCollection(RouteDataRecord record)
            : base(record)
            {
            }

        protected internal override DefinedBlockParallel CreateBlockParallel(IParallelDefinition definition, BlockField field)
            {
            // The as-cast hands null to the constructor when the field is not a RouteBlockField.
            return new DefinedRouteBlockParallel(definition, field as RouteBlockField);
            }

        protected internal override ArrayParallel CreateArrayParallel(IParallelDefinition definition, ArrayField field)
            {
            return new RouteArrayParallel(definition, field as RouteArrayField);
            }

        /// <summary>
        /// Becomes true as soon as one defined block parallel, or one element of an array parallel,
        /// is a route block field locally marked Keep; other parallel types in the collection are
        /// not examined.
        /// </summary>
        internal bool HasKeepBlockParallel
            {
            get
                {
                foreach (IDefinedParallel parallel in this)
                    {
                    DefinedRouteBlockParallel blockParallel = parallel as DefinedRouteBlockParallel;
                    if (blockParallel != null)
                        {
                        if (IsLocalKeepField(blockParallel.Field))
                            return true;
                        }
                    else
                        {
                        RouteArrayParallel routeArrayParallel = parallel as RouteArrayParallel;
                        if (routeArrayParallel != null)
                            {
                            // Element indexes are checked inclusively from MinIndex to MaxIndex,
                            // so with MinIndex 1 and MaxIndex 3, elements 1, 2 and 3 are tested;
                            // without a MaxIndex the array counts as keep and no element is
                            // examined.
                            if (routeArrayParallel.MaxIndex != null)
                                {
                                for (int index = routeArrayParallel.MinIndex; index <= routeArrayParallel.MaxIndex.Value; index++)
                                    {
                                    if (IsLocalKeepField(routeArrayParallel[index].Field))
                                        return true;
                                    }
                                }
                            else
                                return true;
                            }
                        }
                    }
                return false;
                }
            }

        /// <summary>
        /// Anything that is not a RouteBlockField, including null, is never a keep field; only its
        /// LocalRouteStatus is compared with Keep.
        /// </summary>
        private static Boolean IsLocalKeepField(IBlockField field)
            {
            RouteBlockField routeBlock = field as RouteBlockField;
            return (routeBlock != null && routeBlock.LocalRouteStatus == PritaNor.Blaise.Data.DataStructure.RouteStatus.Keep);
            }
        }
    }
