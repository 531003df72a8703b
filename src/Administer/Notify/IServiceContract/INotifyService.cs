using System.ServiceModel;
using PritaNor.Blaise.Administer.DataContract.Deploy;

namespace PritaNor.Blaise.Administer.Notify.IServiceContract
{
    /// <summary>
    /// The notify service of a park's ADMIN servers, as of April: adds the machine id, which
    /// servers older than April do not know.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/notify/2013/04", Name = "INotifyService")]
    public interface INotifyService : INotifyServiceMarch
    {
        [OperationContract]
        string GetMachineId();
    }

    /// <summary>
    /// Tells a server about the lifecycle of an instrument in its park.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/notify/2013/03", Name = "INotifyService")]
    public interface INotifyServiceMarch
    {
        [OperationContract]
        void NotifyInstrumentDeployed(InstrumentMeta meta);

        [OperationContract]
        void NotifyInstrumentRemoved(InstrumentMeta meta);

        [OperationContract]
        void NotifyInstrumentActivated(InstrumentMeta meta);

        [OperationContract]
        void NotifyInstrumentDeactivated(InstrumentMeta meta);

        /// <summary>
        /// The instrument is now served by newWebserver on port.
        /// </summary>
        [OperationContract]
        void NotifyInstrumentChangedWebserver(InstrumentMeta meta, string newWebserver, string port);
    }
}
