namespace PritaNor.Blaise.Data.Interface
{
    /// <summary>
    /// The named link object interface: the objects of a data interface that have a name.
    /// </summary>
    public interface INamedLinkObject
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        string Name { get; set; }
    }
}
