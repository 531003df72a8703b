/*
 * Action contract that names a field and carries the value to assign to it as a string.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    public interface IAssignValueAction : IHasFieldName
    {
        string ValueAsString { get; set; }
    }
}
