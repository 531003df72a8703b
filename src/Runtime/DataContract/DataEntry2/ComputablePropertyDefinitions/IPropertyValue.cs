/*
 * Root contract for property values: each one reports its Kind, which lets callers tell the
 * constant, condition and expression cases apart.
 */
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.PropertyValues;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
	public interface IPropertyValue
	{
		PropertyValueKind Kind { get; }
	}
}
