using System.ServiceModel;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Runtime.DataContract.Common.State;

namespace PritaNor.Blaise.Administer.LoadBalancer.IServiceContract
{
    /// <summary>
    /// The load balancer of a server park, current version: endpoints with their bindings, chosen
    /// for a kind of client, its location and its preferred binding; and the service's version.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/loadbalancer/2014/12", Name = "ILoadBalancerService")]
    public interface ILoadBalancerService : ILoadBalancerServiceMarch
    {
        [OperationContract]
        EndPointInfo2[] GetAllEndpointInfo2(string nameOfServerPark);

        [OperationContract]
        VersionResponse GetVersionResponse();

        [OperationContract]
        EndPointInfo2[] GetAllEndpointInfo3(string nameOfServerPark, ClientType clientType, ClientLocation clientLocation, ClientPreferredBinding clientPreferedBinding);
    }

    /// <summary>
    /// March: the endpoints and the surveys of a server park.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/loadbalancer/2013/03", Name = "ILoadBalancerService")]
    public interface ILoadBalancerServiceMarch
    {
        [OperationContract]
        EndPointInfo[] GetAllEndpointInfo(string nameOfServerPark);

        [OperationContract]
        SurveyInfo[] GetAllSurveyInfo(string nameOfServerPark);
    }
}
