/*
 * Round-trips event handlers through ContractWire and checks that they come back intact and are
 * written consistently. The first test sends a version 4 handler typed as its base EventHandler4.
 * The reader must then restore the concrete handler, the action subtypes and the nested expression
 * subtypes from the XML alone. The second test writes handlers of two other versions, each holding
 * two kinds of action, and checks that all type references in each document share one namespace.
 */
using System.Linq;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using Xunit;

namespace PritaNor.Blaise.Tests.DataContract
{
    public class Part083_EventHandlingTests
    {
        [Fact]
        public void ActionsEventHandler4_SentAsEventHandler_KeepsItsActionsAndExpressions()
        {
            // Declared as the base type, so the later cast to ActionsEventHandler4 only succeeds
            // if the concrete type survives the trip.
            EventHandler4 sent = new ActionsEventHandler4
            {
                Name = "OnClick",
                Actions = new Action4[]
                {
                    new AssignFieldAction4 { FieldName = "Age", ValueAsString = "42" },
                    new ProcedureCallAction4 { Expression = new AppliedFunctionExpression2 { FunctionName = "Call", Arguments = new Expression2[] { new AtomicNameExpression2 { Name = "Age" }, new BooleanConstantExpression2 { Value = true } } } }
                }
            };

            var got = (ActionsEventHandler4)ContractWire.RoundTrip(sent, out _);

            var actions = got.GetActions().ToList();
            var assign = (IAssignFieldAction)actions[0];
            Assert.Equal("Age", assign.FieldName);
            Assert.Equal("42", assign.ValueAsString);
            // The second action's expression is an applied function whose arguments are checked by
            // position: First is the name expression and Last the boolean constant.
            var call = (IAppliedFunctionExpression)((ProcedureCallAction4)actions[1]).GetExpression();
            Assert.Equal("Call", call.FunctionName);
            Assert.Equal("Age", ((IAtomicNameExpression)call.GetArguments().First()).Name);
            Assert.True(((IBooleanConstantExpression)call.GetArguments().Last()).Value);
        }

        // Each action is written in its handler version's namespace, the one its siblings use.
        [Fact]
        public void FieldActions_AreWrittenInTheNamespaceOfTheirVersionsSiblings()
        {
            ContractWire.RoundTrip(new ActionsEventHandler6 { Actions = new Action6[] { new GotoBlockFieldAction6 { FieldName = "A" }, new GotoFieldAction6 { FieldName = "B" } } }, out var xml6);
            ContractWire.RoundTrip(new ActionsEventHandler201606 { Actions = new Action201606[] { new PreviousPageAction201606(), new PreviousFieldAction201606() } }, out var xml201606);

            Assert.Single(ContractWire.TypeNamespaces(xml6).Distinct());
            Assert.Single(ContractWire.TypeNamespaces(xml201606).Distinct());
        }
    }
}
