/*
 * Declares the asynchronous Begin/End pairs of the load balancer contract so clients can call each
 * operation without blocking. Names and namespaces match the synchronous contract, so WCF maps
 * each BeginX/EndX pair to operation X on the wire. The derived interface adds the 2014/12
 * operations to the 2013/03 ones it inherits. Every Begin call is completed by its End call with
 * the returned IAsyncResult, which yields the result or the fault.
 */
using System;
using System.ServiceModel;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Runtime.DataContract.Common.State;

namespace PritaNor.Blaise.Administer.LoadBalancer.IServiceContract.Async
{
    /// <summary>
    /// The asynchronous form of the load balancer contracts, with the same names and namespaces
    /// as the synchronous form.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/loadbalancer/2014/12", Name = "ILoadBalancerService")]
    public interface ILoadBalancerService : ILoadBalancerServiceMarch
    {
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetAllEndpointInfo2(string nameOfServerPark, AsyncCallback callback, object asyncState);

        /// <summary>
        /// End methods carry no OperationContract; WCF pairs them with their Begin method by name.
        /// </summary>
        EndPointInfo2[] EndGetAllEndpointInfo2(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetVersionResponse(AsyncCallback callback, object asyncState);

        VersionResponse EndGetVersionResponse(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetAllEndpointInfo3(string nameOfServerPark, ClientType clientType, ClientLocation clientLocation, ClientPreferredBinding clientPreferedBinding, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Returns the same EndPointInfo2 type as the second version.
        /// </summary>
        EndPointInfo2[] EndGetAllEndpointInfo3(IAsyncResult result);
    }

    /// <summary>
    /// Operations declared here keep the 2013/03 namespace, even when they are called through the
    /// derived interface.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/loadbalancer/2013/03", Name = "ILoadBalancerService")]
    public interface ILoadBalancerServiceMarch
    {
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetAllEndpointInfo(string nameOfServerPark, AsyncCallback callback, object asyncState);

        EndPointInfo[] EndGetAllEndpointInfo(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetAllSurveyInfo(string nameOfServerPark, AsyncCallback callback, object asyncState);

        SurveyInfo[] EndGetAllSurveyInfo(IAsyncResult result);
    }
}
