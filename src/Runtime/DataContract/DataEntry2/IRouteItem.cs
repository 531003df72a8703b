using PritaNor.Blaise.Runtime.DataContract.Rules;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
    /// <summary>
    /// This is the base for anything the route can reach. Rich fields inherit RouteStatus from it.
    /// </summary>
    public interface IRouteItem
    {
      /// <summary>
      /// The type is fully qualified because the Rules namespace is imported from two places. A
      /// short name could bind to the wrong type or be ambiguous.
      /// </summary>
      PritaNor.Blaise.Runtime.DataContract.Rules.RouteStatus RouteStatus { get; set; }
    }
}
