namespace PritaNor.Blaise.Meta.Runtime
{
	/// <summary>
	/// Object information that represents an file
	/// </summary>
	public interface IFileInformation: IObjectInformation
	{
		/// <summary>
		/// Name of the datamodel the file is used in
		/// </summary>
		string DatamodelName { get; }

		/// <summary>
		/// Name of the file
		/// </summary>
		string FileName{ get;}
	}
}
