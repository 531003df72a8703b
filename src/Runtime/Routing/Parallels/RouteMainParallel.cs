/*
 * Route navigation for a record's main parallel, built from a RouteDataRecord. Each member
 * forwards to the main block, viewed as a RouteDataBlock, with the same delegation as the block
 * parallels; the settings and the areRulesExecuted flag pass straight through.
 */
using PritaNor.Blaise.Data.DataStructure;

namespace PritaNor.Blaise.Runtime.Routing.Parallels 
    {
    internal class RouteMainParallel : MainParallel, IRouteParallel
        {
        internal RouteMainParallel(RouteDataRecord record)
            : base(record)
            {
            }

        internal RouteDataBlock RouteBlock
            {
            // Null when Block is not a RouteDataBlock, and then every member below throws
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
            // The fourth NextField flag is passed as false, matching the block parallels.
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
            // The cast picks the block's IDataFieldParent overload and throws InvalidCastException
            // if the object does not implement IDataFieldParent.
            return RouteBlock.IsAllowed(routeSettings, (IDataFieldParent)field, areRulesExecuted);
            }

        public bool IsAllowed(IRouteSettings routeSettings, IRouteGroup group, bool areRulesExecuted)
            {
            return RouteBlock.IsAllowed(routeSettings, (IDataFieldParent)group, areRulesExecuted);
            }

        public IRouteDataField LastField(IRouteSettings routeSettings, bool areRulesExecuted, bool allowLeaveParallel)
        {
        // Forwards allowLeaveParallel to the block's three-argument LastField.
        return RouteBlock.LastField(routeSettings, areRulesExecuted,allowLeaveParallel);
        }

        #endregion

        }
    }
