/*
 * A procedure definition that is also an object scope, and it carries an alien definition and a
 * type name.
 */
using PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Meta.Runtime.Procedures
{
    public interface IProcedureDefinition: IObjectScope
    {
        IAlienDefinition      Alien           { get; }
        IBaseTypeName  TypeName        { get; }
    }
}
