/*
 * Wraps one IDataAccessor and hands reader execution straight to it.
 */
using System;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.SQLParser;
using PritaNor.Blaise.Data.Common;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Data.Shared;

namespace PritaNor.Blaise.Data.Provider
{
	internal class BlaiseData
	{
		private IDataAccessor _dataAccessor;

		internal BlaiseData(IDataAccessor dataAccessor)
		{
			_dataAccessor = dataAccessor;
		}
		
		/// <summary>
		/// Returns the accessor's result unchanged; isBlaiseDataSet and guid are passed by
		/// reference, so values the accessor sets reach the caller.
		/// </summary>
		internal Resultset ExecuteReader(IStatement statement, BlaiseParameterCollection parameters, ref bool isBlaiseDataSet, ref Guid guid, SchemaTable schemaTable, IDataRecord dataRecord)
		{
			return _dataAccessor.ExecuteReader(statement, parameters, ref isBlaiseDataSet, ref guid, schemaTable, dataRecord);
		}
	}
}
