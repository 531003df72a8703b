using PritaNor.Blaise.Data.DataStructure;

namespace PritaNor.Blaise.Runtime.Routing
    {
    /// <summary>
    /// An array field of a route data record.
    /// </summary>
    public interface IRouteArrayField : IArrayField, IRouteField
        {
        }
    }
