/*
 * Wraps a WCF Begin/End contract in an event-based async call: GetAllPackagesAsync gives
 * ClientBase.InvokeAsync a begin step, an end step and a completion step. The end step collects
 * the string array and shuts the proxy's channel down. The completion step turns that result, any
 * error, the cancel flag and the caller's user state into a GetAllPackagesCompleted event. Because
 * the end step closes or aborts the proxy, an instance serves only one completed call.
 */
using System;
using System.ServiceModel.Description;
using PritaNor.Blaise.Administer.Package.IServiceContract.Async;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Constants = PritaNor.Blaise.Constants;

namespace PritaNor.Blaise.Administer.Package.ClientProxy.Async
{
    public class PackageServiceClientProxy : ClientBase<IPackageService>, IPackageService
    {
        public PackageServiceClientProxy(Binding binding, string communicationAddress)
            : this(binding, new EndpointAddress(string.Format(Constants.ServiceNames.PackageAddress, communicationAddress)))
        {
        }

        /// <summary>
        /// The web HTTP behavior is added here in the constructor, before any call opens the
        /// channel.
        /// </summary>
        public PackageServiceClientProxy(Binding binding, EndpointAddress address)
            : base(binding, address)
        {
            //WebHttpBehavior
            Endpoint.Behaviors.Add(new WebHttpBehavior());
        }

        public void GetAllPackagesAsync(object userState)
        {
            // The contract call has no inputs, so null is passed as the input values.
            InvokeAsync(OnBeginGetAllPackages, null, OnEndGetAllPackages, OnGetAllPackagesCompleted, userState);
        }

        public event EventHandler<GetAllPackagesCompletedEventArgs> GetAllPackagesCompleted;

        public IAsyncResult BeginGetAllPackages(AsyncCallback callback, object stateArgs)
        {
            return Channel.BeginGetAllPackages(callback, stateArgs);
        }

        public string[] EndGetAllPackages(IAsyncResult result)
        {
            return Channel.EndGetAllPackages(result);
        }

        private IAsyncResult OnBeginGetAllPackages(object[] inValues, AsyncCallback callback, object asyncState)
        {
            return ((IPackageService)this).BeginGetAllPackages(callback, asyncState);
        }

        /// <summary>
        /// This runs after the call finishes. Its return array becomes the Results of the
        /// completion arguments.
        /// </summary>
        private object[] OnEndGetAllPackages(IAsyncResult asyncResult)
        {
            string[] retval = null;
            try
            {
                retval = ((IPackageService)this).EndGetAllPackages(asyncResult);
                // Close can throw. The finally block then aborts the proxy so it is not left
                // half-open. The exception still propagates, and InvokeAsync reports it as the
                // event's Error.
                Close();
            }
            finally
            {
                if (State != CommunicationState.Closed)
                    Abort();
            }
            return new object[] { retval };
        }

        private void OnGetAllPackagesCompleted(object state)
        {
            // With no subscribers, the result and any error are dropped.
            if (GetAllPackagesCompleted != null)
            {
                var invokeArgs = ((InvokeAsyncCompletedEventArgs)(state));
                GetAllPackagesCompleted(this, new GetAllPackagesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}
