namespace PritaNor.Blaise.Security.DataContract.Management
{
    /// <summary>
    /// The user as first sent in 2013; later versions extend it, so the logic can take any of them.
    /// </summary>
    public interface IUser
    {
        string Name { get; set; }

        string Password { get; set; }

        string Description { get; set; }

        string[] Roles { get; set; }

        string[] ServerParks { get; set; }
    }
}
