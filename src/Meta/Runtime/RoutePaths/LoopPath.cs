/*
 * Represents a loop step in a short-path sequence: an index variable name, minimum and maximum
 * bounds, and a nested body of route paths. Init copies these values from a model loop path. The
 * constructor links the body back to this loop so that paths inside it can find their enclosing
 * loop. Setting MetaEntity or ObjectScope passes the value on to the body. For XML, the bounds and
 * the variable are written as attributes after the base attributes, and the body is written after
 * the base elements.
 */
using System;
using System.Xml;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Expressions;

namespace PritaNor.Blaise.Meta.Runtime.RoutePaths
{
  internal class LoopPath : ShortPath, ILoopPath
  {
    // Information that is serialized
    private int _indexMinimum;
    private int _indexMaximum;
    private string _indexVariable;
    private RoutePathCollection _body;

    internal LoopPath()
      : base()
    {
      _body = new RoutePathCollection();
      // This back link is what RoutePath.ParentLoop reports for every path that is added to the
      // body.
      _body.ParentLoop = this;
    }

    internal void Init(PritaNor.Blaise.Meta.Model.ILoopPath path)
    {
      _indexVariable = path.IndexVariableName;
      _indexMinimum = path.IndexMinimum;
      _indexMaximum = path.IndexMaximum;
      // The body builds each RoutePath from its own MetaEntity and ObjectScope. Both must
      // therefore already be set on this loop, as ShortPathCollection.Init does through its object
      // initializer.
      _body.Init(path.Body);
    }

    #region ILoopPath Members

    public int IndexMinimum
    {
      get { return _indexMinimum; }
    }

    public int IndexMaximum
    {
      get { return _indexMaximum; }
    }

    public string IndexVariableName
    {
      get { return _indexVariable; }
    }

    public IRoutePathCollection Body
    {
      get { return _body; }
    }

    #endregion

    #region IShortPath Members

    public override ShortPathKind Kind
    {
      get { return ShortPathKind.Loop; }
    }

    #endregion

    #region Read/Write

    public override BasePreparedMetaEntity MetaEntity
    {
      get { return base.MetaEntity; }
      set
      {
        base.MetaEntity = value;
        // This keeps the body's paths resolving against the same entity as the loop.
        _body.MetaEntity = value;
      }
    }

    public override IObjectScope ObjectScope
    {
      get { return base.ObjectScope; }
      set
      {
        base.ObjectScope = value;
        _body.ObjectScope = value;
      }
    }

    private const string xmlIndexMinimum = "Minimum";
    private const string xmlIndexMaximum = "Maximum";
    private const string xmlIndexVariable = "Variable";

    protected override void WriteXmlAttributes(XmlWriter writer)
    {
      base.WriteXmlAttributes(writer);
      writer.WriteAttributeString(xmlIndexMaximum, Convert.ToString(this.IndexMaximum));
      writer.WriteAttributeString(xmlIndexMinimum, Convert.ToString(this.IndexMinimum));
      writer.WriteAttributeString(xmlIndexVariable, this.IndexVariableName);
    }

    protected override void ReadXmlAttributes(XmlReader reader)
    {      
      // Convert.ToInt32 turns a missing attribute (null) into 0, so absent bounds read back as 0.
      _indexMaximum = Convert.ToInt32(reader.GetAttribute(xmlIndexMaximum));
      _indexMinimum = Convert.ToInt32(reader.GetAttribute(xmlIndexMinimum));
      _indexVariable = reader.GetAttribute(xmlIndexVariable);
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      _body.WriteXml(writer);
    }

    protected override void ReadXmlElements(XmlReader reader)
    {
      base.ReadXmlElements(reader);
      _body.ReadXml(reader);
    }

    #endregion
  }
}
