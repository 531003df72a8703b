namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
    /// <summary>
    /// Interface for user name and password.
    /// </summary>

    public interface IHasUserNamePassword
    {
        /// <summary>
        /// Both values are plain settable strings. The interface adds no validation, and null or
        /// empty values pass through unchanged.
        /// </summary>
        string UserName { get; set; }
        /// <summary>
        /// This is held as an ordinary string property, so whatever stores or serializes the
        /// implementing type also carries it in the clear.
        /// </summary>
        string Password { get; set; }
    }
}
