using System.Collections.Generic;
using System.Collections;

namespace PritaNor.Blaise.Data.DataStructure
{
    internal class BaseCheckEnumerable : System.Collections.Generic.IEnumerable<IBaseCheck>
    {
        /// <summary>
        /// The source checks, buffered on first use. Each GetEnumerator call returns its own cursor
        /// over them, so nested or repeated foreach loops do not share a position.
        /// </summary>
        private IEnumerator<ICheck> _source;
        private List<ICheck> _items;

        internal BaseCheckEnumerable(IEnumerator<ICheck> enumerator)
        {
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
