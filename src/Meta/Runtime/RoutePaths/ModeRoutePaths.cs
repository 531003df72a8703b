/*
 * Groups the route paths that belong to one mode, and uses the mode name as the identifying key.
 * Init fills the mode and the path collection from a model object. XML output uses a
 * ModeRoutePaths element with a Mode attribute, followed by the nested path collection. MetaEntity
 * and ObjectScope are passed down to the paths. GetModeRoutePathsAhead lets a collection reader
 * check whether another entry starts at the current position.
 */
using System;
using System.Xml;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Expressions;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime.RoutePaths
{
  /// <summary>
  /// Represents the route paths for a single mode.
  /// </summary>
  internal class ModeRoutePaths : MetaEntityScopeItem, IIdentifiableObject, IModeRoutePaths
  {
    // Xml attribute names
    internal const string XmlModeName = "Mode";

    // Xml XmlElementName
    private const string XmlElementName = "ModeRoutePaths";

    // Keys
    private string _mode;

    // Paths
    private RoutePathCollection _paths;

    /// <summary>
    /// Initializes a new instance of the class.
    /// </summary>
    internal ModeRoutePaths()
    {
      // The mode stays empty until Init or ReadXmlAttributes sets it. Because Key returns Mode, an
      // empty mode also means an empty key.
      _mode = string.Empty;
      _paths = new RoutePathCollection();
    }

    /// <summary>
    /// Gets the mode.
    /// </summary>
    /// <value>The mode.</value>
    public string Mode
    {
      get { return _mode; }
    }

    /// <summary>
    /// Gets the collection of remaining paths.
    /// </summary>
    /// <value>The collection of remaining paths.</value>
    public IRoutePathCollection RoutePaths
    {
      get { return _paths; }
    }

    public override BasePreparedMetaEntity MetaEntity
    {
      get
      {
        return base.MetaEntity;
      }
      set
      {
        base.MetaEntity = value;
        // Passed down so that paths built or read later resolve against the same entity.
        _paths.MetaEntity = value;
      }
    }

    public override IObjectScope ObjectScope
    {
      get
      {
        return base.ObjectScope;
      }
      set
      {
        base.ObjectScope = value;
        _paths.ObjectScope = value;
      }
    }

    internal void Init(IModeAtomicRoutePaths modePaths)
    {
      // A null source leaves the empty mode and the empty path list created by the constructor.
      if (modePaths != null)
      {
        _mode = modePaths.Mode;
        _paths.Init(modePaths.Paths);
      }
    }

    #region Read/Write

    protected override string XmlStartElementName
    {
      get { return ModeRoutePaths.XmlElementName; }
    }

    protected override void WriteXmlAttributes(XmlWriter writer)
    {
      writer.WriteAttributeString(XmlModeName, this.Mode);
    }

    protected override void ReadXmlAttributes(XmlReader reader)
    {
      // GetAttribute returns null when the attribute is missing, which then makes both Mode and
      // Key null.
      _mode = reader.GetAttribute(XmlModeName);
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      _paths.WriteXml(writer);
    }

    protected override void ReadXmlElements(System.Xml.XmlReader reader)
    {
      base.ReadXmlElements(reader);
      _paths.ReadXml(reader);
    }

    #endregion

    #region IIdentifiableObject Members

    public string Key
    {
      get { return this.Mode; }
    }

    public void SetKey(string value)
    {
      // The key always comes from the mode, so it cannot be assigned separately.
      throw new NotSupportedException();
    }

    #endregion

    internal static bool GetModeRoutePathsAhead(XmlReader reader)
    {
      // IsStartElement first moves to content, so whitespace or comments before the element are
      // skipped before the name is compared.
      return reader.IsStartElement(ModeRoutePaths.XmlElementName);
    }
  }
}
