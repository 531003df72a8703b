/*
 * Settable record content: fields, checks, validation status, compressed bytes, a nullable form ID
 * and two status strings; RecordData implements it.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Data.Shared
{
	public interface IRecordData
	{
		IEnumerable<IFieldData> Fields { get; set; }
		IEnumerable<ICheckData> Checks { get; set; }
		ValidationStatus ValidationStatus { get; set; }
		byte[] CompressedData { get; set; }
		int? FormID { get; set; }
		string DataEntryStatus { get; set; }
		string ActiveMode { get; set; }
	}
}
