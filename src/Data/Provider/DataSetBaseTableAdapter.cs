using System;
using System.Collections.Generic;
using System.Data;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.Interface;
using IDataRecord = PritaNor.Blaise.Data.DataStructure.IDataRecord;

namespace PritaNor.Blaise.Data.Provider
{
    /// <summary>
    /// This is the base class for all in-depth objects that provide a .NET DataTable representation of
    /// in-depth objects like a Blaise audittrail, case info or check info object. By using these accessor objects 
    /// in combinaction with the BlaiseDataSet object the .NET objects BlaiseDataAdapter and BlaiseCommandBuilder 
    /// can be used in a flat way to access the Blaise database.
    /// </summary>
    internal abstract class DataSetBaseTableAdapter
    {
        #region class variables

        /// <summary>
        /// Table describes the store's column layout; the column order decides the order of every
        /// cell list built from it.
        /// </summary>
        protected Table _table;
        /// <summary>
        /// Not set by the base constructor; subclasses that read it need it assigned elsewhere
        /// first.
        /// </summary>
        protected IDataRecord _dataRecord;
        protected DataInterface _dataInterface;
        protected DataTable _dataTable;

        internal virtual void Update(long formID, IEnumerable<IFieldData> pkFields, Guid guid, DateTime beginstamp, DateTime oldBeginstamp, IDataRecord dataRecord,
             bool useVersioning, BlaiseDataAdapter.UpdateKindEnum updateKind, DataRow mainDataRow)
        {
        }

        /// <summary>Updates the current row from the cached data record; adapters with such rows override it.</summary>
        internal virtual void Update()
        {
        }
        #endregion

        #region constructors

        /// <summary>
        /// Rejects a null data interface or table with BlaiseDataProviderException before any field
        /// is assigned.
        /// </summary>
        internal DataSetBaseTableAdapter(DataInterface dataInterface, Table table, DataTable dataTable)
        {
            if (dataInterface == null)
            {
                throw new BlaiseDataProviderException("Cannot create TableAdapter for BlaiseDataSet. DataInterface has not been assigned");
            }
            if (table == null)
            {
                throw new BlaiseDataProviderException("Cannot create TableAdapter for BlaiseDataSet. Table has not been assigned");
            }
            // This check tests table again, so a null dataTable is accepted and stored as null.
            if (table == null)
            {
                throw new BlaiseDataProviderException("Cannot create TableAdapter for BlaiseDataSet. DataTable has not been assigned");
            }
            this._table = table;
            this._dataInterface = dataInterface;
            this._dataTable = dataTable;
        }

        #endregion

        #region internal properties

        internal Table Table
        {
            get { return _table; }
        }

        #endregion
    }
}
