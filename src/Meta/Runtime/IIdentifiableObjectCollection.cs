using System.Collections.Generic;
using PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Runtime
{
    /// <summary>
    /// A prepared collection of identifiable objects some underlying data
    /// </summary>
    public interface IIdentifiableObjectCollection : IEnumerable<IObjectDefinition>
    {
        /// <summary>
        /// Looks up an object by its name.
        /// </summary>
        IObjectDefinition this[string name] { get; }

        /// <summary>
        /// Returns the number of objects in the collection
        /// </summary>
        int Count { get; }
    }
}
