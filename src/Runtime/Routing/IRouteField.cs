using PritaNor.Blaise.Data.DataStructure;

namespace PritaNor.Blaise.Runtime.Routing
    {
    /// <summary>
    /// A field of a route data record: a data field, a block field or an array field.
    /// </summary>
    public interface IRouteField : IField
        {
        }
    }
