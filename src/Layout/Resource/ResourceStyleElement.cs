/*
 * Holds a named style element together with its type name and a Type resolved from that name
 * through Style.GetFullTypeName and Style.GetType. The Type is recomputed whenever TypeName is set
 * and in the two-argument constructor, but not in the parameterless one. Clone and Equals work on
 * all three values.
 */
namespace PritaNor.Blaise.Layout.Resource
{
  using System;
  using System.Xml.Serialization;
  using PritaNor.Blaise.Layout.Controls;
  using PritaNor.Blaise.Layout.Shared;
  using PritaNor.Blaise.Layout.Types;

  public class ResourceStyleElement
  {
    private string _name;
    private string _typeName;

    private Type _type;

    /// <summary>
    /// Runtime only: To support locking the entry of this object in the UI.
    /// </summary>
    [XmlIgnore]
    public ResourceStatus Status { get; set; }

    /// <summary>
    /// Runtime only: To support associated runtime object in the UI.
    /// </summary>
    [XmlIgnore]
    public object Tag { get; set; }

    #region Constructors

    public ResourceStyleElement()
    {
      _name = "";
      _typeName = "";
      _type = null;

      Status = ResourceStatus.None;
    }

    public ResourceStyleElement(string name, string typeName)
    {
      _name = name;
      _typeName = typeName;
      // Resolves the Type once at construction. The parameterless constructor leaves it null until
      // TypeName is set.
      _type = Style.GetType(Style.GetFullTypeName(typeName));

      Status = ResourceStatus.None;
    }

    public ResourceStyleElement Clone()
    {
      ResourceStyleElement target = new ResourceStyleElement();
      target.Name = this.Name;
      target.TypeName = this.TypeName;
      // Assigned after TypeName, whose setter has already resolved a Type, so the source's Type
      // value is what the clone ends up with.
      target.Type = this.Type;

      target.Status = ResourceStatus.New;
      return target;
    }
    #endregion Constructors

    #region overrides
    /// <summary>
    /// Equality needs matching name, type name and resolved Type. The string comparisons are
    /// case-sensitive.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (obj is ResourceStyleElement)
      {
        ResourceStyleElement resourceStyleElement = obj as ResourceStyleElement;
        return resourceStyleElement.Name == this.Name &&
               resourceStyleElement.TypeName == this.TypeName &&
               resourceStyleElement.Type == this.Type;
      }
      return false;
    }
    #endregion overrides

    #region properties
    public string Name
    {
      get { return _name; }
      set { _name = value; }
    }

    /// <summary>
    /// Setting Type directly is not checked against TypeName; the next TypeName assignment
    /// recomputes it.
    /// </summary>
    public Type Type
    {
      get { return _type; }
      set { _type = value; }
    }

    public string TypeName
    {
      get { return _typeName; }
      set
      {
        _typeName = value;
        _type = Style.GetType(Style.GetFullTypeName(_typeName));
      }
    }
    #endregion properties
  }
}
