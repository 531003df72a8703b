/*
 * Route navigation for one element block of an array parallel; RouteArrayParallel.CreateParallel
 * builds one for each element block field. Like the defined and main parallels, every member
 * forwards to the block viewed as a RouteDataBlock, so behaviour is that block's and no state is
 * kept here.
 */
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Data.DataStructure;

namespace PritaNor.Blaise.Runtime.Routing.Parallels
{
    internal class RouteBlockParallel : BlockParallel, IRouteParallel
        {
        /// <summary>
        /// Receives a RouteBlockField and hands it to the base as a BlockField; a null from the
        /// creating as-cast passes through unchanged.
        /// </summary>
        internal RouteBlockParallel(RouteBlockField field)
            : base((BlockField)field)
            {
            }

        internal RouteDataBlock RouteBlock
            {
            // Null when Block is not a RouteDataBlock, in which case each navigation member throws
            // NullReferenceException.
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
            return RouteBlock.NextField(routeSettings, current, areRulesExecuted,false);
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
            // The cast selects the IDataFieldParent overload on the block, and throws
            // InvalidCastException if the object does not implement IDataFieldParent.
            return RouteBlock.IsAllowed(routeSettings, (IDataFieldParent)field, areRulesExecuted);
            }

        public bool IsAllowed(IRouteSettings routeSettings, IRouteGroup group, bool areRulesExecuted)
            {
            return RouteBlock.IsAllowed(routeSettings, (IDataFieldParent)group, areRulesExecuted);
            }

        /// <summary>
        /// Forwards allowLeaveParallel, which the two-argument LastField does not supply.
        /// </summary>
        public IRouteDataField LastField(IRouteSettings routeSettings, bool areRulesExecuted, bool allowLeaveParallel)
        {
        return RouteBlock.LastField(routeSettings, areRulesExecuted,allowLeaveParallel);
        }

        #endregion

        }

    }
