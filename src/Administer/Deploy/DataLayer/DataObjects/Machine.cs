using PritaNor.Blaise.Data.DAL;

namespace PritaNor.Blaise.Administer.Deploy.DataLayer.DataObjects
{
    /// <summary>
    /// Network endpoint record; the ORM lookup by fields matches on every one of these columns
    /// except Id.
    /// </summary>
    public class Machine
    {
        /// <summary>
        /// ID
        /// </summary>
        public long Id {get; set;}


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

    }
}
