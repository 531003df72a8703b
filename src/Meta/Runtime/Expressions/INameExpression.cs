/*
 * An expression that names an object, exposing how the name is built, what kind of object it
 * refers to, and that object's information.
 */
using PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    public interface INameExpression : IExpression, IMetaEntityScopeItem
    {
        NameStructure   NameStructure       { get; }
        ObjectStructure ObjectStructure     { get; }

        IObjectInformation Information      { get; }
    }
}
