namespace PritaNor.Blaise.Security.Management.DataLayer.DataObjects
{
    /// <summary>
    /// Permission value of one action for a role.
    /// </summary>
    public class RolePermission
    {
        /// <summary>
        /// RoleId
        /// </summary>
        public long RoleId {get; set;}


        /// <summary>
        /// Action
        /// </summary>
        public string Action {get; set;}


        /// <summary>
        /// Permission
        /// </summary>
        public long Permission {get; set;}

    }
}
