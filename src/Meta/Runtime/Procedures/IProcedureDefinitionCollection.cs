/*
 * An enumerable set of procedure definitions with a count, where a definition is looked up by its
 * name rather than by its position.
 */
using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.Runtime.Procedures
{
    public interface IProcedureDefinitionCollection : IEnumerable<IProcedureDefinition>
    {
        int                         Count       { get; }
        IProcedureDefinition        this[string name]  { get; }
    }
}
