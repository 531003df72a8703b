using PritaNor.Blaise.Data.DAL;

namespace PritaNor.Blaise.Administer.Deploy.DataLayer.DataObjects
{
    /// <summary>
    /// Server belonging to the park given by ParkId; Roles and Binding are kept as single strings
    /// rather than linked rows.
    /// </summary>
    public class Server
    {
        /// <summary>
        /// ServerID
        /// </summary>
        public long Id {get; set;}


        /// <summary>
        /// ParkID
        /// </summary>
        public long ParkId {get; set;}


        /// <summary>
        /// Name
        /// </summary>
        public string Name {get; set;}


        /// <summary>
        /// ExternalName
        /// </summary>
        public string ExternalName {get; set;}


        /// <summary>
        /// IPaddressv4
        /// </summary>
        public string IPaddressv4 {get; set;}


        /// <summary>
        /// IPaddressv6
        /// </summary>
        public string IPaddressv6 {get; set;}


        /// <summary>
        /// Portnumber
        /// </summary>
        public long Portnumber {get; set;}


        /// <summary>
        /// RootName
        /// </summary>
        public string RootName {get; set;}


        /// <summary>
        /// Roles
        /// </summary>
        public string Roles {get; set;}


        /// <summary>
        /// Binding
        /// </summary>
        public string Binding {get; set;}

    }
}
