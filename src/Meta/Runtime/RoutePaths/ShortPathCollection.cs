/*
 * Holds an ordered sequence of short paths, where each entry is either atomic or a loop. Init
 * converts model paths according to their Kind. Add stamps each entry with this collection as its
 * parent and with its position. While reading XML, GetShortPathAhead chooses the type of each
 * entry. GetRouteEnumerator returns a flat sequence of route paths in which each loop is replaced
 * by the contents of its body.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime.RoutePaths
{
  /// <summary>
  /// Collection of IShortPaths
  /// </summary>
  internal class ShortPathCollection : SerializableMetaEntityScopeCollection<ShortPath, IShortPath>, IShortPathCollection
  {
    internal void Init(PritaNor.Blaise.Meta.Model.IShortPathCollection paths)
    {
      if (paths != null)
      {
        foreach (PritaNor.Blaise.Meta.Model.IShortPath path in paths)
        {
          PritaNor.Blaise.Meta.Model.ShortPathKind kind = path.Kind;
          // Model kinds other than Atomic and Loop are skipped.
          switch (kind)
          {
            case PritaNor.Blaise.Meta.Model.ShortPathKind.Atomic:
              {
                // MetaEntity and ObjectScope are set before Init because RoutePath.Init converts
                // the field name against them.
                RoutePath routePath = new RoutePath() 
                { 
                  MetaEntity = this.MetaEntity,
                  ObjectScope = this.ObjectScope
                };

                routePath.Init(path as IAtomicRoutePath);
                this.Add(routePath);
              }
              break;

            case PritaNor.Blaise.Meta.Model.ShortPathKind.Loop:
              {
                LoopPath loopPath = new LoopPath()
                {
                  MetaEntity = this.MetaEntity,
                  ObjectScope = this.ObjectScope
                };
                loopPath.Init(path as PritaNor.Blaise.Meta.Model.ILoopPath);
                this.Add(loopPath);
              }
              break;
          }
        }
      }
    }

    #region ShortPath collection

    protected override ShortPath GetNextItem(XmlReader reader)
    {
      return ShortPath.GetShortPathAhead(reader);
    }

    protected override string XmlStartElementName
    {
      get { return "ShortPathCollection"; }
    }

    public override void Add(IShortPath item)
    {
      // A null item is passed to the base collection without being stamped.
      if (item != null)
      {
        (item as ShortPath).ShortParent = this;
        (item as ShortPath).Index = base.Count;
      }

      base.Add(item);
    }
    #endregion

    #region IShortPathCollection Members

    int IShortPathCollection.Count
    {
      get { return this.Count; }
    }

    public IEnumerator<IRoutePath> GetRouteEnumerator()
    {
      // The enumerator yields atomic paths directly and steps into each loop's body in place of
      // the loop itself. A loop with an empty body contributes nothing.
      return new RouteEnumerator(base.GetEnumerator());
    }

    IShortPath IShortPathCollection.this[int index]
    {
      get { return this[index]; }
    }

    #endregion
  }
}
