/*
 * An enumerable set of type definitions with a count, where a definition is looked up by its type
 * name.
 */
using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    public interface IIdentifiableTypeCollection : IEnumerable<ITypeDefinition>
    {
        ITypeDefinition this[string name] { get; }

        int Count { get; }
    }
}
