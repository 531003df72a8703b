// Stand-in for the server park that the app (MainActivity over ServerManagerComponent/Shared.App) and the project's client proxies reach: the
// park's hosts are not part of this project, the logic behind them is. At start it defines its park with
// ServerParkDefinitionLogic (this machine's roles, each on the port and binding it gives them), opens Mono's WCF
// hosts on localhost for the contracts the project's callers reach, each handing on to the project's own class
// (or, where the project has none, to the classes beside this file, which answer from the park's state), and
// deploys each package of a folder with DeployLogic, which tells the park's ADMIN server, so that
// NotifyLogic extracts and configures it as a server does.
// Settings are the app settings of the running program: DeployFolder, ServerManagerDatabase,
// ConfigurationDatabase, ExternalCommunicationPort, ManagementCommunicationPort and ExternalBinding as the
// project reads them, and ServerParkName, ServerParkUser and ServerParkPassword (the one user the token service
// knows).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Administer.Deploy.BusinessLogic;
using PritaNor.Blaise.Administer.Deploy.IServiceContract;
using PritaNor.Blaise.Administer.LoadBalancer.IServiceContract;
using PritaNor.Blaise.Administer.Notify.BusinessLogic;
using PritaNor.Blaise.Administer.Notify.IServiceContract;
using PritaNor.Blaise.Administer.Package;
using PritaNor.Blaise.Administer.Package.IServiceContract;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Runtime.AuditTrail.IServiceContract;
using PritaNor.Blaise.Runtime.AuditTrail.ServiceContract;
using PritaNor.Blaise.Runtime.Cati.IServiceContract;
using PritaNor.Blaise.Runtime.Cati.ServiceContract;
using PritaNor.Blaise.Runtime.Classification.IServiceContract;
using PritaNor.Blaise.Runtime.Classification.ServiceContract;
using PritaNor.Blaise.Runtime.Data.IServiceContract;
using PritaNor.Blaise.Runtime.Data.ServiceContract;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataEntry2.IServiceContract;
using PritaNor.Blaise.Runtime.DataEntry2.ServiceContract;
using PritaNor.Blaise.Runtime.InstrumentDefinition.IServiceContract;
using PritaNor.Blaise.Runtime.InstrumentDefinition.ServiceContract;
using PritaNor.Blaise.Runtime.Resource.IServiceContract;
using PritaNor.Blaise.Runtime.Resource.ServiceContract;
using PritaNor.Blaise.Runtime.Session.IServiceContract;
using PritaNor.Blaise.Runtime.Session.ServiceContract;
using PritaNor.Blaise.ServerManagerComponent;
using PritaNor.Blaise.Shared.ServiceModelEx;
using ConfigurationManager = PritaNor.Blaise.Shared.Util.ConfigurationManager;
using File = System.IO.File;

namespace PritaNor.Blaise.Stubs.ServerPark
{
    public class ServerPark : MarshalByRefObject, IDisposable
    {
        private readonly List<ServiceHostBase> _hosts = new List<ServiceHostBase>();
        private SecurityTokenService.SecurityTokenService _tokenService;
        private PortSharing _sharing;

        /// <summary>
        /// The name of the park, from the setting ServerParkName.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Starts the park of this program's settings and deploys the packages (*.bpkg) of the folder.
        /// </summary>
        public static ServerPark Start(string packageFolder)
        {
            var park = new ServerPark();
            park.Open(packageFolder);
            return park;
        }

        public void Open(string packageFolder)
        {
            Name = ConfigurationManager.AppSettings["ServerParkName"];
            int external = int.Parse(ConfigurationManager.AppSettings["ExternalCommunicationPort"]);
            int management = int.Parse(ConfigurationManager.AppSettings["ManagementCommunicationPort"]);

            // This machine's server manager and configuration files, in the deploy folder where the app on this
            // machine reads them (ServerManagerComponent's local server manager, as the app opens it).
            new StandaloneImplementation().Initialize();
            var logic = new ServerParkDefinitionLogic();
            logic.UpdateDefinedRoles(ServerParkRoles.AllowedRoles.Where(role => role != ServerParkRoles.WebRole).ToArray());
            logic.CreateServerParkDefinition(new ServerParkDefinition201603
            {
                Name = Name,
                Location = Path.GetFullPath(new NotifyLogic().GetRootFolder(Name)),
                RunMode = RunMode.ThickClient,
                LoadBalancer = string.Format("http://localhost:{0}", external),
                MasterAddress = logic.ReadMasterAddress(),
                // One server entry for each port and binding that ServerParkDefinitionLogic gives this machine's roles.
                Servers = logic.ReadDefinedRoles().Cast<RoleInfo2>().GroupBy(role => role.Port + role.Binding)
                    .Select(group => new ServerDefinition3 { Name = "localhost", IPAddressV4 = string.Empty, IPAddressV6 = string.Empty, Port = group.First().Port, Binding = group.First().Binding, Roles = group.Select(role => role.Name).ToArray() })
                    .ToArray()
            });

            // Each service listens where its callers look for it: the ADMIN server's services on the management
            // port, the other roles' on the external port, where the app also logs on and reads the park; the
            // app sends a survey's data to the port it installed the survey from (the management port). The
            // management port carries http and, for ServerParkLogic's lookup, the deploy service over net.tcp.
            _sharing = new PortSharing(management);
            _tokenService = new SecurityTokenService.SecurityTokenService(ConfigurationManager.AppSettings["ServerParkUser"], ConfigurationManager.AppSettings["ServerParkPassword"]);
            var deploy = new DeployService();
            Host(deploy, typeof(IDeployService), ServiceNames.DeployAddress, external, _sharing.HttpPort);
            Host(deploy, typeof(IDeployService), ServiceNames.DeployAddress.Replace("http", "net.tcp"), new NetTcpBinding(SecurityMode.None) { MaxReceivedMessageSize = int.MaxValue }, management);
            Host(new NotifyService(), typeof(INotifyService), ServiceNames.NotifyAddress, _sharing.HttpPort);
            Host(new LoadBalancerService(), typeof(ILoadBalancerService), ServiceNames.LoadBalancerAddress.Replace("{0}", "http://{0}:{1}"), external);
            Host(new DataService(), typeof(IDataService), ServiceNames.DataAddress, external, _sharing.HttpPort);
            Host(new SessionService(), typeof(ISessionService), ServiceNames.SessionAddress, external);
            Host(new AuditTrailService(), typeof(IAuditTrailService), ServiceNames.AuditTrailAddress, external);
            Host(new ResourceService(), typeof(IResourceService), ServiceNames.Resource2Address, external);
            Host(new ClassificationService(), typeof(IClassificationService), ServiceNames.ClassificationAddress, external);
            Host(new InstrumentDefinitionService(), typeof(IInstrumentDefinitionService), ServiceNames.InstrumentDefinitionAddress, external);
            Host(new CatiDataService(), typeof(ICatiDataService), ServiceNames.CatiDataAddress, external);
            var dataEntry = new DataEntryService();
            Host(dataEntry, typeof(IDataEntryService), ServiceNames.DataEntry2Address, external);
            Host(dataEntry, typeof(IDataEntryService), ServiceNames.DataEntry2Address + ServiceNames.ZipPostFix, new GZipMessageEncodingBinding(), external);
            var packages = new WebServiceHost(new PackageService());
            packages.AddServiceEndpoint(typeof(IPackageService), new WebHttpBinding(), string.Format(ServiceNames.PackageAddress, "http://localhost:" + _sharing.HttpPort));
            _hosts.Add(packages);
            _tokenService.Open(external);
            _tokenService.Open(_sharing.HttpPort);
            foreach (ServiceHostBase host in _hosts)
            {
                host.Open();
            }

            if (Directory.Exists(packageFolder))
            {
                foreach (string package in Directory.GetFiles(packageFolder, "*.bpkg"))
                {
                    Deploy(package);
                }
            }
        }

