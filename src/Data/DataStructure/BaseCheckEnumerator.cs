/*
 * Flattens a sequence of checks into one stream of base checks. Any item that is not an IBaseCheck
 * is taken as a check collection, and its base checks are walked with a nested enumerator before
 * the outer sequence moves on. While that nested enumerator is active, Current reads from it;
 * otherwise it reads from the outer item.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace PritaNor.Blaise.Data.DataStructure
{
    internal class BaseCheckEnumerator : System.Collections.Generic.IEnumerator<IBaseCheck>
    {
        private System.Collections.Generic.IEnumerator<ICheck> _enumerator;
        private System.Collections.Generic.IEnumerator<IBaseCheck> _childEnumerator;

        internal BaseCheckEnumerator(System.Collections.Generic.IEnumerator<ICheck> enumerator)
        {
            _enumerator = enumerator;
            // The enumerator is rewound before first use, so the one passed in must support Reset.
            _enumerator.Reset();
            _childEnumerator = null;
        }

        #region IEnumerator<BaseCheck> Members

        public IBaseCheck Current
        {
            get {
                if (_childEnumerator != null)
                {
                    return _childEnumerator.Current;
                }
                return _enumerator.Current as IBaseCheck;
            }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            _enumerator.Dispose();
        }

        #endregion

        #region IEnumerator Members

        object System.Collections.IEnumerator.Current
        {
            get { return this.Current; }
        }

        public bool MoveNext()
        {
            return this.MoveToNextBaseCheck();
        }

        public void Reset()
        {
            _enumerator.Reset();
        }

        #endregion

        #region Privates
        private bool MoveToNextChild()
        {
            // When the nested enumerator is exhausted it is dropped, so Current falls back to the
            // outer item and the caller advances the outer sequence.
            bool found = _childEnumerator.MoveNext();
            if (!found)
            {
                //discard temp enumerator
                _childEnumerator = null;
            }

            return found;
        }

        private ICheck CurrentCheck
        {
            get { return _enumerator.Current; }
        }

        private bool MoveToNextBaseCheck()
        {
            bool found = false;

            if (_childEnumerator != null) //go deeper
            {
                found = this.MoveToNextChild();
            }

            if (!found) //next local object
            {
                found = _enumerator.MoveNext();

                // No nested enumerator is active here, so a null Current means the outer item is a
                // collection. The recursive call steps into it; an empty collection is dropped and
                // the outer sequence advances. For example, [A, {B1, B2}, D] yields A, B1, B2, D.
                if (found && this.Current == null) //we jumped into a CheckCollection
                {
                    this.SetCheckCollection(this.CurrentCheck as ICheckCollection);
                    return this.MoveToNextBaseCheck();
                }
            }

            return found;
        }




        private void SetCheckCollection(ICheckCollection checks)
        {
            _childEnumerator = checks.GetBaseChecks().GetEnumerator();
        }

        #endregion
    }
}
