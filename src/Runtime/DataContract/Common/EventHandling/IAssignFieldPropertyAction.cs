namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    /// <summary>
    /// Represents the interface of an action that assigns a property of a data field.
    /// </summary>
    public interface IAssignFieldPropertyAction : 
        IAssignValueAction,
        IHasFieldName    
    {
        /// <summary>
        /// Gets or sets the field property of the named data field.
        /// </summary>
        string FieldPropertyName { get; set; }
    }
}