        /// <summary>
        /// Deploys a package to this park as an uploaded package is deployed.
        /// </summary>
        public void Deploy(string packageFile)
        {
            Manifest manifest = IO.GetManifest(packageFile);
            using (var message = new InstrumentUploadMessage { Meta = new InstrumentMeta { InstrumentName = manifest.Name, InstrumentId = manifest.Id, ServerPark = Name, InstallDate = DateTime.Now }, FileByteStream = File.OpenRead(packageFile) })
            {
                EDeployResult result = new DeployLogic().DeployInstrument(message);
                if (result != EDeployResult.OK)
                {
                    throw new InvalidOperationException(string.Format("{0} was not deployed: {1}", packageFile, result));
                }
            }
        }

        /// <summary>
        /// The data interface file of a deployed instrument, as this park's configuration names it.
        /// </summary>
        public string GetDataFileName(string instrumentName)
        {
            return new PritaNor.Blaise.Runtime.Configuration.BusinessLogic.ConfigurationLogic().GetInstrumentConfigurationByName(instrumentName).DataFileName;
        }

        /// <summary>
        /// The version of a contract this park serves: its own, the date its namespace ends in, and as the
        /// minimum the oldest contract it extends.
        /// </summary>
        internal static VersionResponse VersionOf(Type contract)
        {
            List<VersionInfo> versions = new[] { contract }.Concat(contract.GetInterfaces())
                .Select(type => ((ServiceContractAttribute)Attribute.GetCustomAttribute(type, typeof(ServiceContractAttribute))).Namespace.Split('/'))
                .Select(parts => new VersionInfo { Year = int.Parse(parts[parts.Length - 2]), Month = int.Parse(parts[parts.Length - 1]) })
                .ToList();
            return new VersionResponse { CurrentVersion = versions[0], MinimumVersion = versions.OrderBy(version => version.Year * 12 + version.Month).First() };
        }

        public void Dispose()
        {
            foreach (ServiceHostBase host in _hosts)
            {
                host.Close();
            }
            _hosts.Clear();
            if (_tokenService != null)
            {
                _tokenService.Dispose();
                _tokenService = null;
                _sharing.Dispose();
            }
        }

        /// <summary>
        /// The park lives as long as the domain that holds it.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// One host for each port: Mono's ServiceHost listens only on the port of its first http endpoint.
        /// </summary>
        private void Host(object service, Type contract, string addressFormat, params int[] ports)
        {
            Host(service, contract, addressFormat, new LargeMessageBasicHttpBinding(BasicHttpSecurityMode.None), ports);
        }

        private void Host(object service, Type contract, string addressFormat, Binding binding, params int[] ports)
        {
            foreach (int port in ports)
            {
                var host = new ServiceHost(service);
                var behavior = host.Description.Behaviors.Find<ServiceBehaviorAttribute>();
                behavior.InstanceContextMode = InstanceContextMode.Single;
                behavior.ConcurrencyMode = ConcurrencyMode.Multiple;
                behavior.IncludeExceptionDetailInFaults = true;
                string address = string.Format(addressFormat, "localhost", port);
                // net.tcp listens behind the management port's sharing
                if (binding is NetTcpBinding)
                {
                    host.AddServiceEndpoint(contract, binding, address, new Uri(string.Format(addressFormat, "localhost", _sharing.NetTcpPort)));
                }
                else
                {
                    host.AddServiceEndpoint(contract, binding, address);
                }
                _hosts.Add(host);
            }
        }
    }
}
