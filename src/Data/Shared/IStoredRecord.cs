using System.Collections.Generic;
using System.IO;

namespace PritaNor.Blaise.Data.Shared
{
	/// <summary>
	/// A record as it was stored on disk, including admin data.
	/// </summary>
	public interface IStoredRecord
	{	
        int FormID { get; }
		ValidationStatus ValidationStatus { get; }
		string Status { get; }
		IEnumerable<IFieldData> Fields { get; }
		IEnumerable<ICheckData> Checks { get; }

		/// <summary>
		/// Get a field that was stored.
		/// </summary>
		/// <param name="name">The name of the field</param>
		/// <returns>The field, or null if it was not found</returns>
		IFieldData GetField(string name);
		/// <summary>
		/// Looks up a stored check by name.
		/// </summary>
		ICheckData GetCheck(string name);
		string DataStream { get; set; }
		void ReadCompressedData(Stream sourceStream);
		void WriteCompressedData(Stream targetStream);
	}
}
