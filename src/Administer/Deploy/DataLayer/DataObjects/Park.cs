using PritaNor.Blaise.Data.DAL;

namespace PritaNor.Blaise.Administer.Deploy.DataLayer.DataObjects
{
    /// <summary>
    /// Server park record; the mode fields are stored as numeric codes and the flags control upload
    /// and sync behaviour while connected.
    /// </summary>
    public class Park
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
        /// Loadbalancer
        /// </summary>
        public string Loadbalancer {get; set;}


        /// <summary>
        /// MasterAddress
        /// </summary>
        public string MasterAddress {get; set;}


        /// <summary>
        /// RunMode
        /// </summary>
        public long RunMode {get; set;}


        /// <summary>
        /// IsPublic
        /// </summary>
        public bool IsPublic {get; set;}


        /// <summary>
        /// SessionMode
        /// </summary>
        public long SessionMode {get; set;}


        /// <summary>
        /// AuditTrailMode
        /// </summary>
        public long AuditTrailMode {get; set;}


        /// <summary>
        /// DeleteDataAfterUpload
        /// </summary>
        public bool DeleteDataAfterUpload {get; set;}


        /// <summary>
        /// SyncDataWhenConnected
        /// </summary>
        public bool SyncDataWhenConnected {get; set;}


        /// <summary>
        /// SyncSurveysWhenConnected
        /// </summary>
        public bool SyncSurveysWhenConnected {get; set;}

    }
}
