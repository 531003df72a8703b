using System;
using System.Collections.Generic;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
    /// <summary>
    /// Enumerator over a RoutePathCollection.
    /// </summary>
    internal class RoutePathEnumerator : IEnumerator<IAtomicRoutePath>
    {
        /// <summary>
        /// Local enumerator used for this collection.
        /// </summary>
        private IEnumerator<IAtomicRoutePath> _localRoutePath;

        /// <summary>
        /// Enumerator for a child path.
        /// </summary>
        private RoutePathEnumerator _childEnumerator;
        /// <summary>
        /// Number of elements in this enumerator.
        /// </summary>
        private int? _count;

        /// <summary>
        /// Index of the current path.
        /// </summary>
        private int _currentIndex;

        /// <summary>
        /// Initializes a new instance of the RoutePathEnumerator class.
        /// </summary>
        internal RoutePathEnumerator(IEnumerator<IAtomicRoutePath> localRoutePath)
        {
            _localRoutePath = localRoutePath;
            Reset();
        }

        /// <summary>
        /// Current routepath.
        /// </summary>
        public IAtomicRoutePath Current
        {
            get
            {
                // While a child enumerator is active, Current comes from the nested field and not
                // from the local container.
                if (_childEnumerator != null)
                {
                    return _childEnumerator.Current;
                }
                return GetFullCurrentPath();
            }
        }

        /// <summary>
        /// Disposes the enumerator.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            _localRoutePath.Dispose();
            if (_childEnumerator != null)
            {
                _childEnumerator.Dispose();
            }
        }

        /// <summary>
        /// Current routepath.
        /// </summary>
        object System.Collections.IEnumerator.Current
        {
            get { return Current; }
        }

        /// <summary>
        /// Moves to the next path.
        /// </summary>
        public bool MoveNext()
        {
            bool result = NextPath();
            if (result)
            {
                _currentIndex++;
                return result;
            }
            // When the end is reached, the number of successful moves is stored as the count.
            _count = _currentIndex;
            return result;
        }

        /// <summary>
        /// Gets the path of the local field.
        /// </summary>
        internal IAtomicRoutePath CurrentLocalPath
        {
            get { return _localRoutePath.Current; }
        }

        /// <summary>
        /// Gets the local name as a namepath
        /// </summary>
        internal INameExpression CurrentLocalExpression
        {
            get { return CurrentLocalPath.FieldName; }
        }

        /// <summary>
        /// Get the local name as a string.
        /// </summary>
        internal string CurrentLocalName
        {
            get { return CurrentLocalExpression.ToString(); }
        }

        /// <summary>
        /// Gets the current full name.
        /// </summary>
        protected internal virtual string GetFullCurrentName(bool withoutLocal)
        {
            if (withoutLocal)
            {
                return string.Empty;
            }
            return CurrentLocalName;
        }

        /// <summary>
        /// Gets the current routepath.
        /// </summary>
        protected internal virtual IAtomicRoutePath GetFullCurrentPath()
        {
            return CurrentLocalPath;
        }

        /// <summary>
        /// Moves to the next routepath. Will go down in the hierarchy if necessary.
        /// </summary>
        internal virtual bool NextPath()
        {
            if (_childEnumerator == null)
            {
                if (!_localRoutePath.MoveNext())
                {
                    return false;
                }

                _childEnumerator = GetChildEnumerator(_localRoutePath.Current as AtomicRoutePath);
            }
            // A local field without a child route path is returned itself; a field with one is
            // replaced by the fields of its child path.
            if (_childEnumerator == null)
            {
                return true;
            }
            if (_childEnumerator.MoveNext())
            {
                return true;
            }
            // A child that has run out is dropped and the next local field is tried, so empty
            // children are skipped.
            _childEnumerator = null;
            return NextPath();
        }

        /// <summary>
        /// Gets an enumerator for an child.
        /// </summary>
        internal RoutePathEnumerator GetChildEnumerator(AtomicRoutePath path)
        {
            NameScopeDefinition routePathenum = path.GetNameScopeDefinition();
            if (routePathenum == null)
            {
                return null;
            }
            // For a group the prefix is left out of the child names, and a child stays askable
            // only when this enumerator and the field are both askable.
            return routePathenum.GetRoutePathEnumerator( GetFullCurrentName(routePathenum.DefinitionStructure == DefinitionStructure.Group), IsAskable && path.IsAskable);
        }
        /// <summary>
        /// To enumerator is used externally from a model fields.
        /// </summary>
        protected internal virtual bool IsAskable
        {
            get { return true; }
        }

        /// <summary>
        /// Reset the enumerator.
        /// </summary>
        public void Reset()
        {
            _childEnumerator = null;
            _currentIndex = 0;
            // The count is not cleared, so it keeps the value of the last full run until the end
            // is reached again.
            _localRoutePath.Reset();
        }

        /// <summary>
        /// Gets the number of RobutePaths in this collection.
        /// </summary>
        public int? Count
        {
            get { return _count; }
        }
    }
}
