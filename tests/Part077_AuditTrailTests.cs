/*
 * Sends a nested condition tree through the contract serializer under its base type. It checks
 * that each node comes back as its own subtype, with its kind and operator.
 */
using System;
using PritaNor.Blaise.Runtime.DataContract.AuditTrail;
using Xunit;

namespace PritaNor.Blaise.Tests.DataContract
{
    public class Part077_AuditTrailTests
    {
        [Fact]
        public void ConditionTree_SentAsCondition_ComesBackWithItsKinds()
        {
            Condition sent = new AndCondition
            {
                FirstArgument = new SimpleCondition { TimeStamp = new DateTime(2016, 6, 1), CompareOperator = CompareOperator.GreaterEqual },
                SecondArgument = new NotCondition { Argument = new SimpleCondition() }
            };

            // The casts below throw if any node is read back as a different subtype, so they check
            // the tree's shape as well as the asserted values.
            var got = (AndCondition)ContractWire.RoundTrip(sent, out _);

            Assert.Equal(ConditionKind.Simple, got.FirstArgument.Kind);
            Assert.Equal(CompareOperator.GreaterEqual, ((SimpleCondition)got.FirstArgument).CompareOperator);
            Assert.Equal(ConditionKind.Simple, ((NotCondition)got.SecondArgument).Argument.Kind);
        }
    }
}
