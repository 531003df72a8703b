namespace PritaNor.Blaise.Meta.Runtime
{ 
    using PritaNor.Blaise.Meta.Runtime.Types;

    /// <summary>
	/// Object information that represents an typed object
	/// </summary>
	public interface ITypedObjectInformation: IObjectInformation, IMetaEntityItem
	{
		/// <summary>
		/// Fully qualified name of the corresponding type
		/// </summary>
        IBaseTypeName TypeName { get; }
		
        /// <summary>
        /// Returns the information for the element item of this object.
        /// </summary>
        ITypedObjectInformation GetItemInformation();
	}
}
