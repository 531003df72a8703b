/*
 * Implemented by items that contain fields, to return their first or last child field under the
 * given route settings.
 */
using PritaNor.Blaise.Data.DataStructure;

namespace PritaNor.Blaise.Runtime.Routing
    {
    public interface IDataFieldParent
        {
        IRouteDataField GetFirstChildField(IRouteSettings routeSettings);
        IRouteDataField GetLastChildField(IRouteSettings routeSettings);
        }
    }
