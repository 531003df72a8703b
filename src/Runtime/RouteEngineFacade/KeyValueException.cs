/*
 * Route-engine exception type for key value failures, carrying a message and, optionally, the
 * underlying exception.
 */
using System;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
    public class KeyValueException : RouteEngineException
    {
        public KeyValueException(string message) : base(message)
        {
        }

        public KeyValueException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
