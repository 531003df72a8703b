/*
 * Base class for entries of a ShortPathCollection, which are either atomic RoutePath or LoopPath
 * instances. It tracks the owning collection and the entry's position in it. Its XML form is a
 * ShortPath element with a Kind attribute. GetShortPathAhead reads that attribute to choose which
 * concrete type to create before the entry is filled.
 */
using System;
using System.Xml;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime.RoutePaths
{
  /// <summary>
  /// Abstract base class for short paths
  /// </summary>
  internal abstract class ShortPath : MetaEntityScopeItem, IShortPath
  {
    // Xml element names
    internal const string xmlShortPath = "ShortPath";
    internal const string xmlKind = "Kind";

    // The parent collection
    ShortPathCollection _parent;

    protected override string XmlStartElementName
    {
      get { return ShortPath.xmlShortPath; }
    }

    // The index of this element
    private int _index;

    // The kind of short path
    public abstract ShortPathKind Kind { get; }

    internal ShortPathCollection ShortParent
    {
      get { return _parent; }
      set { _parent = value; }
    }

    /// <summary>
    /// Set by the owning collection's Add to the count at the moment of insertion.
    /// </summary>
    internal virtual int Index
    {
      get { return _index; }
      set { _index = value; }
    }

    internal static ShortPath GetShortPathAhead(XmlReader reader)
    {
      if (reader.IsStartElement(ShortPath.xmlShortPath))
      {
        ShortPathKind kind;
        // A missing or unrecognised Kind, or any kind other than Atomic or Loop, falls through and
        // produces a RoutePath.
        if (Enum.TryParse(reader.GetAttribute(xmlKind), out kind))
        {
          switch (kind)
          {
            case ShortPathKind.Atomic:
              return new RoutePath();

            case ShortPathKind.Loop:
              return new LoopPath();
          }
        }

        return new RoutePath();
      }

      return null;
    }

    #region Read/Write

    protected override void WriteXmlAttributes(XmlWriter writer)
    {
      writer.WriteAttributeString(ShortPath.xmlKind, Enum.GetName(typeof(ShortPathKind), this.Kind));
    }
    #endregion
  }
}
