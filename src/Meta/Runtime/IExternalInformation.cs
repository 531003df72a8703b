namespace PritaNor.Blaise.Meta.Runtime
{ 
    using PritaNor.Blaise.Shared.Collections;
    /// <summary>
    /// Object information for a external file
    /// </summary>
    public interface IExternalInformation : IFileInformation
    { 
        /// <summary>
        /// Collection of field filters
        /// </summary>
        IStringCollection FieldFilter { get; }

        /// <summary>
        /// Indicates that the external is dynamic
        /// </summary>
        bool IsDynamic { get;}
    }
}
