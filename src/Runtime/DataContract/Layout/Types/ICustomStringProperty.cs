/*
 * Custom property with a string Value, whose CustomPropertyKind2 kind refines the String type.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
    public interface ICustomStringProperty : ICustomProperty
    {
        CustomPropertyKind2 GetCustomPropertyKind();
        string Value {get;set;}
    }
}
