using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Actions
{
    /// <summary>
    /// Named value whose name is edited as a field name: a field and the value it gets.
    /// </summary>
    public class FieldValueObject : NamedValuePropertiesObject
    {
        protected override void InitProperties()
        {
            base.InitProperties();
            Name.PropertyEditor = PropertyEditor.FieldName;
        }
        protected override ValuePropertiesObject Create()
        {
            return new FieldValueObject
            {
                TypeContextProvider = TypeContextProvider
            };
        }
    }
}
