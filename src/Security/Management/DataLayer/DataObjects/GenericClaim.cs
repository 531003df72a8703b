namespace PritaNor.Blaise.Security.Management.DataLayer.DataObjects
{
    /// <summary>
    /// Claim definition stored under its claim type.
    /// </summary>
    public class GenericClaim
    {
        /// <summary>
        /// ClaimType
        /// </summary>
        public string ClaimType {get; set;}


        /// <summary>
        /// Definition
        /// </summary>
        public string Definition {get; set;}

    }
}
