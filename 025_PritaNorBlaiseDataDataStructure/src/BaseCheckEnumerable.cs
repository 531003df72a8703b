using System.Collections.Generic;
using System.Collections;

namespace PritaNor.Blaise.Data.DataStructure
{
    internal class BaseCheckEnumerable : System.Collections.Generic.IEnumerable<IBaseCheck>
    {
        /// <summary>
        /// One enumerator instance is shared. Every GetEnumerator call returns the same cursor, so
        /// nested or repeated foreach loops share its position.
        /// </summary>
        private BaseCheckEnumerator _enumerator;

        internal BaseCheckEnumerable(IEnumerator<ICheck> enumerator)
        {
            _enumerator = new BaseCheckEnumerator(enumerator);
        }

        #region IEnumerable<BaseCheck> Members

        public IEnumerator<IBaseCheck> GetEnumerator()
        {
            return _enumerator;
        }

        #endregion

        #region IEnumerable Members

        IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion
    }
}
