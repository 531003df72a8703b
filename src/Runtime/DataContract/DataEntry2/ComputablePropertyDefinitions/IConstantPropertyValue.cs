namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
	/// <summary>
	/// A property value fixed in the page, as opposed to one computed from a condition or an
	/// expression; its Kind is Constant.
	/// </summary>
	public interface IConstantPropertyValue : IPropertyValue
	{
	}
}
