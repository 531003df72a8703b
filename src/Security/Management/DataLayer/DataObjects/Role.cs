namespace PritaNor.Blaise.Security.Management.DataLayer.DataObjects
{
    /// <summary>
    /// Role record; its permissions are the RolePermission rows with its Id.
    /// </summary>
    public class Role
    {
        /// <summary>
        /// Id
        /// </summary>
        public long Id {get; set;}


        /// <summary>
        /// Name
        /// </summary>
        public string Name {get; set;}


        /// <summary>
        /// Description
        /// </summary>
        public string Description {get; set;}

    }
}
