namespace PritaNor.Blaise.Meta.Runtime 
{ 
	using PritaNor.Blaise.Meta.Model;

	/// <summary>
	/// Object information of a paramter
	/// </summary>
	public interface IParameterInformation : ITypedObjectInformation
	{
		/// <summary>
		/// Use of the parameter
		/// </summary>
		ParameterUsage Usage { get;}

		/// <summary>
		/// Name of the datamodel the parameter is used in
		/// </summary>
		string UsedDatamodelName { get;}

		/// <summary>
		/// Indicates if the parameter was generated
		/// </summary>
		bool IsGenerated { get; }
	}
}
