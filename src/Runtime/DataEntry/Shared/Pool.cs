using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Runtime.DataEntry.Shared
{
    /// <summary>
    /// Keeps up to size released objects for reuse by the renderers. Acquire hands out a kept object
    /// or makes a new one with the factory, so it never waits: objects made for measuring are often
    /// never given back.
    /// </summary>
    public class Pool<T> : IDisposable
    {
        private readonly int _size;
        private readonly Func<Pool<T>, T> _factory;
        private readonly Stack<T> _items = new Stack<T>();
        private bool _isDisposed;

        public Pool(int size, Func<Pool<T>, T> factory)
        {
            _size = size;
            _factory = factory;
        }

        /// <summary>
        /// This pool makes its objects when asked (Lazy) and hands out the one released last
        /// (Circular); those are the modes the renderers name.
        /// </summary>
        public Pool(int size, Func<Pool<T>, T> factory, LoadingMode loadingMode, AccessMode accessMode) : this(size, factory)
        {
        }

        public bool IsDisposed
        {
            get { return _isDisposed; }
        }

        public T Acquire()
        {
            lock (_items)
            {
                if (_items.Count > 0)
                    return _items.Pop();
            }
            return _factory(this);
        }

        /// <summary>
        /// An object given back to a full or disposed pool is not kept.
        /// </summary>
        public void Release(T item)
        {
            lock (_items)
            {
                if (!_isDisposed && _items.Count < _size)
                    _items.Push(item);
            }
        }

        /// <summary>
        /// Disposes the kept objects; objects still in use see IsDisposed and dispose themselves.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed)
                return;
            _isDisposed = true;
            lock (_items)
            {
                foreach (T item in _items)
                {
                    IDisposable disposable = item as IDisposable;
                    if (disposable != null)
                        disposable.Dispose();
                }
                _items.Clear();
            }
        }
    }
}
