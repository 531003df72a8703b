/*
 * Wraps a RoutePathCollection in RoutePathView objects bound to a datamodel view and an object
 * scope. The views are added in source order, so each view sits at the same position as its
 * wrapped path's Index. GetPathOf relies on that match: it looks up the index in the underlying
 * collection and returns the view at the same position.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Expressions;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime.RoutePaths
{
  internal class RoutePathCollectionView : InterfaceCollection<RoutePathView, IRoutePath>, IRoutePathCollection
  {
    private IObjectScope _scope;
    private PreparedDatamodelView _datamodelView;
    private RoutePathCollection _paths;

    internal RoutePathCollectionView(RoutePathCollection paths, PreparedDatamodelView datamodelView, IObjectScope scope) : base(new List<RoutePathView>())
    {
      _scope = scope;
      _datamodelView = datamodelView;
      _paths = paths;

      foreach (RoutePath path in paths)
      {
        this.Add(new RoutePathView(path, datamodelView, this));
      }
    }

    #region IRoutePathCollection Members

    public IObjectScope ObjectScope
    {
      get { return _scope; }
    }

    public IRoutePath GetPathOf(string localFieldName)
    {
      int index = _paths.GetIndexOf(localFieldName);
      if (index >= 0)
      {
        return this[index];
      }

      return null;
    }

    #endregion
  }
}
