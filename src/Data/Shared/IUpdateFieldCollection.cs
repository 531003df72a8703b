/*
 * Editable field collections. Fields are added by name and data type, copied in one at a time,
 * assigned as a whole set, or set from untyped strings. The Ex variant also returns a single field
 * by name as an IUpdateField.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Data.Shared
{
	public interface IUpdateFieldCollection: IEnumerable<IFieldData>
	{
		void Clear();
		IFieldData Add(string name, PritaNor.Blaise.Meta.ValueTypes.DataType datatype);
		void AddCopyOf(IFieldData value);
		void Assign(IEnumerable<IFieldData> fields);
		void SetUntypedValue(string fieldName, string untypedValue);
        bool ContainsData { get; }
	}

	public interface IUpdateFieldCollectionEx : IUpdateFieldCollection
	{
		IUpdateField GetUpdateField(string name);
	}
}
