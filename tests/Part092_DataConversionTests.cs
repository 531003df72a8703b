/*
 * Converts parsed layout actions, a unit and parsed expressions to their contract forms and back.
 * Actions and expressions are compared with their source through their text forms.
 */
using System.Linq;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using PritaNor.Blaise.Runtime.DataConversion;
using Xunit;
using Parser = PritaNor.Blaise.Layout.ExpressionParser.ExpressionParser;

namespace PritaNor.Blaise.Tests.Runtime.DataConversion
{
    public class Part092_DataConversionTests
    {
        [Fact]
        public void Actions_ToTheContractAndBack()
        {
            var actions = new ActionCollection("{Action SetLanguage('ENG');GotoField('Age');Conditional(False,{Action NextPage()},{Action Quit()})}");

            var contracts = ActionDataContractConvert.Convert201606(actions, "Root", "R");

            // Only three contracts come back for the top level, because NextPage and Quit stay
            // inside the Conditional. The kinds are SetLanguage, GotoField and Conditional, in
            // source order.
            Assert.Equal(new[] { ActionKind201606.SetLanguage, ActionKind201606.GotoField, ActionKind201606.Conditional },
                contracts.Select(ActionDataContractConvert.GetActionKind).ToArray());
            // Each contract is turned back into an action and added in order. The ToString
            // comparison then fails if any action, argument or nesting changed.
            var back = new ActionCollection();
            foreach (var contract in contracts)
                back.Add(ActionDataContractConvert.Convert(contract));
            Assert.Equal(actions.ToString(), back.ToString());
        }

        [Fact]
        public void Unit_ToTheContractAndBack_KeepsItsTypeByName()
        {
            var unit = new PritaNor.Blaise.Layout.Types.Unit() { UnitType = PritaNor.Blaise.Layout.Types.UnitType.Pixel, Value = 12 };

            // The inner Convert builds the contract form, and the outer one turns it back into a
            // layout unit.
            var back = TypesConvert.Convert(TypesConvert.Convert(unit));

            Assert.Equal(PritaNor.Blaise.Layout.Types.UnitType.Pixel, back.UnitType);
            Assert.Equal(12, back.Value);
        }

        [Theory]
        [InlineData("(Person.Age + 8) * 2")]
        [InlineData("IF Person.Age > 17 THEN 'adult' ELSE 'child' ENDIF")]
        public void Expression_ToTheContractAndBack(string text)
        {
            var expression = Parser.ParseExpression(text);

            var contract = ExpressionDataContractConvert.ConvertExpression201606(expression);

            // Both the arithmetic case and the IF case must print the same text after passing
            // through the contract.
            Assert.Equal(expression.ToString(), ExpressionDataContractConvert.ConvertExpression(contract).ToString());
        }
    }
}
