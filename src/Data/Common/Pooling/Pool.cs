using System;
using System.Collections.Generic;
using System.Threading;

namespace PritaNor.Blaise.Data.Common.Pooling
{
    /// <summary>
    /// Holds at most size objects made by the factory. Acquire waits while all of them are in use;
    /// an object goes back with Release, which the pooled objects call from their Dispose.
    /// </summary>
    public class Pool<T> : IDisposable
    {
        private readonly int _size;
        private readonly Func<Pool<T>, T> _factory;
        private readonly LoadingMode _loadingMode;
        private readonly AccessMode _accessMode;
        private readonly LinkedList<T> _items = new LinkedList<T>();
        private readonly Semaphore _sync;
        private int _count;
        private bool _isDisposed;

        public Pool(int size, Func<Pool<T>, T> factory, LoadingMode loadingMode, AccessMode accessMode)
        {
            _size = size;
            _factory = factory;
            _loadingMode = loadingMode;
            _accessMode = accessMode;
            _sync = new Semaphore(size, size);
            if (loadingMode == LoadingMode.Eager)
            {
                for (_count = 0; _count < size; _count++)
                {
                    _items.AddLast(factory(this));
                }
            }
        }

        public bool IsDisposed
        {
            get { return _isDisposed; }
        }

        /// <summary>
        /// Lazy makes a new object until the pool is full; LazyExpanding makes one only when none
        /// is free. FIFO hands out the object released longest ago, LIFO and Circular the last one.
        /// </summary>
        public T Acquire()
        {
            _sync.WaitOne();
            lock (_items)
            {
                if (_items.Count == 0 || (_loadingMode == LoadingMode.Lazy && _count < _size))
                {
                    _count++;
                    return _factory(this);
                }
                LinkedListNode<T> node = _accessMode == AccessMode.FIFO ? _items.First : _items.Last;
                _items.Remove(node);
                return node.Value;
            }
        }

        public void Release(T item)
        {
            lock (_items)
            {
                _items.AddLast(item);
            }
            _sync.Release();
        }

        /// <summary>
        /// Disposes the free objects; objects still in use see IsDisposed and are not given back.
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
            _sync.Close();
        }
    }
}
