using PritaNor.Blaise.Layout.Shared;
using System.Collections.Generic;

namespace PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions
{
  public abstract class GroupDefinition : RouteItemDefinition
  {
    List<RouteItemDefinition> _routeItems = new List<RouteItemDefinition>();
    string _typeName = string.Empty;

    protected GroupDefinition()
    {
      // Group is the default, so ShouldSerializeObjectStructure omits it.
      ObjectStructure = PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.ObjectStructure.Group;
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public ObjectStructure ObjectStructure { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string TypeName
    {
      get { return _typeName; }
      set { _typeName = value; }
    }

    public bool ShouldSerializeTypeName()
    {
      return !string.IsNullOrEmpty(TypeName);
    }

    public bool ShouldSerializeObjectStructure()
    {
      return ObjectStructure != ObjectStructure.Group;
    }

    /// <summary>
    /// The elements in a RouteItems element are nested in lists of the
    /// class from which they are derived. XML serialization uses runtime type discovery
    /// to determine which one we actually have. For that it must have a complete list
    /// of derived types.
    /// </summary>
    [System.Xml.Serialization.XmlArrayItemAttribute(typeof(PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.SectionGroupDefinition))]
    [System.Xml.Serialization.XmlArrayItemAttribute(typeof(PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.OtherSpecifyGroupDefinition))]
    [System.Xml.Serialization.XmlArrayItemAttribute(typeof(PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.RowGroupDefinition))]
    [System.Xml.Serialization.XmlArrayItemAttribute(typeof(PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.TableGroupDefinition))]
    [System.Xml.Serialization.XmlArrayItemAttribute(typeof(PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.FieldDefinition))]
    public List<RouteItemDefinition> RouteItems { get { return _routeItems; } }

    /// <summary>
    /// An empty list leaves no RouteItems element.
    /// </summary>
    public bool ShouldSerializeRouteItems()
    {
      return RouteItems.Count > 0;
    }
  }
}
