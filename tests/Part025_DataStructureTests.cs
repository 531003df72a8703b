/*
 * Builds small survey models in code through the meta model, prepares them with
 * PreparedDatamodelCreator.Convert, and checks how data records made from them behave. Most tests
 * follow the same order: define fields and statements on an IDataModel, convert it, get a record
 * from DataFactory, assign text answers, then run rules, serialize, copy or reshape, and assert on
 * values or route statuses. CreateSurvey and CreateRecord supply the shared Age/Name survey, whose
 * rules ask Name only when Age is above 17. The last theory skips models entirely and evaluates
 * standard functions on prebuilt argument values.
 */
using System;
using System.IO;
using System.Xml;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.DataStructure.ComputableFunctions;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;
using Xunit;
using M = PritaNor.Blaise.Meta.Model;
using RouteStatus = PritaNor.Blaise.Data.DataStructure.RouteStatus;

namespace PritaNor.Blaise.Tests
{
    public class Part025_DataStructureTests
    {
        /// <summary>
        /// Creates the name expression through the given model's definitions, so it belongs to that
        /// model; every field reference in these tests (route main fields, parallel names, function
        /// arguments) is built this way.
        /// </summary>
        private static M.IAtomicNameExpression Name(M.IDataModel model, string name)
        {
            var result = (M.IAtomicNameExpression)model.Definitions.CreateExpression(M.ExpressionStructure.Name);
            result.Name = name;
            return result;
        }

        // A small survey: Age (0..120) is asked, Name only when Age > 17.
        private static IPreparedDatamodel CreateSurvey()
        {
            M.IDataModel model = M.MetaFactory.CreateDataModel();
            model.Name = "Survey";
            ((M.IFieldDefinition)model.Definitions.Add("Name", M.DefinitionStructure.Field)).BlaiseType = M.MetaFactory.CreateStringType(20);
            ((M.IFieldDefinition)model.Definitions.Add("Age", M.DefinitionStructure.Field)).BlaiseType = M.MetaFactory.CreateRangeType(0, 120);
            // Statements are added in order, and that order is the route: Age's route comes first
            // so the condition below reads an answer that was already asked.
            M.IStatementCollection statements = model.GetStatements(true);
            ((M.IRouteStatement)statements.Add(M.StatementStructure.Route)).MainField = Name(model, "Age");
            var adult = (M.IIfThenElseStatement)statements.Add(M.StatementStructure.IfThenElse);
            // Builds the condition "Age > 17" as an applied function named ">"; the first argument
            // added is the left operand, so swapping the two Add calls would reverse the
            // comparison.
            var greater = (M.IAppliedFunctionExpression)model.Definitions.CreateExpression(M.ExpressionStructure.AppliedFunction);
            greater.FunctionName.Name = ">";
            greater.Arguments.Add(Name(model, "Age"));
            // The constant is given as text plus a Number type structure; both are set before it
            // is added as an argument.
            var seventeen = (M.IConstantExpression)model.Definitions.CreateExpression(M.ExpressionStructure.Constant);
            seventeen.Text = "17";
            seventeen.TypeStructure = M.ConstantTypeStructure.Number;
            greater.Arguments.Add(seventeen);
            adult.Condition.Expression = greater;
            ((M.IRouteStatement)adult.ThenBranch.Add(M.StatementStructure.Route)).MainField = Name(model, "Name");
            return (IPreparedDatamodel)PreparedDatamodelCreator.Convert(model);
        }

        /// <summary>
        /// Each call builds a fresh model and record, so tests share no state. Answers are Blaise
        /// text: strings need single quotes, as in "'Ann'", while numbers are bare digits.
        /// ExecuteRules runs after both assignments, so route statuses reflect both answers.
        /// </summary>
        private static IHierarchicalRecord CreateRecord(string age, string name)
        {
            var record = (IHierarchicalRecord)DataFactory.GetDataRecord(CreateSurvey());
            ((IDataField)record.GetField("Age")).Value.Assign(age);
            ((IDataField)record.GetField("Name")).Value.Assign(name);
            record.ExecuteRules();
            return record;
        }

