/*
 * Holds an ordered list of RoutePath items together with a case-insensitive table that maps each
 * field name to its index. Add stamps each path with its position and this collection as its
 * parent, then records its name. Init builds the paths from a model collection using this
 * collection's MetaEntity and ObjectScope. GetIndexOf and GetPathOf answer name lookups from the
 * table. UpdateChecksum visits the paths in order.
 */
using System;
using System.Collections;
using System.Linq;
using System.Xml;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Expressions;

namespace PritaNor.Blaise.Meta.Runtime.RoutePaths
{
  /// <summary>
  /// A collection of route paths.
  /// </summary>
  internal class RoutePathCollection : SerializableMetaEntityScopeCollection<RoutePath, IRoutePath>, IRoutePathCollection
  {
    // Names of the fields
    private Hashtable _fieldNames;

    // The parent loop, if any
    private ILoopPath _parentLoop;

    /// <summary>
    /// Initializes a new instance of the <see cref="RoutePathCollection"/> class.
    /// </summary>
    internal RoutePathCollection()
    {
      // Case-insensitive, so "Age" and "AGE" refer to the same entry.
      _fieldNames = new Hashtable(StringComparer.OrdinalIgnoreCase);
    }

    internal ILoopPath ParentLoop
    {
      get { return _parentLoop; }
      set { _parentLoop = value; }
    }

    protected override RoutePath GetNextItem(XmlReader reader)
    {
      return RoutePath.GetRoutePathAhead(reader);
    }

    protected override string XmlStartElementName
    {
      get { return "RoutePathCollection"; }
    }

    public override void Add(IRoutePath item)
    {
      RoutePath path = item as RoutePath;

      if (path == null)
      {
        throw new ArgumentNullException("item");
      }

      // Index is the count before the path is added, so the third path added gets 2.
      path.Index = base.Count;
      path.Parent = this;

      base.Add(path);

      string localFieldName = path.FieldName.ToString();
      // Hashtable.Add throws ArgumentException when the same name, ignoring case, is already
      // present. FieldName must also be set before Add is called.
      _fieldNames.Add(localFieldName, path.Index);
    }

    internal void Init(IAtomicRoutePathCollection paths)
    {
      if (paths != null)
      {
        foreach (var path in paths)
        {
          RoutePath newPath = new RoutePath()
          {
            MetaEntity = this.MetaEntity,
            ObjectScope = this.ObjectScope
          };
          newPath.Init(path);
          this.Add(newPath);
        }
      }
    }

    #region IRoutePathCollection Members

    int IRoutePathCollection.Count
    {
      get { return this.Count; }
    }

    public int GetIndexOf(string localFieldName)
    {
      if (_fieldNames.ContainsKey(localFieldName))
      {
        return (int)_fieldNames[localFieldName];
      }

      return -1;
    }

    public IRoutePath GetPathOf(string localFieldName)
    {
      int index = GetIndexOf(localFieldName);
      if (index >= 0)
      {
        return this[index];
      }

      return null;
    }

    #endregion

    IRoutePath IRoutePathCollection.this[int index]
    {
      get { return this[index]; }
    }

    internal void UpdateChecksum(Checksum checksum)
    {
      // Paths are visited in index order, so reordering them changes the resulting checksum.
      foreach (IRoutePath path in this)
      {
        (path as RoutePath).UpdateChecksum(checksum);
      }
    }
  }
}
