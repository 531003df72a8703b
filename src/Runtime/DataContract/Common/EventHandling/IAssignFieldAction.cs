namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    /// <summary>
    /// An action that assigns ValueAsString to the field named by FieldName.
    /// </summary>
    public interface IAssignFieldAction : IAction, IAssignValueAction
    {
    }
}
