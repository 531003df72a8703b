/*
 * Wraps the outcome of asynchronous load balancer calls in event arguments for completion
 * handlers. Each class keeps the raw result array given at completion and passes the error,
 * cancellation flag and caller state to AsyncCompletedEventArgs. Its property exposes the first
 * array element, cast to the operation's return type.
 */
using System;
using System.ComponentModel;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Administer.LoadBalancer.IServiceContract;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Security;
using PritaNor.Blaise.Security.ClientProxy;
using PritaNor.Blaise.Shared.ServiceModelEx;

namespace PritaNor.Blaise.Administer.LoadBalancer.ClientProxy.Async
{
    #region EventArgs

    public class GetAllEndpointInfo2CompletedEventArgs : AsyncCompletedEventArgs
    {
        /// <summary>
        /// Result array for the completed call; only element 0 is read, and it must hold an
        /// EndPointInfo2[] or be null.
        /// </summary>
        private readonly object[] results;

        public GetAllEndpointInfo2CompletedEventArgs(object[] results,
                                                     Exception exception,
                                                     bool cancelled,
                                                     object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public EndPointInfo2[] AllEndpointInfo2
        {
            get
            {
                // A null array, as can come with a failed or cancelled call, yields null rather
                // than an exception; a non-null but empty array would throw
                // IndexOutOfRangeException at the index below.
                if (results == null)
                {
                    return null;
                }

                return ((EndPointInfo2[]) results[0]);
            }
        }
    }

    public class GetAllEndpointInfo3CompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;

        public GetAllEndpointInfo3CompletedEventArgs(object[] results,
                                                     Exception exception,
                                                     bool cancelled,
                                                     object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        /// <summary>
        /// Same payload shape as the GetAllEndpointInfo2 arguments: the property keeps the
        /// AllEndpointInfo2 name and returns results[0] as EndPointInfo2[].
        /// </summary>
        public EndPointInfo2[] AllEndpointInfo2
        {
            get
            {
                if (results == null)
                {
                    return null;
                }

                return ((EndPointInfo2[]) results[0]);
            }
        }
    }

    public class GetVersionResponseCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;

        public GetVersionResponseCompletedEventArgs(object[] results,
                                                    Exception exception,
                                                    bool cancelled,
                                                    object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public VersionResponse VersionResponse
        {
            get
            {
                if (results == null)
                {
                    return null;
                }

                // The cast throws InvalidCastException if element 0 is neither null nor a
                // VersionResponse.
                return ((VersionResponse) results[0]);
            }
        }
    }

    #endregion
}
