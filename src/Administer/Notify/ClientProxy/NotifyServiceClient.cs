/*
 * Typed WCF client for the notify service, built on ClientBase over INotifyService and also
 * exposing INotifyServiceMarch. Each instrument notification forwards to the channel cast to
 * INotifyServiceMarch, while GetMachineId uses the INotifyService channel directly. Callers should
 * use the binding-and-address constructor, since the configuration-name constructor is marked
 * obsolete.
 */
using System;
using System.Linq;
using System.ServiceModel;
using PritaNor.Blaise.Administer.Notify.IServiceContract;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using System.ServiceModel.Channels;


namespace PritaNor.Blaise.Administer.Notify.ClientProxy
{
    public class NotifyServiceClient : ClientBase<INotifyService>, INotifyService, INotifyServiceMarch
    {
        public NotifyServiceClient()
        {            
        }

        /// <summary>
        /// Kept only for existing callers. The compiler warns on use because the named endpoint
        /// configuration is no longer in app.config.
        /// </summary>
        [Obsolete("Configuration is removed from app.config, use NotifyServiceClient(Binding binding, EndpointAddress remoteAddress) instead")]
        public NotifyServiceClient(string endpointConfigurationName) :
            base(endpointConfigurationName)
        {
           // empty
        }

        /// <summary>
        /// Binding and address come from the caller. NotifyServiceClientSuperProxy passes an
        /// unsecured BasicHttpBinding here.
        /// </summary>
        public NotifyServiceClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) :
            base(binding, remoteAddress)
        {
            // empty
        }

        /// <summary>
        /// The channel is typed as INotifyService, so this cast needs the channel object to also
        /// implement INotifyServiceMarch. If it does not, the call throws InvalidCastException
        /// before any message is sent.
        /// </summary>
        public void NotifyInstrumentDeployed(InstrumentMeta meta)
        {
            ((INotifyServiceMarch)base.Channel).NotifyInstrumentDeployed(meta);
        }

        public void NotifyInstrumentRemoved(InstrumentMeta meta)
        {
            ((INotifyServiceMarch)base.Channel).NotifyInstrumentRemoved(meta);
        }

        public void NotifyInstrumentActivated(InstrumentMeta meta)
        {
            ((INotifyServiceMarch)base.Channel).NotifyInstrumentActivated(meta);
        }

        public void NotifyInstrumentDeactivated(InstrumentMeta meta)
        {
            ((INotifyServiceMarch)base.Channel).NotifyInstrumentDeactivated(meta);
        }

        public void NotifyInstrumentChangedWebserver(InstrumentMeta meta, string newWebserver, string port)
        {
            ((INotifyServiceMarch)base.Channel).NotifyInstrumentChangedWebserver(meta, newWebserver, port);
        }

        public string GetMachineId()
        {
            // No cast is needed here, because GetMachineId is called through the INotifyService
            // channel type.
            return base.Channel.GetMachineId();
        }
    }
}