        // A model with an array of blocks (Calls: ARRAY[1..2] OF BCall): each element is a block
        // whose fields are found by their names in it.
        [Fact]
        public void FieldsOfABlockInAnArrayAreFoundInIt()
        {
            M.IDataModel model = M.MetaFactory.CreateDataModel();
            model.Name = "Survey";
            var call = (M.IMetaNameScope)model.Definitions.Add("BCall", M.DefinitionStructure.Block);
            ((M.IFieldDefinition)call.Definitions.Add("WhoMade", M.DefinitionStructure.Field)).BlaiseType = M.MetaFactory.CreateStringType(20);
            ((M.IFieldDefinition)model.Definitions.Add("Calls", M.DefinitionStructure.Field)).BlaiseType = M.MetaFactory.CreateArrayType(1, 2, M.MetaFactory.CreateNameType("BCall"));
            IDataRecord record = DataFactory.GetDataRecord((IPreparedDatamodel)PreparedDatamodelCreator.Convert(model));

            // With lower bound 1, index 2 is the second and last element of the array.
            var second = (IBlockField)((IArrayField)record.GetField("Calls"))[2];
            IField whoMade;
            Assert.True(second.TryGetField("WhoMade", out whoMade));
            // Assert.Same checks identity: TryGetField and GetField must hand back the very same
            // field object, not two equal ones.
            Assert.Same(whoMade, second.GetField("WhoMade"));
        }

        // A block field read back on its own (not as part of a validated record) still gets the
        // answers inside it.
        [Fact]
        public void BlockField_ReadBackOnItsOwn_KeepsItsAnswers()
        {
            M.IDataModel model = M.MetaFactory.CreateDataModel();
            model.Name = "Survey";
            var call = (M.IMetaNameScope)model.Definitions.Add("BCall", M.DefinitionStructure.Block);
            ((M.IFieldDefinition)call.Definitions.Add("WhoMade", M.DefinitionStructure.Field)).BlaiseType = M.MetaFactory.CreateStringType(20);
            ((M.IFieldDefinition)model.Definitions.Add("Call", M.DefinitionStructure.Field)).BlaiseType = M.MetaFactory.CreateNameType("BCall");
            var prepared = (IPreparedDatamodel)PreparedDatamodelCreator.Convert(model);
            // The cast to the concrete BlockField gives access to WriteXml and ReadXml.
            var source = (BlockField)DataFactory.GetDataRecord(prepared).GetField("Call");
            ((IDataField)source.GetField("WhoMade")).Value.Assign("'Ann'");
            var text = new StringWriter();
            // The using block disposes the XmlWriter, which flushes it; reading text.ToString()
            // before disposal could see incomplete XML.
            using (XmlWriter writer = XmlWriter.Create(text))
                source.WriteXml(writer, XmlRecordWriteMode.HierarchicalRecord, DataObjectKind.Field, FieldKind.DataField);

            // The target comes from a second record of the same prepared model, so the answer can
            // only reach it through the XML text.
            var target = (BlockField)DataFactory.GetDataRecord(prepared).GetField("Call");
            target.ReadXml(XmlReader.Create(new StringReader(text.ToString())));

            // The answer was assigned as "'Ann'" with quotes and is expected back as the bare
            // string, so quotes are only part of the assigned text, not the stored value.
            Assert.Equal("Ann", ((IDataValue<string>)((IDataField)target.GetField("WhoMade")).Value).Value);
        }

        // Nums: ARRAY[1..5] with four answers: inserting at 1 shifts them up, and the fifth place
        // still has room for the last one.
        [Fact]
        public void InsertIntoAnArrayWithRoom_KeepsItsLastAnswer()
        {
            M.IDataModel model = M.MetaFactory.CreateDataModel();
            model.Name = "Survey";
            ((M.IFieldDefinition)model.Definitions.Add("Nums", M.DefinitionStructure.Field)).BlaiseType = M.MetaFactory.CreateArrayType(1, 5, M.MetaFactory.CreateRangeType(0, 99));
            IDataRecord record = DataFactory.GetDataRecord((IPreparedDatamodel)PreparedDatamodelCreator.Convert(model));
            var nums = (ArrayField)record.GetField("Nums");
            // Fills positions 1..4 with 10, 20, 30 and 40; position 5 stays empty.
            for (int i = 1; i <= 4; i++)
                ((IDataField)nums[i]).Value.Assign((10 * i).ToString());

            // Inserting at 1 shifts each answer up one place: 10 to 2, 20 to 3, 30 to 4, and 40
            // into the empty position 5, which the assert checks.
            nums.Insert(1);

            // Range-typed answers are read as decimal values, hence 40m.
            Assert.Equal(40m, ((IDataValue<decimal>)((IDataField)nums[5]).Value).Value);
        }

