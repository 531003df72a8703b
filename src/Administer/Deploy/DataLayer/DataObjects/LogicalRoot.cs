using PritaNor.Blaise.Data.DAL;

namespace PritaNor.Blaise.Administer.Deploy.DataLayer.DataObjects
{
    /// <summary>
    /// Named root location; WebsiteId holds the id of the website it belongs to.
    /// </summary>
    public class LogicalRoot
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
        /// Location
        /// </summary>
        public string Location {get; set;}


        /// <summary>
        /// WebsiteID
        /// </summary>
        public long WebsiteId {get; set;}

    }
}
