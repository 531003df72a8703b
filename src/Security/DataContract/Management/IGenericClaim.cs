namespace PritaNor.Blaise.Security.DataContract.Management
{
    /// <summary>
    /// A claim stored on the server as a serialized XML definition.
    /// </summary>
    public interface IGenericClaim
    {
        string ClaimType { get; set; }

        string Definition { get; set; }
    }
}
