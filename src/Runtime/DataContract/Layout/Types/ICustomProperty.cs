/*
 * Base of the custom property interfaces. It carries a Name, a Tag and a CustomPropertyType that
 * says which derived interface applies.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
    public interface ICustomProperty
    {
        CustomPropertyType GetCustomPropertyType();

        string Name
        {
            get;
        }

        string Tag
        {
            get;
        }
    }
}
