using System;
using System.Collections.Generic;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Runtime;

namespace PritaNor.Blaise.Meta.Runtime.RoutePaths
{
  /// <summary>
  /// Implements a simple route enumerator for paths.
  /// </summary>
  internal class RouteEnumerator : IEnumerator<IRoutePath>
  {
    /// <summary>
    /// The outer enumerator over top-level short paths, and the inner enumerator over the body of
    /// the current loop.
    /// </summary>
    private IEnumerator<IShortPath> _shortPath;
    private IEnumerator<IRoutePath> _loopEnumerator;

    /// <summary>
    /// Initializes a new instance of the <see cref="RouteEnumerator"/> class.
    /// </summary>
    /// <param name="shortpath">The path collection to enumerate.</param>
    internal RouteEnumerator(IEnumerator<IShortPath> shortpath)
    {
      _shortPath = shortpath;
    }

    /// <summary>
    /// Gets the element in the collection at the current position of the enumerator.
    /// </summary>
    /// <returns>The element in the collection at the current position of the enumerator.</returns>
    public IRoutePath Current
    {
      get
      {
        // While inside a loop the loop body's item is current; otherwise the outer item is
        // current, which is null if it is not a route path.
        if(_loopEnumerator != null)
        {
          return _loopEnumerator.Current;
        }
        else
        {
          return _shortPath.Current as IRoutePath;
        }
      }
    }

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    public void Dispose()
    {
      // Only the outer enumerator is disposed, and any active loop enumerator is not.
      _shortPath.Dispose();
    }

    /// <summary>
    /// Gets the current element in the collection.
    /// </summary>
    /// <see cref="Current"/>
    object System.Collections.IEnumerator.Current
    {
      get { return this.Current; }
    }

    /// <summary>
    /// Advances the enumerator to the next element in the collection.
    /// </summary>
    /// <returns>true if the enumerator was successfully advanced to the next element; false if the enumerator has passed the end of the collection.</returns>
    /// <exception cref="System.InvalidOperationException">The collection was modified after the enumerator was created.</exception>
    public bool MoveNext()
    {
      bool result = false;

      // Drain the current loop body first; only when it is exhausted does the outer enumerator
      // advance.
      if(_loopEnumerator != null)
      {
        result = _loopEnumerator.MoveNext();
      }

      if (!result)
      {
        _loopEnumerator = null;
        result = _shortPath.MoveNext();

        // Entering a loop recurses to fetch the body's first item. An empty body falls through to
        // the next outer path, so empty loops produce nothing. Loop bodies hold only route paths,
        // so loops nest just one level.
        if(result && _shortPath.Current.Kind == ShortPathKind.Loop)
        {
          _loopEnumerator = (_shortPath.Current as ILoopPath).Body.GetEnumerator();
          result = this.MoveNext();
        }
      }

      return result;
    }

    /// <summary>
    /// Sets the enumerator to its initial position, which is before the first element in the collection.
    /// </summary>
    /// <exception cref="System.InvalidOperationException">The collection was modified after the enumerator was created.</exception>
    public void Reset()
    {
      _shortPath.Reset();
      _loopEnumerator = null;
    }
  }
}
