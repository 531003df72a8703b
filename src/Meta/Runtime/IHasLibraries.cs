using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.Runtime
{
    /// <summary>
    /// Indicates that a Prepared Meta Entity can use libraries.
    /// </summary>
    public interface IHasLibraries
    {
        /// <summary>
        /// List of libraries referenced by the datamodel.
        /// </summary>
        ILibraryReferenceCollection Libraries { get;}
 
    }
}
