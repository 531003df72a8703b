using PritaNor.Blaise.Data.DataStructure;

namespace PritaNor.Blaise.Runtime.Routing
    {
    /// <summary>
    /// A block field of a route data record; it is entered through its first or last child field.
    /// </summary>
    public interface IRouteBlockField : IBlockField, IRouteField, IDataEntryRouteItem, IDataFieldParent
        {
        bool IsParallel { get; }
        }
    }
