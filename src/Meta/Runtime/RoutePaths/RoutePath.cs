/*
 * Represents one field step of a route: a local field-name expression, an askable flag and a set
 * of used-method flags. A path is filled either by Init from a model atomic path or by reading
 * XML. The owning collection assigns its Index and Parent, and Previous, Next and CompareTo are
 * all computed from that position. UsedMethods is stored in XML as comma-separated enum names,
 * written by ToXml and parsed back by FromXml. UpdateChecksum adds the field name and the flags to
 * a running checksum.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Expressions;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime.RoutePaths
{
  /// <summary>
  /// Represents a single field in a route path.
  /// </summary>
  internal class RoutePath : ShortPath, IRoutePath2
  {
    // Xml attribute names
    private const string xmlIsAskable = "IsAskable";
    private const string xmlRoutePath = "RoutePath";
    private const string xmlUsedMethods = "UsedMethods";

    // Information that is serialized
    private bool _isAskable;
    private LocalNameExpression _fieldName;
    private RouteMethodFilter _usedMethods;

    // The parent collection
    private RoutePathCollection _parent;

    internal RoutePathCollection Parent
    {
      get { return _parent; }
      set { _parent = value; }
    }

    protected override string XmlStartElementName
    {
      // A path with no ShortPathCollection parent is written as RoutePath, the name
      // GetRoutePathAhead looks for. Inside a ShortPathCollection it uses the base ShortPath
      // element name.
      get { return this.ShortParent == null ? xmlRoutePath : base.XmlStartElementName; }
    }

    internal static RoutePath GetRoutePathAhead(XmlReader reader)
    {
      if (reader.IsStartElement(xmlRoutePath))
      {
        return new RoutePath();
      }

      return null;
    }

    #region Read/Write

    protected override void WriteXmlAttributes(XmlWriter writer)
    {
      writer.WriteAttributeString(xmlIsAskable, System.Xml.XmlConvert.ToString(this.IsAskable));
      writer.WriteAttributeString(xmlUsedMethods, ToXml(this.UsedMethods));
    }

    protected override void ReadXmlAttributes(XmlReader reader)
    {
      this.IsAskable = System.Xml.XmlConvert.ToBoolean(reader.GetAttribute(xmlIsAskable));
      this.UsedMethods = FromXml(reader.GetAttribute(xmlUsedMethods));
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      _fieldName.WriteXml(writer);
    }

    protected override void ReadXmlElements(XmlReader reader)
    {
      base.ReadXmlElements(reader);

      // The "as" cast leaves the field name null if the expression that was read is not a
      // LocalNameExpression.
      _fieldName = Expression.ReadExpression(reader) as LocalNameExpression;
    }

    public override BasePreparedMetaEntity MetaEntity
    {
      get { return base.MetaEntity; }
      set
      {
        base.MetaEntity = value;

        // FieldName is still null when a collection sets MetaEntity in an object initializer
        // before Init, so the expression is updated only once it exists.
        if(this.FieldName != null)
        {
          _fieldName.MetaEntity = value;
        }
      }
    }

    public override IObjectScope ObjectScope
    {
      get { return base.ObjectScope; }
      set
      {
        base.ObjectScope = value;

        if (this.FieldName != null)
        {
          _fieldName.ObjectScope = value;
        }
      }
    }

    #endregion

    #region IRoutePath Members

    public ILocalNameExpression FieldName
    {
      get { return _fieldName; }
      internal set { _fieldName = value as LocalNameExpression; }
    }


    public bool IsAskable
    {
      get { return _isAskable; }
      internal set { _isAskable = value; }
    }

    public IRoutePath Previous
    {
      get
      {
        // Index is this path's position in Parent, assigned by RoutePathCollection.Add. A path at
        // Index 0 has no previous path.
        if(this.Parent != null && this.Index > 0)
        {
          return this.Parent[this.Index - 1];
        }

        return null;
      }
    }

    public IRoutePath Next
    {
      get
      {
        // In a collection of 3 paths, Index 2 gives 3 < 3, which is false, so the last path has no
        // Next.
        if (this.Parent != null && (this.Index + 1) < this.Parent.Count)
        {
          return this.Parent[this.Index + 1];
        }

        return null;
      }
    }
    #endregion

    /// <summary>
    /// Appends the name of every declared enum value whose bits are all set in filter. This means
    /// combined members, and a zero-valued member if one is declared, are listed as well.
    /// </summary>
    internal static string ToXml(RouteMethodFilter filter)
    {
      StringBuilder sb = new StringBuilder();
      bool bFirst = false;

      foreach (RouteMethodFilter value in Enum.GetValues(typeof(RouteMethodFilter)))
      {
        if ((value & filter) == value)
        {
          // bFirst becomes true after the first name is appended, so commas appear only between
          // names.
          if (bFirst)
          {
            sb.Append(',');
          }

          sb.Append(Enum.GetName(typeof(RouteMethodFilter), value));
          bFirst = true;
        }
      }

      return sb.ToString();
    }

    internal static RouteMethodFilter FromXml(string value)
    {
      // A null or empty string yields no flags. Otherwise each name is OR-ed in, and Enum.Parse
      // throws on a name that the enum does not declare.
      RouteMethodFilter result = 0;

      if (!string.IsNullOrEmpty(value))
      { 
        foreach (string val in value.Split(','))
        {
          result |= (RouteMethodFilter)Enum.Parse(typeof(RouteMethodFilter), val);
        }
      }

      return result;
    }

    internal void Init(PritaNor.Blaise.Meta.Model.IAtomicRoutePath path)
    {
      this.IsAskable = path.IsAskable;
      // Maps the model flags to runtime flags by name. Each model value contained in
      // path.UsedMethods is parsed by its name into the runtime enum, so every such name must also
      // exist there.
      _usedMethods = 0;
      foreach (PritaNor.Blaise.Meta.Model.RouteMethodFilter filter in Enum.GetValues(typeof(PritaNor.Blaise.Meta.Model.RouteMethodFilter)))
      {
        if ((filter & path.UsedMethods) == filter)
        {
          _usedMethods |= (RouteMethodFilter)Enum.Parse(typeof(RouteMethodFilter), Enum.GetName(typeof(PritaNor.Blaise.Meta.Model.RouteMethodFilter), filter));
        }
      }

      // The field name is converted using this path's MetaEntity and ObjectScope, so both must be
      // set before Init is called.
      ConvertedExpression converted = Expression.Convert(path.FieldName, this.MetaEntity, this.ObjectScope);
      this.FieldName = converted.DefinedExpression as ILocalNameExpression;
    }

    #region IComparable<IRoutePath> Members

    public int CompareTo(IRoutePath other)
    {
      if (other == null)
      {
        throw new ArgumentNullException("other");
      }

      // Ordering follows collection position, for example Index 4 compared with Index 1 gives 3.
      // The other path must be a RoutePath for its Index to be read.
      return this.Index - (other as RoutePath).Index;
    }

    #endregion

    public RouteMethodFilter UsedMethods
    {
      get { return _usedMethods; }
      internal set { _usedMethods = value; }
    }

    internal void UpdateChecksum(Checksum checksum)
    {
      // Adds the field name text and then the flags as an unsigned number, so changing either one
      // changes the checksum. FieldName must be set.
      checksum.Next(_fieldName.ToString());
      checksum.Next((uint)this.UsedMethods);
    }

    #region IShortPath Members

    public override ShortPathKind Kind { get { return ShortPathKind.Atomic; } }

    public ILoopPath ParentLoop
    {
      get 
      {
        // Only paths that were added to a RoutePathCollection have a Parent. For paths in a loop
        // body, that collection's ParentLoop is the loop.
        if(this.Parent != null)
        {
          return this.Parent.ParentLoop;
        }

        return null; 
      }
    }
    #endregion
  }
}
