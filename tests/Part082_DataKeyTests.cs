/*
 * Sends a key-value data key under its base type and checks that the key field's definition type
 * and its typed integer answer survive the round trip.
 */
using System.Linq;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
using PritaNor.Blaise.Runtime.DataContract.Common.DataKey;
using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;
using PritaNor.Blaise.Runtime.DataContract.Common.Values.ObjectValues;
using Xunit;

namespace PritaNor.Blaise.Tests.DataContract
{
    public class Part082_DataKeyTests
    {
        [Fact]
        public void KeyValueKey_SentAsDataKey_KeepsTypedKeyAnswers()
        {
            DataKey sent = new KeyValueKey
            {
                ActiveKeyName = "Primary",
                KeyFields = new[] { new FieldData { BasicFieldDefinition = new BasicFieldDefinition("Id", FieldDefinitionType.Integer), Answer = new IntegerAnswerValue { Status = AnswerStatus.Response, AnswerValue = new IntegerObjectValue { Value = 7 } } } }
            };

            var got = (KeyValueKey)ContractWire.RoundTrip(sent, out _);

            // Single throws unless exactly one key field comes back.
            var field = got.KeyFields.Single();
            Assert.Equal(DataKeyType.KeyValue, got.DataKeyType);
            Assert.Equal(FieldDefinitionType.Integer, field.BasicFieldDefinition.FieldType);
            // The answer was sent with AnswerStatus.Response, yet the assertion requires it to be
            // read back as Normal, so the status is not expected to arrive unchanged.
            Assert.Equal(AnswerStatus.Normal, field.Answer.Status);
            Assert.Equal(7, ((IntegerObjectValue)field.Answer.BaseValue).Value);
        }
    }
}
