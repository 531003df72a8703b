/*
 * Pairs a mode name with the atomic route paths found for that mode. The mode doubles as the
 * identifying key, so keyed collections look entries up by mode. SetKey always throws, so the key
 * can only change through the internal Mode setter.
 */
using System;

using PritaNor.Blaise.Shared.Collections;


namespace PritaNor.Blaise.Meta.Model
{
    internal class ModeAtomicRoutePaths : 
        IIdentifiableObject,
        IModeAtomicRoutePaths
    {
        #region Fields

        AtomicRoutePathCollection _paths;
        string _mode;

        #endregion

        #region Constructor

        internal ModeAtomicRoutePaths(string mode, AtomicRoutePathCollection paths)
        {
            _mode = mode;
            _paths = paths;
        }
        #endregion

        #region IModeAtomicRoutePaths Members

        public string Mode
        {
            get { return _mode; }
            internal set { _mode = value; }
        }

        #endregion

        #region IIdentifiableObject Members

        public string Key
        {
            get { return _mode; }
        }

        public void SetKey(string value)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region IModeAtomicRoutePaths Members

        public IAtomicRoutePathCollection Paths
        {
            get { return _paths; }
        }

        #endregion
    }
}
