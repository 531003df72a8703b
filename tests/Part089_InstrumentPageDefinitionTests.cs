/*
 * Round-trips a list of text elements and checks that their order, their concrete kinds, and the
 * variable's field type and decimals are kept.
 */
using System.Linq;
using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
using PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.TextDefinitions;
using Xunit;

namespace PritaNor.Blaise.Tests.DataContract
{
    public class Part089_InstrumentPageDefinitionTests
    {
        [Fact]
        public void TextElements_KeepOrderKindsAndFieldType()
        {
            var sent = new ArrayOfTextElementDefinition2
            {
                new ConstantTextDefinition2 { Text = "Age: " },
                new VariableTextDefinition2 { VariableName = "Age", DataType = FieldDefinitionType.Integer, NumberOfDecimals = 2 }
            };

            // The positional reads below check order: the constant text must stay first and the
            // variable second. Each cast throws if an element's kind changed.
            var got = ContractWire.RoundTrip(sent, out _).Cast<ITextElementDefinition>().ToList();

            Assert.Equal("Age: ", ((IConstantTextDefinition)got[0]).Text);
            var variable = (VariableTextDefinition2)got[1];
            Assert.Equal(FieldDefinitionType.Integer, variable.DataType);
            Assert.Equal(2, variable.NumberOfDecimals);
        }
    }
}
