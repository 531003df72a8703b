namespace PritaNor.Blaise.Runtime.Routing
    {
    /// <summary>
    /// An interface to a collection of computed fills (1. Question fills)
    /// where a variable is in a specific role.
    /// </summary>
    public interface IRoleFillCollection : IComputedFillCollection
        {
        /// <summary>
        /// The role the variables of this collection are in.
        /// </summary>
        string Role { get; }
        }
    }
