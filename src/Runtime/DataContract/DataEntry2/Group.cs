/*
 * Defines serializable route-item groups, each under its own contract namespace. Each class
 * derives from one route-item type and holds an array of that same type, so a group can contain
 * nested groups and form a tree. Every class exposes its children through the shared IGroup view
 * via GetRouteItems.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
  [DataContract(Namespace = "http://www.blaise.com/dataentry/2013/03")]
  public class Group : RouteItem, IGroup
  {
    [DataMember]
      public string Name { get; set; }

      [DataMember]
      public RouteItem[] RouteItems { get; set; } 

    /// <summary>
    /// Returns the array itself as IEnumerable&lt;IRouteItem&gt; through array covariance: no copy
    /// is made, and a null RouteItems comes back as null.
    /// </summary>
    public IEnumerable<IRouteItem> GetRouteItems()
    {
      return RouteItems;
    }
  }

  /// <summary>
  /// Same shape as Group, but its children must be RouteItem2, so it nests only with items of that
  /// route-item family.
  /// </summary>
  [DataContract(Namespace = "http://www.blaise.com/dataentry/2013/09")]
  public class Group2 : RouteItem2, IGroup
  {
    [DataMember]
    public string Name { get; set; }

    [DataMember]
    public RouteItem2[] RouteItems { get; set; } 

    public IEnumerable<IRouteItem> GetRouteItems()
    {
      return RouteItems;
    }
  }

  [DataContract(Namespace = "http://www.blaise.com/dataentry/2015/06")]
  public class Group3 : RouteItem3, IGroup
  {
    [DataMember]
    public string Name { get; set; }

    [DataMember]
    public RouteItem3[] RouteItems { get; set; } 

    public IEnumerable<IRouteItem> GetRouteItems()
    {
      return RouteItems;
    }
  }

  [DataContract(Namespace = "http://www.blaise.com/dataentry/2015/11")]
  public class Group201511 : RouteItem201511, IGroup, IHasRouteItems201511
  {
    [DataMember]
    public string Name { get; set; }

    [DataMember]
    public RouteItem201511[] RouteItems { get; set; } 

    public IEnumerable<IRouteItem> GetRouteItems()
    {
      return RouteItems;
    }
  }

  [DataContract(Namespace = "http://www.blaise.com/dataentry/2016/03")]
  public class Group201603 : RouteItem201603, IGroup, IHasRouteItems201603
  {
    [DataMember]
    public string Name { get; set; }

    [DataMember]
    public RouteItem201603[] RouteItems { get; set; } 

    public IEnumerable<IRouteItem> GetRouteItems()
    {
      return RouteItems;
    }
  }

  [DataContract(Namespace = "http://www.blaise.com/dataentry/2016/06")]
  public class Group201606 : RouteItem201606, IGroup, IHasRouteItems201606
  {
    [DataMember]
    public string Name { get; set; }

    [DataMember]
    public RouteItem201606[] RouteItems { get; set; } 

    public IEnumerable<IRouteItem> GetRouteItems()
    {
      return RouteItems;
    }
  }
}
