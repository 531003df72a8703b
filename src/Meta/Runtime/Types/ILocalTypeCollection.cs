/*
 * A collection of types grouped by TypeStructure: enumerating it yields the structures that are
 * present, and GetCollection returns the definitions of one structure. GetType and
 * GetTypeDefinition resolve a user type name, and GetFieldTypeName finds the type of a named child
 * within a block type.
 */
using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    public interface ILocalTypeCollection : IEnumerable<TypeStructure>
    {
        bool                   Contains(TypeStructure typeStructure);
        IBaseType              GetType(IUserTypeName typeName);

        IIdentifiableTypeCollection GetCollection (TypeStructure typeStructure);

        IBaseTypeName GetFieldTypeName(IBaseTypeName blockTypeName, string blockChildName);

        void InitStatements();

        ITypeDefinition        GetTypeDefinition(IUserTypeName typeName);
    }
}
