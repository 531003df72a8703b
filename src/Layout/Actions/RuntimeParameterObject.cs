/*
 * A named value whose name is picked as a field name. Create keeps this type and the type context
 * provider when the object is cloned.
 */
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Actions
{
    public class RuntimeParameterObject : NamedValuePropertiesObject
    {
        protected override void InitProperties()
        {
            base.InitProperties();
            Name.PropertyEditor = PropertyEditor.FieldName;
        }
        protected override ValuePropertiesObject Create()
        {
            return new RuntimeParameterObject
            {
                TypeContextProvider = TypeContextProvider
            };
        }
    }
}
