/*
 * Void-response action that carries a primary key value and a super-appointment flag.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    public interface IAddDaybatchRecordAction : IVoidResponseAction, IHasGetPrimaryKeyValue
    {
        bool GetSuperAppointment();
    }
}
