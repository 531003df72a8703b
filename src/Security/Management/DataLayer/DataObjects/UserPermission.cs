namespace PritaNor.Blaise.Security.Management.DataLayer.DataObjects
{
    /// <summary>
    /// Permission value of one action for a user.
    /// </summary>
    public class UserPermission
    {
        /// <summary>
        /// UserId
        /// </summary>
        public long UserId {get; set;}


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
