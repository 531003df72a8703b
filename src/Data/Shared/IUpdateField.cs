/*
 * A field whose properties can be fetched by name, with a primary-key flag.
 */
using PritaNor.Blaise.Data.DataValues;

namespace PritaNor.Blaise.Data.Shared
{
	public interface IUpdateField : IFieldDataEx
	{
		IPropertyData GetProperty(string name);
		bool IsPrimaryKeyField { get; }
	}
}
