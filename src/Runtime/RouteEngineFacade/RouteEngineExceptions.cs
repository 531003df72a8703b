/*
 * Abstract base for route-engine exceptions, derived from ApplicationException, with
 * SessionException as the concrete type for session failures. Both pass the message and inner
 * exception straight to their base.
 */
using System;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
    public abstract class RouteEngineException : ApplicationException
    {
        protected RouteEngineException(string message) : base(message)
        {
        }

        public RouteEngineException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    public class SessionException : RouteEngineException
    {
        public SessionException(string message) : base(message)
        {
        }

        public SessionException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

}
