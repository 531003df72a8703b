namespace PritaNor.Blaise.Security.DataContract.Management
{
    /// <summary>
    /// Adds the identity claims of 2016/03.
    /// </summary>
    public interface IUser2 : IUser
    {
        IdentityClaim[] Claims { get; set; }
    }
}
