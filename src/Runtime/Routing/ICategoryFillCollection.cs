namespace PritaNor.Blaise.Runtime.Routing
    {
    /// <summary>
    /// An interface to a collection of computed fills (2. Category fills) with Code.
    /// The first level of the two level checktype fill result.
    /// </summary>
    public interface ICategoryFillCollection : IComputedFillCollection
        {
        /// <summary>
        /// The category code this group of fills belongs to.
        /// </summary>
        int Code { get; }
        string Role { get; }
        }
    }
