/*
 * Contract for a record store. Records are read by key field values, by a key value with a key
 * name, or by form ID, and deleted by key fields or form ID, either as IUpdateRecord and
 * IStoredRecord objects or as compressed byte arrays. Single writes take a ValidationStatus, a
 * nullable form ID and optional data entry status and active mode strings. The batch write takes
 * IRecordData items instead, which hold those same values. Search and query calls return
 * ISearchResult, IQueryResult, IQueryResult2 and IQueryStreamResult.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Data.Shared
{
    public interface IDataProvider
	{
		void SetDataModelName(string fileName);
		int WriteRecord(IUpdateRecord record, ValidationStatus validationStatus, int? formID, string dataEntryStatus = "", string activeMode = "");

		string DataFileName { get; set; }
		IStoredRecord ReadRecord(IEnumerable<IFieldData> keyFields, string keyName);
		IStoredRecord ReadRecord(string keyValue, string keyName);
		IStoredRecord ReadRecord(int formID);
        void DeleteRecord(IEnumerable<IFieldData> keyFields);
        void DeleteRecord(int formID);
        /// <summary>
        /// startIndex is nullable, like ISearchResult.StartIndex.
        /// </summary>
        ISearchResult SearchRecords(string searchString, string keyName, int maxResults, IEnumerable<string> fieldFilter, int? startIndex);

		IQueryResult QueryData(string commandText, IEnumerable<object> parameters);
		IQueryResult2 ExecuteQuery(IQuerySettings querySettings, IEnumerable<object> parameters);

		IQueryStreamResult QueryDataStreams(string commandText, string keyName, IEnumerable<object> parameters);

		byte [] ReadCompressedData(IEnumerable<IFieldData> keyFields, string keyName);
		byte [] ReadCompressedData(string keyValue, string keyName);
		byte [] ReadCompressedData(int FormID);

		int WriteCompressedData(byte[] data, ValidationStatus validationStatus, IEnumerable<IFieldData> keyFields, int? formID, bool insertOnly = false, string dataEntryStatus = "", string activeMode = "");

		IEnumerable<int> WriteCompressedData(List<IRecordData> records, bool insertOnly = false, bool renew = true);
		void DeleteAll();
	}
}
