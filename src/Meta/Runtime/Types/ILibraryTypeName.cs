namespace PritaNor.Blaise.Meta.Runtime.Types
{
    /// <summary>
    /// Represents a Library Typename
    /// </summary>
    public interface ILibraryTypeName : IUserTypeName
    {
        /// <summary>
        /// The name of the library that holds the type.
        /// </summary>
        string Library { get; }
    }
}
