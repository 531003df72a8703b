// Stand-in for the load balancer of the server park (a host this project does not hold): it lists this park's
// endpoints, one for each role of each server of the park's definition (read with
// ServerParkDefinitionLogic), and its surveys (DeployLogic). It answers with the version of the contract it
// serves.
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Administer.Deploy.BusinessLogic;
using PritaNor.Blaise.Administer.LoadBalancer.IServiceContract;
using PritaNor.Blaise.Runtime.DataContract.Common.State;

namespace PritaNor.Blaise.Stubs.ServerPark
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class LoadBalancerService : ILoadBalancerService
    {
        public EndPointInfo[] GetAllEndpointInfo(string nameOfServerPark)
        {
            return EndPoints(nameOfServerPark).Select(endPoint => new EndPointInfo(endPoint)).ToArray();
        }

        public EndPointInfo2[] GetAllEndpointInfo2(string nameOfServerPark)
        {
            return EndPoints(nameOfServerPark).ToArray();
        }

        /// <summary>
        /// Every kind of client is given the same servers, with the binding each is hosted with.
        /// </summary>
        public EndPointInfo2[] GetAllEndpointInfo3(string nameOfServerPark, ClientType clientType, ClientLocation clientLocation, ClientPreferredBinding clientPreferedBinding)
        {
            return EndPoints(nameOfServerPark).ToArray();
        }

        public SurveyInfo[] GetAllSurveyInfo(string nameOfServerPark)
        {
            return new DeployLogic().GetListOfInstruments().Where(instrument => string.Equals(instrument.ServerPark, nameOfServerPark, System.StringComparison.OrdinalIgnoreCase))
                .Select(instrument => new SurveyInfo { Id = instrument.InstrumentId, Name = instrument.InstrumentName }).ToArray();
        }

        public VersionResponse GetVersionResponse()
        {
            return ServerPark.VersionOf(typeof(ILoadBalancerService));
        }

        private static IEnumerable<EndPointInfo2> EndPoints(string nameOfServerPark)
        {
            IServerParkDefinition park = new ServerParkDefinitionLogic().ReadServerParkDefinition(nameOfServerPark);
            if (park == null)
            {
                return Enumerable.Empty<EndPointInfo2>();
            }
            return park.GetServers().SelectMany(server => server.Roles.Select(role => new EndPointInfo2
            {
                Name = role,
                ServerName = server.Name,
                Port = server.Port,
                Binding = server is IHasBinding ? ((IHasBinding)server).Binding : "http"
            }));
        }
    }
}
