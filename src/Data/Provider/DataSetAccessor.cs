using System.Data;

namespace PritaNor.Blaise.Data.Provider
{
    /// <summary>
    /// Abstract class DataSetAccessor.
    /// This is the base class for all in-depth objects that provide a .NET DataTable representation of
    /// a Blaise table. By using these accessor objects in combinaction with the BlaiseDataSet object the
    /// .NET objects BlaiseDataAdapter and BlaiseCommandBuilder can be used in a flat way to access the Blaise database.
    /// For complete access to a Blaise database you would need to use concrete accessor objects for the Main table, Log tables,
    /// Aux tables and the Audittrail tables.
    /// To use the accessor objects you would need to construct Blaise Update statements to insert, update or delete records.
    /// These objects are internal. Use the BlaiseDataSet as a wrapper to these objects and use the
    /// BlaiseDataSet in combination with the BlaiseDataAdapter object to access the datasource.
    /// </summary>
    internal abstract class DataSetAccessor
    {
        protected IDataSet _blaiseDataSet;
        protected DataTable _dataTable;
        protected DataTable _formInfoTable;
        /// <summary>
        /// Starts at -1, meaning no record is positioned yet; a valid index is zero or more.
        /// </summary>
        protected int _recordIndex = -1;

        /// <summary>
        /// Stores the dataset reference as given; a null dataset is not rejected here.
        /// </summary>
        internal DataSetAccessor(IDataSet blaiseDataSet)
        {
            _blaiseDataSet = blaiseDataSet;            
        }

        /// <summary>
        /// Each concrete accessor supplies the key values identifying its current record.
        /// </summary>
        internal abstract string [] KeyValues{ get; }
    }
}