        // The source model has a field (Extra) that the target's lacks: it is skipped and the
        // fields after it are still copied.
        [Fact]
        public void Assign_SkipsAFieldTheModelLacks()
        {
            M.IDataModel model = M.MetaFactory.CreateDataModel();
            model.Name = "Survey";
            ((M.IFieldDefinition)model.Definitions.Add("Extra", M.DefinitionStructure.Field)).BlaiseType = M.MetaFactory.CreateStringType(20);
            ((M.IFieldDefinition)model.Definitions.Add("Age", M.DefinitionStructure.Field)).BlaiseType = M.MetaFactory.CreateRangeType(0, 120);
            // The source model has Extra before Age, so Age is not the first field copied.
            IDataRecord source = DataFactory.GetDataRecord((IPreparedDatamodel)PreparedDatamodelCreator.Convert(model));
            ((IDataField)source.GetField("Extra")).Value.Assign("'x'");
            ((IDataField)source.GetField("Age")).Value.Assign("30");

            // The target model from CreateSurvey holds Name and Age only.
            IDataRecord target = DataFactory.GetDataRecord(CreateSurvey());
            target.Assign(source);

            Assert.Equal(30m, ((IDataValue<decimal>)((IDataField)target.GetField("Age")).Value).Value);
        }

        // Age is 0..120: text outside the range is refused, the earlier answer stays, and the field
        // remembers the refused value.
        [Fact]
        public void AssignTextOutOfRange_KeepsTheAnswerAndRemembersTheRefusedValue()
        {
            // The helper's record starts with Age answered as 30.
            var age = (IDataField)CreateRecord("30", "'Ann'").GetField("Age");

            // 200 is above the 0..120 range, so Assign throws instead of storing it.
            Assert.Throws<ArgumentOutOfRangeException>(() => age.Value.Assign("200"));

            Assert.Equal(30m, ((IDataValue<decimal>)age.Value).Value);
            // The refused 200 is kept apart in OutOfRangeValue while Value still holds 30.
            Assert.Equal(200m, ((IDataValue<decimal>)age.OutOfRangeValue).Value);
        }

        /// <summary>
        /// Worked cases: 30 &gt; 17 holds, so Name is asked; 17 &gt; 17 fails at the boundary, so
        /// Name is off route; an empty age also leaves Name off route. Age itself is always asked
        /// because its route is unconditional.
        /// </summary>
        [Theory]
        [InlineData("30", RouteStatus.Ask)]
        [InlineData("17", RouteStatus.OffRoute)]
        [InlineData("", RouteStatus.OffRoute)]
        public void Rules_AskNameOnlyOfAnAdult(string age, RouteStatus expected)
        {
            IHierarchicalRecord record = CreateRecord(age, "'Ann'");

            Assert.Equal(RouteStatus.Ask, record.GetField("Age").RouteStatus);
            Assert.Equal(expected, record.GetField("Name").RouteStatus);
        }

        // Call1 and Call2 (blocks BCall) are parallels; Call2 is asked only when Age > Age, which
        // never holds. While Call1's parallel is active, Call2's inactive parallel is kept.
        [Fact]
        public void InactiveParallelBlock_OffTheRoute_IsKept()
        {
            M.IDataModel model = M.MetaFactory.CreateDataModel();
            model.Name = "Survey";
            var call = (M.IMetaNameScope)model.Definitions.Add("BCall", M.DefinitionStructure.Block);
            ((M.IFieldDefinition)call.Definitions.Add("WhoMade", M.DefinitionStructure.Field)).BlaiseType = M.MetaFactory.CreateStringType(20);
            ((M.IFieldDefinition)model.Definitions.Add("Age", M.DefinitionStructure.Field)).BlaiseType = M.MetaFactory.CreateRangeType(0, 120);
            foreach (string name in new[] { "Call1", "Call2" })
            {
                ((M.IFieldDefinition)model.Definitions.Add(name, M.DefinitionStructure.Field)).BlaiseType = M.MetaFactory.CreateNameType("BCall");
                // Each of Call1 and Call2 is both a field of type BCall and a registered parallel.
                model.ParallelDefinitions.Add().FieldName = Name(model, name);
            }
            M.IStatementCollection statements = model.GetStatements(true);
            ((M.IRouteStatement)statements.Add(M.StatementStructure.Route)).MainField = Name(model, "Call1");
            var never = (M.IIfThenElseStatement)statements.Add(M.StatementStructure.IfThenElse);
            var greater = (M.IAppliedFunctionExpression)model.Definitions.CreateExpression(M.ExpressionStructure.AppliedFunction);
            greater.FunctionName.Name = ">";
            greater.Arguments.Add(Name(model, "Age"));
            // Both arguments name Age, so "Age > Age" can never be true and Call2's route is never
            // taken.
            greater.Arguments.Add(Name(model, "Age"));
            never.Condition.Expression = greater;
            ((M.IRouteStatement)never.ThenBranch.Add(M.StatementStructure.Route)).MainField = Name(model, "Call2");
            var record = (IHierarchicalRecord)DataFactory.GetDataRecord((IPreparedDatamodel)PreparedDatamodelCreator.Convert(model));

            // The active parallel is set before ExecuteRules so the rules run with Call1 active.
            record.CheckSettings.ActiveParallelName = "Call1";
            record.ExecuteRules();

            Assert.Equal(RouteStatus.Keep, record.GetField("Call2").RouteStatus);
        }

