namespace PritaNor.Blaise.Data.GeneralDataInterface
{
    /// <summary>
    /// The named link object interface.
    /// Provides a common interface so that forms can do common work with different types of objects that
    /// have names.
    /// </summary>
    public interface INamedLinkObject
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        string Name { get; set; }
    }
}
