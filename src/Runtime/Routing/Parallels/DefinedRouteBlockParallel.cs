/*
 * Adapts a parallel defined on a block field to the route navigation contract. Every
 * IRouteParallel member forwards to the underlying block, viewed as a RouteDataBlock, so that
 * block's routing logic decides the first, last, next and previous fields and what is allowed. The
 * parallel keeps no routing state of its own; results depend only on the block and the settings
 * passed in.
 */
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Data.DataStructure;

namespace PritaNor.Blaise.Runtime.Routing.Parallels
{
    internal class DefinedRouteBlockParallel : DefinedBlockParallel, IRouteParallel
        {
        internal DefinedRouteBlockParallel(IParallelDefinition definition, RouteBlockField field)
            : base(definition, (BlockField)field)
            {
            }

        /// <summary>
        /// Uses an as-cast, so if the base Block is not a RouteDataBlock this is null and every
        /// navigation member below throws NullReferenceException.
        /// </summary>
        internal RouteDataBlock RouteBlock
            {
            get { return this.Block as RouteDataBlock; }
            }

        #region Implementation of IRouteParallel

        public IRouteDataField FirstField(IRouteSettings routeSettings)
            {
            return RouteBlock.GetFirstField(routeSettings);
            }

        public IRouteDataField LastField(IRouteSettings routeSettings, bool areRulesExecuted)
            {
            return RouteBlock.LastField(routeSettings, areRulesExecuted);
            }

        public IRouteDataField NextField(IRouteSettings routeSettings, IRouteDataField current, bool areRulesExecuted)
            {
            // The block's NextField takes a fourth flag, passed as false here, as the block and
            // main parallels also do.
            return RouteBlock.NextField(routeSettings, current, areRulesExecuted, false);
            }

        public IRouteDataField PreviousField(IRouteSettings routeSettings, IRouteDataField current, bool areRulesExecuted)
            {
            return RouteBlock.PreviousField(routeSettings, current, areRulesExecuted);
            }

        public bool IsAllowed(IRouteSettings routeSettings, IRouteDataField field, bool areRulesExecuted)
            {
            return RouteBlock.IsAllowed(routeSettings, field, areRulesExecuted);
            }

        public bool IsAllowed(IRouteSettings routeSettings, IRouteBlockField field, bool areRulesExecuted)
            {
            // The explicit cast selects the block's IDataFieldParent overload instead of the
            // data-field one, and throws InvalidCastException if the field object does not
            // implement IDataFieldParent.
            return RouteBlock.IsAllowed(routeSettings, (IDataFieldParent)field, areRulesExecuted);
            }

        public bool IsAllowed(IRouteSettings routeSettings, IRouteGroup group, bool areRulesExecuted)
            {
            return RouteBlock.IsAllowed(routeSettings, (IDataFieldParent)group, areRulesExecuted);
            }

        /// <summary>
        /// Unlike the two-argument LastField, this forwards allowLeaveParallel to the block.
        /// </summary>
        public IRouteDataField LastField(IRouteSettings routeSettings, bool areRulesExecuted, bool allowLeaveParallel)
        {
        return RouteBlock.LastField(routeSettings, areRulesExecuted, allowLeaveParallel);
        }

        #endregion


        }
    }
