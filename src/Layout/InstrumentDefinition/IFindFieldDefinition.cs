/*
 * Declares a lookup that returns the field definition matching a given field name.
 */
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;

namespace PritaNor.Blaise.Layout.InstrumentDefinition
{
    public interface IFindFieldDefinition
    {
        FieldDefinition FindFieldDefinition(string fieldName);
    }
}
