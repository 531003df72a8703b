namespace PritaNor.Blaise.Security.Management.DataLayer.DataObjects
{
    /// <summary>
    /// User record of the credentials database; Password holds the salted hash, Roles the role
    /// names joined by commas, Claims and Preferences their serialized arrays.
    /// </summary>
    public class User
    {
        /// <summary>
        /// Names of the server parks the user is a member of; filled from the Member and Park
        /// tables, so a field and not a property that would be mapped to a column.
        /// </summary>
        public string[] ServerParks;

        /// <summary>
        /// ID
        /// </summary>
        public long Id {get; set;}


        /// <summary>
        /// Name
        /// </summary>
        public string Name {get; set;}


        /// <summary>
        /// NameCaseInsensitive
        /// </summary>
        public string NameCaseInsensitive {get; set;}


        /// <summary>
        /// Password
        /// </summary>
        public string Password {get; set;}


        /// <summary>
        /// Salt
        /// </summary>
        public string Salt {get; set;}


        /// <summary>
        /// Description
        /// </summary>
        public string Description {get; set;}


        /// <summary>
        /// Roles
        /// </summary>
        public string Roles {get; set;}


        /// <summary>
        /// Claims
        /// </summary>
        public string Claims {get; set;}


        /// <summary>
        /// Preferences
        /// </summary>
        public string Preferences {get; set;}


        /// <summary>
        /// LastLogin
        /// </summary>
        public System.DateTime? LastLogin {get; set;}


        /// <summary>
        /// LastLogout
        /// </summary>
        public System.DateTime? LastLogout {get; set;}


        /// <summary>
        /// LastActivity
        /// </summary>
        public System.DateTime? LastActivity {get; set;}


        /// <summary>
        /// RoleId
        /// </summary>
        public long? RoleId {get; set;}

    }
}
