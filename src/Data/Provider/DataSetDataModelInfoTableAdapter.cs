using System.Data;
using PritaNor.Blaise.Data.Interface;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Data.Common;
using PritaNor.Blaise.Meta.Runtime;

namespace PritaNor.Blaise.Data.Provider
{
    /// <summary>
    /// This class is a helper class to fill in-depth accessors for Blaise data, do updates to databases etc.
    /// The DataSetDataModelInfoTableAdapter is responsible for translating a DataRow in a Data Table into a Blaise ColumnInfo item.
    /// It receives its data from a Blaise IColumnInfo and it does not exist in the LDI because the offsets 
    /// for each column in the table are always constant which results in a simpler structure.
    /// </summary>
    internal partial class DataSetDataModelInfoTableAdapter : DataSetBaseTableAdapter
    {
        #region constructors
       
        /// <summary>
        /// Argument checks are done by the base constructor; this adapter adds no Update logic of
        /// its own here.
        /// </summary>
        internal DataSetDataModelInfoTableAdapter(DataInterface dataInterface, Table table, DataTable dataTable)
            : base(dataInterface, table, dataTable)
        {
        }

        #endregion
    }
}
