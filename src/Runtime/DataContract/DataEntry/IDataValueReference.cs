using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry
{
	/// <summary>Defines interface of a reference to something that holds a data value.</summary>
	public interface IDataValueReference : IObjectReference
	{
	}

	/// <summary>Defines interface of a reference to a field by name.</summary>
	public interface IFieldReference : IDataValueReference, IHasFieldName
	{
	}

	/// <summary>Defines interface of a reference to the field that is active on the page.</summary>
	public interface IActiveFieldReference : IDataValueReference
	{
	}

	/// <summary>Defines interface of a reference to a property of a field.</summary>
	public interface IFieldPropertyReference : IDataValueReference, IHasFieldPropertyName
	{
	}

	/// <summary>Defines interface of a reference to a category of a field property.</summary>
	public interface IFieldPropertyCategoryReference : ICategoryReference, IHasFieldPropertyName
	{
	}

	/// <summary>Defines interface of a reference to the interview state.</summary>
	public interface IInterviewStateReference : IObjectReference
	{
	}
}
