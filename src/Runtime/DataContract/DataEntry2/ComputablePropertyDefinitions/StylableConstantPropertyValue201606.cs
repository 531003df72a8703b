/*
 * Abstract base that uses KnownType attributes to list the 201606 constant property value classes
 * DataContractSerializer may substitute wherever a member is typed as this base. It adds no
 * members of its own to ConstantPropertyValue201606.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
    /// <summary>
    /// Each 201606 subclass that derives from this base needs an entry here to round-trip through a
    /// base-typed member.
    /// </summary>
    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2016_06)]
    [KnownType(typeof(UnitPropertyValue201606))]
    [KnownType(typeof(ThicknessPropertyValue201606))]
    [KnownType(typeof(ScrollBarsPropertyValue201606))]
    [KnownType(typeof(LineStylePropertyValue201606))]
    [KnownType(typeof(BrushPropertyValue201606))]
    [KnownType(typeof(ColorPropertyValue201606))]
    [KnownType(typeof(HorizontalAlignmentPropertyValue201606))]
    [KnownType(typeof(VerticalAlignmentPropertyValue201606))]
    [KnownType(typeof(GridTypePropertyValue201606))]
    [KnownType(typeof(CornerRadiusPropertyValue201606))]
    [KnownType(typeof(BooleanPropertyValue201606))]
    [KnownType(typeof(DoublePropertyValue201606))]
    [KnownType(typeof(IntegerPropertyValue201606))]
    [KnownType(typeof(ScrollBarVisibilityPropertyValue201606))]
    [KnownType(typeof(VisibilityPropertyValue201606))]
    public abstract class StylableConstantPropertyValue201606 : ConstantPropertyValue201606
    {
    }
}
