/*
 * Walks a block's local route paths and shows each as a step under a parent field. It prefixes
 * names with the parent name and makes a step askable only when both parent and local step are.
 * Each step is tagged with the block type name, and the built path is cached per position until
 * NextPath moves on.
 */
using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.Model
{
    internal class ChildRoutePathEnumerator : RoutePathEnumerator
    {
        #region fields
        private string _parentName;
        private bool _isAskable;
        private string _blockTypeName;
        private IAtomicRoutePath _currentPath;
        #endregion

        internal ChildRoutePathEnumerator(IEnumerator<IAtomicRoutePath> localRoutePath, string parentName, bool isAskable, string blockTypeName)
            : base(localRoutePath)
        {
            _parentName = parentName;
            _blockTypeName = blockTypeName;
            _isAskable = isAskable;
        }

        #region Protected and Internal Methods

        protected internal override string GetFullCurrentName(bool withoutLocal)
        {
            if (!withoutLocal)
            {
                if (!string.IsNullOrEmpty(_parentName))
                {
                    return (_parentName + "." + this.CurrentLocalName);
                }
                return (this.CurrentLocalName);
            }
            return _parentName;
        }

        protected internal override IAtomicRoutePath GetFullCurrentPath()
        {
            if (_currentPath == null)
            {
                // The local expression is passed with isCopy true, so it is shared rather than
                // copied.
                AtomicRoutePath newPath = new AtomicRoutePath(this.CurrentLocalExpression,
                                     this.IsAskable && this.CurrentLocalPath.IsAskable, _parentName, true, this.CurrentLocalPath.UsedMethods);
                newPath.BlockTypeName = _blockTypeName;
                _currentPath = newPath;
            }
            return _currentPath;
        }

        protected internal override bool IsAskable
        {
            get { return _isAskable;  }
        }
        #endregion

        internal override bool NextPath()
        {
            // Clears the cached path so the next GetFullCurrentPath builds one for the new
            // position.
            _currentPath = null;
            return base.NextPath();
        }
    }
}
