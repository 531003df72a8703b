/*
 * A name paired with an IDataValue, the item type of IFieldDataEx.PropertyValues.
 */
using PritaNor.Blaise.Data.DataValues;

namespace PritaNor.Blaise.Data.Shared
{
	public interface IPropertyData
	{	
		string Name { get; }
		IDataValue Value { get; }
	}
}
