/*
 * Array parallel whose element parallels are built as route-aware block parallels.
 */
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Data.DataStructure;

namespace PritaNor.Blaise.Runtime.Routing.Parallels
{
    internal class RouteArrayParallel : ArrayParallel
        {
        internal RouteArrayParallel(IParallelDefinition definition, RouteArrayField field)
            : base(definition, field)
            {
            }

        /// <summary>
        /// The as-cast passes null to RouteBlockParallel when the element field is not a
        /// RouteBlockField.
        /// </summary>
        protected internal override BlockParallel CreateParallel(BlockField field)
            {
            return new RouteBlockParallel(field as RouteBlockField);
            }
        }
    }
