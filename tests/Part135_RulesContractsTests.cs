/*
 * Round-trips rules contracts through ContractWire. A move action sent under its base type must
 * come back as the concrete go-to-field action, in the rules namespace and with its state. A
 * validated-fields response must keep each validation error's subtype, order and nested detail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Rules;
using PritaNor.Blaise.Runtime.DataContract.Rules.Actions;
using PritaNor.Blaise.Runtime.DataContract.Rules.ValidationErrors;
using Xunit;

namespace PritaNor.Blaise.Tests.DataContract
{
    public class Part135_RulesContractsTests
    {
        [Fact]
        public void RouteAction_SentAsItsBase_ArrivesAsTheMoveWithItsStateAndKind()
        {
            var id = Guid.NewGuid();
            RouteAction201603 sent = new GoToFieldAction201603
            {
                CurrentFieldName = "Age",
                TargetFieldName = "Name",
                ActiveMode = "CAPI",
                State = new RulesState { InstrumentId = id, ServerPark = "park", RuleSessionId = "s1", SessionMode = SessionMode.Session }
            };

            // The out value is the serialized root element; its namespace is checked next.
            var got = ContractWire.RoundTrip(sent, out var xml);

            Assert.Equal("http://www.blaise.com/rules/2016/03", xml.Name.NamespaceName);
            var move = Assert.IsType<GoToFieldAction201603>(got);
            Assert.Equal(ActionType2.GoToField, move.ActionType);
            Assert.Equal("Name", move.TargetFieldName);
            // The cast to BaseState is needed to reach InstrumentId, which the test compares with
            // the Guid it sent.
            Assert.Equal(id, ((BaseState)move.State).InstrumentId);
            Assert.Equal("park", move.State.ServerPark);
            Assert.Equal("s1", move.State.RuleSessionId);
        }

        [Fact]
        public void ValidatedFields_WithCheckErrorAndEnumerationFill_KeepTheirKinds()
        {
            // The response holds one field with two errors of different subtypes, and only the
            // first of them carries any detail.
            var sent = new ValidatedFieldsResponse201606
            {
                Result = new ActionResult2 { Result = 0 },
                ValidatedFields = new List<ValidatedField201606>
                {
                    new ValidatedField201606
                    {
                        RouteStatus = RouteStatus.Ask,
                        Errors = new ValidationError2[]
                        {
                            new CheckValidationError2
                            {
                                // The check error is sent as Soft, with one involved field and an
                                // enumeration fill nested two levels deep.
                                Name = "ChkAge", BlockTypeName = "Person", Index = 3, Kind = CheckKind.Soft,
                                InvolvedFields = new[] { new InvolvedField { Name = "Age", IsVisited = true } },
                                Fills = new[] { new RoleTextFills { Role = "Message", TextFills = new TextFill[] { new EnumerationTextFill { VariableName = "Sex", TypeName = "TSex" } } } }
                            },
                            new RangeValidationError2()
                        }
                    }
                }
            };

            var got = ContractWire.RoundTrip(sent, out _);

            // An ActionResult2 code of 0 must read back as success.
            Assert.True(got.GetResult().IsSucceeded);
            var errors = got.ValidatedFields.Single().Errors.ToList();
            // The kinds must come back in the order they were sent; the empty
            // RangeValidationError2 still reports FieldOutOfRange.
            Assert.Equal(new[] { KindOfValidationError.Check, KindOfValidationError.FieldOutOfRange }, errors.Select(e => e.KindOfError).ToArray());
            var check = (CheckValidationError2)errors[0];
            // Confirms that Soft did not collapse into the plain Check kind on the way back.
            Assert.NotEqual(CheckKind.Check, check.Kind);
            Assert.True(check.InvolvedFields.Single().IsVisited);
            // The fill must come back as EnumerationTextFill and not as its TextFill base, and
            // must still carry its type name.
            Assert.Equal("TSex", Assert.IsType<EnumerationTextFill>(check.Fills.Single().TextFills.Single()).TypeName);
        }
    }
}
