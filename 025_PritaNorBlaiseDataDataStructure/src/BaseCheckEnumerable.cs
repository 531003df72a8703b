using System.Collections.Generic;
using System.Collections;

namespace PritaNor.Blaise.Data.DataStructure
{
    internal class BaseCheckEnumerable : System.Collections.Generic.IEnumerable<IBaseCheck>
    {
        /// <summary>
        /// Enumerator built over the source checks. Each GetEnumerator call returns its own cursor
        /// over the buffered checks, so nested or repeated foreach loops do not share a position.
        /// </summary>
        private BaseCheckEnumerator _enumerator;

        private IEnumerator<ICheck> _source;
        private List<ICheck> _items;

        internal BaseCheckEnumerable(IEnumerator<ICheck> enumerator)
        {
            _enumerator = new BaseCheckEnumerator(enumerator);
            _source = enumerator;
        }

        #region IEnumerable<BaseCheck> Members

        public IEnumerator<IBaseCheck> GetEnumerator()
        {
            if (_items == null)
            {
                _items = new List<ICheck>();
                using (_source)
                {
                    while (_source.MoveNext())
                        _items.Add(_source.Current);
                }
            }
            return new BaseCheckEnumerator(_items.GetEnumerator());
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
