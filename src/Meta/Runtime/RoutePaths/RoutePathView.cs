/*
 * Presents a RoutePath through a datamodel view. The askable flag, used methods and kind are
 * passed straight through from the wrapped path. The field name is wrapped once in a
 * LocalNameExpressionView that uses the parent view's object scope. Previous, Next and CompareTo
 * use the wrapped path's Index to select siblings in the parent view. MetaEntity reports the
 * datamodel view rather than the path's own entity.
 */
using System;
using System.Linq;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Expressions;

namespace PritaNor.Blaise.Meta.Runtime.RoutePaths
{
  internal class RoutePathView : IRoutePath
  {
    private RoutePath _path;
    private PreparedDatamodelView _datamodelView;
    private RoutePathCollectionView _parent;
    private LocalNameExpressionView _localNameView;

    internal RoutePathView(RoutePath path, PreparedDatamodelView datamodelView, RoutePathCollectionView parent)
    {
      _path = path;
      _datamodelView = datamodelView;
      _parent = parent;
    }

    #region IRoutePath Members

    public ILocalNameExpression FieldName
    {
      get
      {
        // The view is created on first access and cached, so later calls return the same object.
        if (_localNameView == null)
        {
          _localNameView = LocalNameExpressionView.Create(_path.FieldName as LocalNameExpression, _datamodelView, _parent.ObjectScope);
        }
        return _localNameView;
      }
    }

    public bool IsAskable
    {
      get { return _path.IsAskable; }
    }

    public RouteMethodFilter UsedMethods
    {
      get { return _path.UsedMethods; }
    }
    #endregion

    #region IShortPath Members

    public IRoutePath Previous
    {
      get
      {
        if (_parent != null && this.Index > 0)
        {
          // This relies on the parent view holding its views at the same positions as the wrapped
          // paths' indexes.
          return _parent[this.Index - 1];
        }

        return null;
      }
    }

    internal int Index { get { return _path.Index; } }

    public IRoutePath Next
    {
      get
      {
        if (_parent != null && (this.Index + 1) < _parent.Count)
        {
          return _parent[this.Index + 1];
        }

        return null;
      }
    }

    public ShortPathKind Kind
    {
      get { return _path.Kind; }
    }
    #endregion

    #region IMetaEntityItem Members

    public IBasePreparedMetaEntity MetaEntity
    {
      get { return _datamodelView; }
    }

    #endregion

    #region IComparable<IRoutePath> Members

    public int CompareTo(IRoutePath other)
    {
      if (other == null)
      {
        throw new ArgumentNullException("other");
      }

      // The other path must be a RoutePathView for its Index to be read.
      return this.Index - (other as RoutePathView).Index;
    }

    #endregion
  }
}
