/*
 * A text element that names a variable and records its data type as a field definition type.
 */
using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;

namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.TextDefinitions
{
    public interface IVariableTextDefinition : ITextElementDefinition
    {
        string VariableName { get; set; }
        
        FieldDefinitionType DataType { get; set; }
    }
}
