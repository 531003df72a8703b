using System;
using System.ServiceModel;

namespace PritaNor.Blaise.Shared.ServiceModelEx
{
    /// <summary>
    /// Runs one piece of work on a WCF client and then releases the client, the way a using block
    /// would, but without Dispose's habit of throwing from Close on a faulted channel.
    /// </summary>
    public static class ClientCommunicationAction
    {
        /// <summary>
        /// The fault code a service answers with when the access token it was sent is no longer
        /// valid.
        /// </summary>
        private const string AccessTokenInvalid = "access_token_invalid";

        /// <summary>
        /// Runs action on client, then closes the client. When the service refuses the access
        /// token and a refreshTokenAction is given, the tokens are refreshed and the action runs
        /// once more on the same client. Any exception reaches the caller; the client is aborted
        /// whenever it could not be closed.
        /// </summary>
        public static void Using<T>(T client, Action<T> action, Action refreshTokenAction = null)
            where T : ICommunicationObject
        {
            try
            {
                try
                {
                    action(client);
                }
                catch (FaultException faultException)
                {
                    if (refreshTokenAction == null || faultException.Code.Name != AccessTokenInvalid)
                    {
                        throw;
                    }
                    refreshTokenAction();
                    action(client);
                }
                client.Close();
            }
            finally
            {
                if (client.State != CommunicationState.Closed)
                {
                    client.Abort();
                }
            }
        }
    }
}
