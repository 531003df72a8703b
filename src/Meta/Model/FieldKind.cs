/*
 * Two field kinds, DataField and AuxField, numbered from one.
 */
namespace PritaNor.Blaise.Meta.Model
{
    public enum FieldKind
    {
        DataField = 1,
        AuxField = 2
    }
}
