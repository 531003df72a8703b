using System.Collections.Generic;
using PritaNor.Blaise.Data.DataValues;

namespace PritaNor.Blaise.Data.Shared
{
	/// <summary>
	/// Interface for field values without any context e.g. not linked to metadata 
	/// </summary>
	public interface IFieldData
	{	
		/// <summary>
		/// Field name and value without metadata.
		/// </summary>
		string Name { get; }
		IDataValue Value { get; }
	}

	/// <summary>
	/// Interface for field values with extra metadata e.g. including fill type, strata levels etc.
	/// </summary>
	public interface IFieldDataEx : IFieldData
	{
		IEnumerable<IPropertyData>PropertyValues { get; }
	}
}
