namespace PritaNor.Blaise.Runtime.ClientLogicAsync
{
    using System.Collections.Generic;
    using System.ServiceModel.Channels;
    using PritaNor.Blaise.Runtime.ClientLogic;
    using PritaNor.Blaise.Security;
    using PritaNor.Blaise.Shared.ServiceModelEx;

    /// <summary>
    /// Serverpark logic manager async
    /// </summary>
    public class ServerParkLogicManagerAsync : ServerParkLogicManager
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ServerParkLogicManagerAsync" /> class.
        /// </summary>
        /// <param name="endpoints">The endpoints.</param>
        /// <param name="serverPark">The serverpark name.</param>
        /// <param name="tokens">The tokens.</param>
        internal ServerParkLogicManagerAsync(
            IEnumerable<IServerDefinition> endpoints, string serverPark, BlaiseTokens tokens)
            : base(endpoints, serverPark, tokens)
        {
        }

        /// <summary>
        /// Creates the classification logic.
        /// </summary>
        /// <returns>
        /// The classification logic
        /// </returns>
        public override ClassificationLogic CreateClassificationLogic()
        {
            // Each call returns a new logic object bound to the classification endpoint and the
            // manager's tokens.
            return new ClassificationLogicAsync(ClassificationEndPoint, Tokens);
        }

        /// <summary>
        /// Creates the data entry logic.
        /// </summary>
        /// <returns>
        /// The data entry logic
        /// </returns>
        public override DataEntryLogic CreateDataEntryLogic()
        {
            // Data entry is the only logic here that is also given the server park name.
            return new DataEntryLogicAsync(DataEntryEndPoint, ServerPark, Tokens);
        }

        /// <summary>
        /// Creates the resource logic.
        /// </summary>
        /// <returns>
        /// The resource logic
        /// </returns>
        public override ResourceLogic CreateResourceLogic()
        {
            // Returns the asynchronous resource logic, so resource requests from this manager go
            // through the retrying proxy calls.
            return new ResourceLogicAsync(ResourceEndPoint, Tokens);
        }

        /// <summary>
        /// Creates the audit trail logic.
        /// </summary>
        /// <returns>
        /// The audit trail logic
        /// </returns>
        public override AuditTrailLogic CreateAuditTrailLogic()
        {
            // Like the other factories, this builds a new object on every call instead of reusing
            // one.
            return new AuditTrailLogicAsync(AuditTrailEndPoint, Tokens);
        }
    }
}