        [Fact]
        public void Record_TravelsAsCompressedXml()
        {
            var stream = new MemoryStream();
            // Writes the CreateRecord survey (Age 30, Name 'Ann') in compressed form.
            CreateRecord("30", "'Ann'").WriteCompressedData(stream);

            IDataRecord read = DataFactory.GetDataRecord(CreateSurvey());
            // A new stream over a copy of the bytes starts at position 0; the written stream's
            // position sits at its end after writing.
            read.ReadCompressedData(new MemoryStream(stream.ToArray()));

            Assert.Equal(30m, ((IDataValue<decimal>)((IDataField)read.GetField("Age")).Value).Value);
            Assert.Equal("Ann", ((IDataValue<string>)((IDataField)read.GetField("Name")).Value).Value);
        }

        /// <summary>
        /// Each row gives a function, its arguments in order, and the expected UntypedValue. The
        /// two Age rows differ only in the reference day, a day apart, and turn the result from 0
        /// to 1. SubString from position 5 of "abcdef" gives "ef", so positions count from 1 and
        /// the third argument may run past the end. RegexPosition and RegexString take the same
        /// arguments, yet one gives 0 and the other still finds "b".
        /// </summary>
        public static TheoryData<FunctionIdentifier, IExpressionValue[], object> Functions = new TheoryData<FunctionIdentifier, IExpressionValue[], object>
        {
            // Born on 29 February: a year older only from 1 March in a non-leap year
            { FunctionIdentifier.Age, new IExpressionValue[] { new DateExpressionValue(new DateTime(2000, 2, 29)), new DateExpressionValue(new DateTime(2001, 2, 28)) }, 0m },
            { FunctionIdentifier.Age, new IExpressionValue[] { new DateExpressionValue(new DateTime(2000, 2, 29)), new DateExpressionValue(new DateTime(2001, 3, 1)) }, 1m },
            { FunctionIdentifier.SubString, new IExpressionValue[] { new StringExpressionValue("abcdef"), new IntegerExpressionValue(5), new IntegerExpressionValue(9) }, "ef" },
            { FunctionIdentifier.Greater, new IExpressionValue[] { new IntegerExpressionValue(18), new IntegerExpressionValue(17) }, true },
            // A start position of 0 lies before the text
            { FunctionIdentifier.RegexPosition, new IExpressionValue[] { new StringExpressionValue("b"), new StringExpressionValue("abc"), new IntegerExpressionValue(0) }, 0m },
            { FunctionIdentifier.RegexString, new IExpressionValue[] { new StringExpressionValue("b"), new StringExpressionValue("abc"), new IntegerExpressionValue(0) }, "b" },
        };

        [Theory]
        [MemberData(nameof(Functions))]
        public void StandardFunction_Evaluates(FunctionIdentifier id, IExpressionValue[] arguments, object expected)
        {
            var values = new ExpressionValueCollection();
            // Arguments go into the collection in row order, which is the order the function reads
            // them in.
            values.AddRange(arguments);

            IExpressionValue result = new ValueFunctionCollection()[id].Evaluate(values);

            // Assert.Equal compares objects with Equals, so the expected type must match exactly:
            // 0m (decimal) equals a decimal zero, but the int 0 would not.
            Assert.Equal(expected, result.UntypedValue);
        }
    }
}
