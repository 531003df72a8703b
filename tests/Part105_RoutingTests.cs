/*
 * Builds a three-field survey model in code with route rules, prepares it, and checks that a
 * routing record follows those rules. Age is always on the route, Name only when Age is greater
 * than 17, and City always comes after. Each theory case assigns Age and runs the rules. It then
 * asks for the field after the first one and for the data-entry status of Name.
 */
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Runtime.Routing;
using Xunit;
using M = PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Tests.Runtime
{
    public class Part105_RoutingTests
    {
        /// <summary>
        /// Creates a new name expression from the model's definitions on every call, so no
        /// expression object is shared between the statements that refer to a field.
        /// </summary>
        private static M.IAtomicNameExpression Name(M.IDataModel model, string name)
        {
            var result = (M.IAtomicNameExpression)model.Definitions.CreateExpression(M.ExpressionStructure.Name);
            result.Name = name;
            return result;
        }

        // Age (0..120) is asked, then Name only when Age > 17, then City.
        internal static IPreparedDatamodel CreateSurvey()
        {
            M.IDataModel model = M.MetaFactory.CreateDataModel();
            model.Name = "Survey";
            ((M.IFieldDefinition)model.Definitions.Add("Age", M.DefinitionStructure.Field)).BlaiseType = M.MetaFactory.CreateRangeType(0, 120);
            ((M.IFieldDefinition)model.Definitions.Add("Name", M.DefinitionStructure.Field)).BlaiseType = M.MetaFactory.CreateStringType(20);
            ((M.IFieldDefinition)model.Definitions.Add("City", M.DefinitionStructure.Field)).BlaiseType = M.MetaFactory.CreateStringType(20);
            M.IStatementCollection statements = model.GetStatements(true);
            ((M.IRouteStatement)statements.Add(M.StatementStructure.Route)).MainField = Name(model, "Age");
            var adult = (M.IIfThenElseStatement)statements.Add(M.StatementStructure.IfThenElse);
            // The condition Age > 17 is an applied function named ">" whose two arguments are the
            // Age name and the constant 17, marked as a number.
            var greater = (M.IAppliedFunctionExpression)model.Definitions.CreateExpression(M.ExpressionStructure.AppliedFunction);
            greater.FunctionName.Name = ">";
            greater.Arguments.Add(Name(model, "Age"));
            var seventeen = (M.IConstantExpression)model.Definitions.CreateExpression(M.ExpressionStructure.Constant);
            seventeen.Text = "17";
            seventeen.TypeStructure = M.ConstantTypeStructure.Number;
            greater.Arguments.Add(seventeen);
            adult.Condition.Expression = greater;
            ((M.IRouteStatement)adult.ThenBranch.Add(M.StatementStructure.Route)).MainField = Name(model, "Name");
            ((M.IRouteStatement)statements.Add(M.StatementStructure.Route)).MainField = Name(model, "City");
            // The prepared model is cast to IPreparedDatamodel, the type the routing data factory
            // takes.
            return (IPreparedDatamodel)PreparedDatamodelCreator.Convert(model);
        }

        [Theory]
        [InlineData("30", "Name", DataEntryStatus.Editable)]
        [InlineData("10", "City", DataEntryStatus.Hidden)]
        public void NextField_FollowsTheRoute(string age, string expected, DataEntryStatus nameStatus)
        {
            IRouteDataRecord record = PritaNor.Blaise.Runtime.Routing.DataFactory.CreateRecord(CreateSurvey());
            ((IDataField)record.GetField("Age")).Value.Assign(age);
            // Rules run after Age gets its value, so the route queried below already reflects the
            // answer.
            record.ExecuteRules();

            IRouteDataField first = record.FirstField();
            Assert.Equal("Age", first.Name);
            // With Age 30 the condition holds and Name follows Age; with 10 it fails and City
            // follows, while Name is still found but Hidden.
            Assert.Equal(expected, record.NextField(first).Name);
            Assert.Equal(nameStatus, ((IDataEntryRouteItem)record.GetRouteField("Name")).DataEntryStatus);
        }
    }
}
