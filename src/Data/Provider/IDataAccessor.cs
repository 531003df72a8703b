using System;

using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Data.SQLParser;

namespace PritaNor.Blaise.Data.Provider
{
    /// <summary>
    /// This interface is meant for those classes that can directly execute SQL statements against a datasource (i.e. Data).
    /// </summary>
    internal interface IDataAccessor
    {
        /// <summary>
        /// Executes a SQLStatement <see cref="PritaNor.Blaise.Data.SQLParser.IStatement"/> against a database
        /// </summary>
        /// <remarks>Optional parameters can be used to pass additional information to the underlying database.</remarks>
        /// <example>Blaise direct access can by making use of input parameters (i.e. keycounter)</example>
        /// <param name="statement">The SQL statement to be executed.</param>
        /// <param name="parameters">BlaiseParameters</param>
        /// <param name="isBlaiseDataSet">If true, access the primary view. If false, access the cleaned view.</param>
        /// <param name="guid">Unique identifier assigned by the underlying Blaise Data Entry RDBMS</param>
        /// <param name="schemaTable">Schema Infomation</param>
        /// <param name="dataRecord">DataRecord</param>
        /// <returns>Returns a Resultset</returns>
        Resultset ExecuteReader(IStatement statement, BlaiseParameterCollection parameters, ref bool isBlaiseDataSet, ref Guid guid, SchemaTable schemaTable, IDataRecord dataRecord);

        /// <summary>
        /// Sets a flag (ALWAYS_INCLUDE_FORMID) that indicates that all methods should include the FormID into the result
        /// </summary>
        /// <param name="value"></param>
        void SetIncludeFormID(bool value);

        /// <summary>
        /// Returns the number of records, filtered using the rowfilter.
        /// </summary>
        /// <remarks>When the row filter is empty, the amount of records in the primary table equals the total number of records.</remarks>
        /// <param name="rowFilter">The filter (WHERE clause) to filter the rows upon.</param>
        /// <param name="formID"></param>
        /// <returns>The number of records in the dataset.</returns>
        int GetRecordCount(string rowFilter, int formID);

        /// <summary>
        /// Releases all resources acquired by the class.
        /// </summary>
        /// <remarks>At the very least, the connection with the underlying data store should be closed.</remarks>
        void Close();
    }
}
