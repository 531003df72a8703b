/*
 * Shared contract for objects that expose a settable field name. IAssignValueAction extends it.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    public interface IHasFieldName
    {
        string FieldName { get; set; }
    }
}
