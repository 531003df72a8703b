/*
 * Two row classes each keep a private list of cell values. Code in this assembly appends values
 * with Add, and callers read them back by enumeration in insertion order. BlaiseDataRow holds
 * IDataValue items and BlaiseDataRow2 holds plain objects.
 */
using System.Collections;
using System.Collections.Generic;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.Interface;
using PritaNor.Blaise.Security.Shared;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Data.Factory;

namespace PritaNor.Blaise.Data.Provider
{
    internal class BlaiseDataRow : IDataRow
    {
        #region IDataRow implementation
        
        /// <summary>
        /// Appends at the end, so enumeration order is the order of the Add calls; null and
        /// repeated values are kept as given.
        /// </summary>
        internal void Add(IDataValue dataValue)
        {
            _dataValues.Add(dataValue);
        }
        public IEnumerator<IDataValue> GetEnumerator()
        {
            return _dataValues.GetEnumerator();
        }
        #endregion

        #region IEnumerable implementation
        IEnumerator IEnumerable.GetEnumerator()
        {
            return _dataValues.GetEnumerator();
        }
        #endregion
        #region class variables

        /// <summary>
        /// Both GetEnumerator methods return this list's enumerator, so calling Add during an
        /// enumeration makes the next MoveNext throw InvalidOperationException.
        /// </summary>
        private List<IDataValue> _dataValues = new List<IDataValue>();
        #endregion
    }

    internal class BlaiseDataRow2 : IDataRow2
    {
        #region IDataRow implementation

        internal void Add(object dataValue)
        {
            _dataValues.Add(dataValue);
        }

        public IEnumerator<object> GetEnumerator()
        {
            return _dataValues.GetEnumerator();
        }
        #endregion

        #region IEnumerable implementation

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _dataValues.GetEnumerator();
        }
        #endregion

        #region class variables

        private List<object> _dataValues = new List<object>();
        #endregion
    }

}
