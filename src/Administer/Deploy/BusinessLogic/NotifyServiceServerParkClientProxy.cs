/*
 * Implements the notify service contract by fanning each notification out to the servers with the
 * ADMIN role in an instrument's server park. GetProxies reads the park definition and builds one
 * client proxy per such server, all sharing one service token. NotifyClient then calls the
 * matching operation on each proxy, skipping a proxy whose machine id was already notified
 * successfully. It collects the failed machines and, after all attempts, throws a single
 * ApplicationException naming them. The four public notify methods map onto the enum, while the
 * web server change and machine id members throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Administer.Notify.IServiceContract;
using System.Diagnostics;

namespace PritaNor.Blaise.Administer.Deploy.BusinessLogic
{
    public class NotifyServiceServerParkClientProxy : INotifyService, INotifyServiceMarch
    {
		protected enum NotifyOperation
		{
			Deployed,
			Removed,
			Activated,
			Deactivated
		}

        /// <summary>
        /// Returns an empty list when the park definition cannot be read as non-null, which makes
        /// NotifyClient send nothing and throw nothing.
        /// </summary>
        internal List<ProxyItem> GetProxies(string serverpark)
        {
            List<ProxyItem> proxies = new List<ProxyItem>();

            PritaNor.Blaise.Administer.Deploy.BusinessLogic.ServerParkDefinitionLogic logic = 
                new PritaNor.Blaise.Administer.Deploy.BusinessLogic.ServerParkDefinitionLogic();

            // Do roles and then ADMIN role
            IServerParkDefinition def = logic.ReadServerParkDefinition(serverpark);

            if (def != null)
            {
                PritaNor.Blaise.Security.BlaiseTokens tokens = PritaNor.Blaise.Security.ClientProxy.TokenProvider.GetServiceToken();
                foreach (var item in def.GetServers().Where(x => x.Roles.Contains("ADMIN")))
                {
                    // Create a proxy for each and ADD it to proxies
                    PritaNor.Blaise.Administer.Notify.ClientProxy.NotifyServiceClientSuperProxy proxy = 
                        new PritaNor.Blaise.Administer.Notify.ClientProxy.NotifyServiceClientSuperProxy(item.Name,item.Port, tokens); 
                    ProxyItem proxyitem = new ProxyItem() { Machine = item.Name, Proxy = proxy };
                    proxies.Add(proxyitem);
                }
            }

            return proxies;
        }

		protected virtual void NotifyClient(NotifyOperation operation, InstrumentMeta meta)
		{
            List<ProxyItem> proxies = GetProxies(meta.ServerPark);

            List<string> failedMachines = new List<string>();

            // ?remove duplicate machines because the notifications are send by machine not port.
            // skip duplicate machines -- note: difficult in an event based situation since the
            // client must be known before attempting the default notification
            List<string> successfulMachines = new List<string>();

            // GetMachineId is new in April and therefore servers <april will error.
            foreach (ProxyItem item in proxies)
            {
                string machineId = null;
                try
                {
                   // If GetMachineId throws, a fresh Guid is used instead. That id can never
                   // repeat, so such a server is always notified.
                   machineId = item.Proxy.GetMachineId();
                }
                catch (Exception)
                {
                    machineId = Guid.NewGuid().ToString();
                }

                try
                {
                    // Example: two proxies on different ports that both report id "M1" result in
                    // the first being notified and the second being skipped.
                    if (successfulMachines.Contains(machineId) == false)
                    {
                        switch (operation)
                        {
                            case NotifyOperation.Deployed:
                                item.Proxy.NotifyInstrumentDeployed(meta);
                                break;

                            case NotifyOperation.Removed:
                                item.Proxy.NotifyInstrumentRemoved(meta);
                                break;

                            case NotifyOperation.Activated:
                                item.Proxy.NotifyInstrumentActivated(meta);
                                break;

                            case NotifyOperation.Deactivated:
                                item.Proxy.NotifyInstrumentDeactivated(meta);
                                break;

                            default:
                                throw new NotImplementedException(operation.ToString());
                        }
                        // The id is recorded only after a successful call. A later proxy with the
                        // same id is therefore still tried when the earlier one failed.
                        successfulMachines.Add(machineId);
                    }
                }
                catch (Exception ex)
                {
                    Trace.TraceError("{0} failed for {4} with {1}{2}{3}", operation.ToString(), ex.Message, Environment.NewLine, ex.ToString(), item.Machine);
                    failedMachines.Add(item.Machine);
                }
            }

            Trace.TraceInformation("Notify send to {0} machine(s)", successfulMachines.Count);

            // Throwing only after the loop means one failing machine does not stop the others from
            // being notified.
            if (failedMachines.Count > 0)
            {
                throw new ApplicationException(string.Format("{0} failed for machine(s) {1}", operation.ToString(), string.Join(", ", failedMachines)));
            }
		}

		public void NotifyInstrumentDeployed(InstrumentMeta meta)
		{
			NotifyClient(NotifyOperation.Deployed, meta);
		}

		public void NotifyInstrumentRemoved(InstrumentMeta meta)
		{
			NotifyClient(NotifyOperation.Removed, meta);
		}

		public void NotifyInstrumentActivated(InstrumentMeta meta)
		{
			NotifyClient(NotifyOperation.Activated, meta);
		}

		public void NotifyInstrumentDeactivated(InstrumentMeta meta)
		{
			NotifyClient(NotifyOperation.Deactivated, meta);
		}

        public void NotifyInstrumentChangedWebserver(InstrumentMeta meta, string newWebserver, string port)
        {
            throw new NotSupportedException();
        }

        public string GetMachineId()
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Pairs a notify proxy with the server name used in error messages and in the list of failed
    /// machines.
    /// </summary>
    internal class ProxyItem
    {
        public INotifyService Proxy { get; set; }
        public string Machine { get; set; }
    }

}
