/*
 * Tests for the layout expression parser and the rule types. Text is parsed into Expression trees
 * and evaluated against a Context whose Variables hold plain objects, which PropertyEvaluator
 * walks through their properties. The tests also check that printed expressions keep only the
 * brackets their grouping needs, that function arity is looked up by name, and that rule text
 * survives XML serialization. ContextWith builds the one-variable context that the evaluation
 * tests share.
 */
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.Rules;
using Xunit;
using Parser = PritaNor.Blaise.Layout.ExpressionParser.ExpressionParser;

namespace PritaNor.Blaise.Tests
{
    public class Part038_ExpressionTests
    {
        public class Person
        {
            public string Name { get; set; }
            public int Age { get; set; }
            public Person Partner { get; set; }
        }

        /// <summary>
        /// Returns a fresh Context holding just one variable, so a name lookup can succeed only for
        /// that name.
        /// </summary>
        static Context ContextWith(string name, object value)
        {
            var context = new Context();
            context.Variables.Add(name, value);
            return context;
        }

        [Fact]
        public void ParsesAndEvaluatesAgainstAnObject()
        {
            var person = new Person { Name = "Ann", Age = 42, Partner = new Person { Name = "Bob", Age = 40 } };
            Context context = ContextWith("Person", person);

            // The variable was added as "Person" but is written "PERSON" here, so the test
            // requires name lookup to ignore case. Worked: (42 + 8) * 2 = 100.
            Expression expression = Parser.ParseExpression("(PERSON.Age + 8) * 2");
            object result;
            string message;
            Assert.True(expression.TryEval(context, new PropertyEvaluator(), out result, out message), message);
            // The result is passed through Convert.ToInt32, so the assertion holds whichever
            // numeric type evaluation returns.
            Assert.Equal(100, System.Convert.ToInt32(result));

            // Partner's age 40 is less than 42 and the name matches, so the condition is true.
            // Strings are written in single quotes, and = is the equality test.
            Expression condition = Parser.ParseBooleanExpression("Person.Partner.Age < Person.Age AND Person.Name = 'Ann'");
            Assert.Equal(true, condition.Eval(context));
        }

        [Fact]
        public void PrintsOperatorsWithTheBracketsTheirGroupingNeeds()
        {
            // Subtraction groups left to right. Brackets around a right-hand subtraction change
            // the meaning and are kept, while brackets around a left-hand one are dropped on
            // printing.
            Assert.Equal("a - (b - c)", Parser.ParseExpression("a - (b - c)").ToString());
            Assert.Equal("a - b - c", Parser.ParseExpression("(a - b) - c").ToString());
            // Multiplication binds tighter than addition, so these brackets are needed and are
            // printed again.
            Assert.Equal("(a + b) * c", Parser.ParseExpression("(a + b) * c").ToString());
        }

        [Fact]
        public void UnknownNamesAndEmptyTextDoNotEvaluate()
        {
            object result;
            string message;
            // An unknown name makes TryEval return false with a message rather than throw.
            Assert.False(Parser.ParseExpression("Missing + 1").TryEval(new Context(), new PropertyEvaluator(), out result, out message));
            Assert.NotNull(message);
            // Empty text parses to null rather than to an empty expression.
            Assert.Null(Parser.ParseBooleanExpression(""));
        }

        [Fact]
        public void OptionalArgumentsMayBeLeftOut()
        {
            // POSITION takes two or three arguments. One is refused, and a signature exists for
            // the two-argument form.
            IFunctionInfo position = AppliedFunctionExpression.GetFunctionInfo("POSITION");

            Assert.True(position.IsAllowedArgumentCount(2));
            Assert.NotNull(position.GetSignature(2));
            Assert.True(position.IsAllowedArgumentCount(3));
            Assert.False(position.IsAllowedArgumentCount(1));
        }

        [Fact]
        public void RulesKeepTheirConditionTextAndRelevance()
        {
            var rule = new ConditionalRule { ConditionText = "Age > 17" };
            rule.ThenBranch.Add(new FieldAssignment { FieldName = "Q1", PropertyName = "Visible", RightHandSideText = "true", RefersToField = true });
            Assert.Equal("Age > 17", rule.ConditionText);
            Assert.Equal("Q1", ((FieldAssignment)rule.ThenBranch[0]).FieldName);
            Assert.True(rule.IsRelevant);
            // A collection whose only rule has no condition text is not relevant.
            Assert.False(new RuleCollection { new ConditionalRule() }.IsRelevant);

            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(ConditionalRule));
            var text = new System.IO.StringWriter();
            serializer.Serialize(text, rule);
            var copy = (ConditionalRule)serializer.Deserialize(new System.IO.StringReader(text.ToString()));
            Assert.Equal("Age > 17", copy.ConditionText);
            // The assignment was written as "true" and comes back from XML as "True".
            Assert.Equal("True", ((FieldAssignment)copy.ThenBranch[0]).RightHandSideText);
        }
    }
}
