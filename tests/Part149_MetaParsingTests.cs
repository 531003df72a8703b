/*
 * Builds a small data model by hand: a ranged Age field, a Region enumeration and a Home field of
 * block type THome containing Rooms. It fills a record for that model, parses each text into an
 * expression, and evaluates the expression on the record when parsing succeeds. Parsing must fail
 * exactly when the case expects null.
 */
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Meta.Parsing;
using PritaNor.Blaise.Meta.Runtime;
using Xunit;
using M = PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Tests.Meta
{
    public class Part149_MetaParsingTests
    {
        /// <summary>
        /// Add returns a plain definition, so it is cast to IFieldDefinition to attach the type.
        /// </summary>
        static void Field(M.IMetaDefinitionCollection owner, string name, M.IBlaiseType type)
        {
            ((M.IFieldDefinition)owner.Add(name, M.DefinitionStructure.Field)).BlaiseType = type;
        }

        // The parsed text is compiled against the prepared model and evaluated on a record with
        // Age 40, Region North and Home.Rooms 3; null: the text is refused.
        [Theory]
        [InlineData("Age > 30 OR Age < 10 AND Region = South", true)] // AND binds before OR
        [InlineData("Age + 2 * 5 = 50", true)]                        // * before +
        [InlineData("NOT (Region = South) AND Home.Rooms >= 3", true)]
        [InlineData("Region = South", false)]
        [InlineData("Size > 3", null)]                                 // no such field
        [InlineData("Home.Size > 3", null)]
        [InlineData("Age >", null)]
        public void TextIsParsedIntoTheModelsExpression(string text, bool? expected)
        {
            M.IDataModel model = M.MetaFactory.CreateDataModel();
            model.Name = "Survey";
            Field(model.Definitions, "Age", M.MetaFactory.CreateRangeType(0, 120));
            M.IEnumerationType region = M.MetaFactory.CreateEnumerationType();
            region.Categories.Add("North");
            region.Categories.Add("South");
            Field(model.Definitions, "Region", region);
            // THome is a block definition holding Rooms. Giving the Home field the named type
            // THome is what lets "Home.Rooms" resolve, while "Home.Size" does not.
            Field(((M.IBlockDefinition)model.Definitions.Add("THome", M.DefinitionStructure.Block)).Definitions, "Rooms", M.MetaFactory.CreateRangeType(1, 20));
            Field(model.Definitions, "Home", M.MetaFactory.CreateNameType("THome"));
            // The record is built from the prepared model, and each parsed expression is later
            // converted against this same prepared instance.
            IPreparedDatamodel prepared = PreparedDatamodelCreator.Convert(model);
            IDataRecord record = PritaNor.Blaise.Runtime.Routing.DataFactory.CreateRecord(prepared);
            ((IDataField)record.GetField("Age")).Value.Assign("40");
            ((IDataField)record.GetField("Region")).Value.Assign("1");
            ((IDataField)record.GetField("Home.Rooms")).Value.Assign("3");

            M.IExpression expression;
            // Parsing only needs the unprepared model, which is how unknown fields and unfinished
            // text like "Age >" get refused.
            bool parsed = new MetaParser().ParseExpression(model, text, out expression);

            // Traced cases: 40 > 30 makes the first case true; grouping left to right would give
            // (true OR false) AND false, which is false. 40 + 2 * 5 = 50 holds, whereas (40 + 2) *
            // 5 would be 210.
            Assert.Equal(expected.HasValue, parsed);
            if (parsed)
                Assert.Equal(expected, ((IHierarchicalRecord)record).EvalBoolExpression(PreparedDatamodelCreator.Convert(expression, prepared)));
        }
    }
}
