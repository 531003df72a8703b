namespace PritaNor.Blaise.Security.Management.DataLayer.DataObjects
{
    /// <summary>
    /// Membership of a user in a server park.
    /// </summary>
    public class Member
    {
        /// <summary>
        /// Id
        /// </summary>
        public long Id {get; set;}


        /// <summary>
        /// UserId
        /// </summary>
        public long UserId {get; set;}


        /// <summary>
        /// ParkId
        /// </summary>
        public long ParkId {get; set;}

    }
}
