/*
 * Exposes three settable collections of search paths, for source, library and data model files.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Shared.Parsing
{
    public interface IHasSearchPaths
    {
        ICollection<string> SourceSearchPaths { get; set; }
        ICollection<string> LibrarySearchPaths { get; set; }
        ICollection<string> DataModelSearchPaths { get; set; }
    }
}
