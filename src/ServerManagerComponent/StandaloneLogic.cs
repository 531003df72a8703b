using PritaNor.Blaise.Administer.Deploy.BusinessLogic;

namespace PritaNor.Blaise.ServerManagerComponent
{
    /// <summary>
    /// Server park definition logic for a standalone server, using fixed communication ports.
    /// </summary>
    internal class StandaloneLogic : ServerParkDefinitionLogic
    {
        /// <summary>
        /// Gets the management communication port.
        /// </summary>
        public override int GetManagementCommunicationPort()
        {
            // Fixed value that ignores any configuration. It matches the 8031 port given as the
            // usual example for connecting to a server.
            return 8031;
        }

        /// <summary>
        /// Gets the external (collector) communication port.
        /// </summary>
        public override int GetExternalCommunicationPort()
        {
            // The collector port is also fixed. It stays distinct from the management port so both
            // can be open on one machine.
            return 8033;
        }

        /// <summary>
        /// Gets the web reporting port.
        /// </summary>
        public override int GetWebPort()
        {
            // Web reporting uses the standard HTTP port 80. Binding it may need elevated rights on
            // the host.
            return 80;
        }
    }
}
