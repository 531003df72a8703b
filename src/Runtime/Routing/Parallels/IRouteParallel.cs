/*
 * Contract for walking the fields inside one parallel: the first, last, next and previous field,
 * and whether a field, block field or group is allowed. Each call takes the route settings and,
 * except FirstField, an areRulesExecuted flag. The block, main and primary key parallels implement
 * it.
 */
using System;
using PritaNor.Blaise.Data.DataStructure;

namespace PritaNor.Blaise.Runtime.Routing.Parallels
    {
    interface IRouteParallel
        {
        IRouteDataField FirstField(IRouteSettings routeSettings);
        IRouteDataField LastField(IRouteSettings routeSettings, Boolean areRulesExecuted);
        IRouteDataField NextField(IRouteSettings routeSettings, IRouteDataField current, Boolean areRulesExecuted);
        IRouteDataField PreviousField(IRouteSettings routeSettings, IRouteDataField current, Boolean areRulesExecuted);
        Boolean IsAllowed(IRouteSettings routeSettings, IRouteDataField field, Boolean areRulesExecuted);
        Boolean IsAllowed(IRouteSettings routeSettings, IRouteBlockField field, Boolean areRulesExecuted);
        Boolean IsAllowed(IRouteSettings routeSettings, IRouteGroup group, Boolean areRulesExecuted);
        IRouteDataField LastField(IRouteSettings routeSettings, bool areRulesExecuted, bool allowLeaveParallel);
        }
    }
