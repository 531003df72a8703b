/*
 * Lists the shapes a name can take: atomic, array member, block child, external field or field
 * property.
 */
namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    public enum NameStructure
    {
        Atomic,
        ArrayMember,
        BlockChild,
        ExternalField,
        FieldProperty,
    }
}
