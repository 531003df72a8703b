/*
 * Tests that a source survey model is turned into a prepared datamodel by
 * PreparedDatamodelCreator, and how the result is stored and read. They cover reading a .bmix file
 * written through DataLayer.ManagerFactory, compiling a condition to a standard function, renewing
 * the instrument id inside the file, string cut-off, field properties, an older text layout, and
 * refusal of other file versions and of invalid source models. xUnit makes a new instance for each
 * test, so each test gets its own temporary folder, created in the constructor and deleted with
 * its contents in Dispose.
 */
using System;
using System.IO;
using System.Linq;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Expressions;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;
using PritaNor.Blaise.Meta.Runtime.Texts;
using PritaNor.Blaise.Meta.Runtime.Types;
using Xunit;
using DataLayer = PritaNor.Blaise.Meta.ModelInfo.DataLayer;
using M = PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Tests
{
    public class Part055_MetaRuntimeTests : IDisposable
    {
        /// <summary>
        /// A new Guid names the folder, so every test instance writes to a folder of its own.
        /// </summary>
        readonly string _dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public Part055_MetaRuntimeTests() { Directory.CreateDirectory(_dir); }

        public void Dispose() { Directory.Delete(_dir, true); }

        private static M.IAtomicNameExpression Name(M.IDataModel model, string name)
        {
            // Builds a name expression, used for route main fields and as a function argument.
            var result = (M.IAtomicNameExpression)model.Definitions.CreateExpression(M.ExpressionStructure.Name);
            result.Name = name;
            return result;
        }

        // The source model of a small survey: Age (0..120) is asked, Name only when Age > 17.
        private static M.IDataModel CreateSurvey()
        {
            M.IDataModel model = M.MetaFactory.CreateDataModel();
            model.Name = "Survey";
            ((M.IFieldDefinition)model.Definitions.Add("Name", M.DefinitionStructure.Field)).BlaiseType = M.MetaFactory.CreateStringType(20);
            ((M.IFieldDefinition)model.Definitions.Add("Age", M.DefinitionStructure.Field)).BlaiseType = M.MetaFactory.CreateRangeType(0, 120);
            M.IStatementCollection statements = model.GetStatements(true);
            ((M.IRouteStatement)statements.Add(M.StatementStructure.Route)).MainField = Name(model, "Age");
            // The condition Age > 17 is built as an applied function named ">", with Age and a
            // constant as its arguments.
            var adult = (M.IIfThenElseStatement)statements.Add(M.StatementStructure.IfThenElse);
            var greater = (M.IAppliedFunctionExpression)model.Definitions.CreateExpression(M.ExpressionStructure.AppliedFunction);
            greater.FunctionName.Name = ">";
            greater.Arguments.Add(Name(model, "Age"));
            var seventeen = (M.IConstantExpression)model.Definitions.CreateExpression(M.ExpressionStructure.Constant);
            seventeen.Text = "17";
            // The constant is marked as a number, and the compiled form is later expected to hold
            // 17 as an integer constant.
            seventeen.TypeStructure = M.ConstantTypeStructure.Number;
            greater.Arguments.Add(seventeen);
            adult.Condition.Expression = greater;
            ((M.IRouteStatement)adult.ThenBranch.Add(M.StatementStructure.Route)).MainField = Name(model, "Name");
            return model;
        }

        // A prepared model file (.bmix) holding the compressed prepared XML of the survey.
        private string WritePreparedFile(int version = 20)
        {
            // The prepared model is compressed into memory first, and those bytes become the
            // stored PreparedMetaXml.
            var compressed = new MemoryStream();
            PreparedDatamodelCreator.Convert(CreateSurvey()).WriteCompressedToStream(compressed);
            string file = Path.Combine(_dir, "survey" + version + ".bmix");
            var factory = new DataLayer.ManagerFactory(file, true, true, false);
            // The model info is written between BeginWrite and CommitWrite.
            factory.BeginWrite();
            // The stored Version is what the version test varies. Files written at the default are
            // read successfully elsewhere.
            factory.ModelInfoManager.WriteModelInfo(new DataLayer.ModelInfo { MetaXml = new byte[1], PreparedMetaXml = compressed.ToArray(), Version = version });
            factory.CommitWrite();
            return file;
        }

        [Fact]
        public void PreparedModelFile_IsReadWithItsFieldsTypesAndRoutePaths()
        {
            var datamodel = (IPreparedDatamodel)PreparedDatamodelCreator.ReadMetaEntity(WritePreparedFile());

            Assert.Equal("Survey", datamodel.Name);
            var age = (IFieldDefinition)datamodel.GetObject(ObjectStructure.Field, "Age");
            var ageType = (INumberType)datamodel.GetType(age.TypeName);
            // The range 0..120 includes its upper bound: 120 is in, 121 is out.
            Assert.True(ageType.Ranges.Contains(120));
            Assert.False(ageType.Ranges.Contains(121));
            // Route paths follow statement order: Age's route, then Name's route inside the IF's
            // then-branch.
            Assert.Equal(new[] { "Age", "Name" }, datamodel.GetRoutePaths().Select(path => ((IAtomicNameExpression)path.FieldName).Name));
        }

        [Fact]
        public void Condition_IsCompiledToTheStandardFunctionAndItsResultType()
        {
            M.IDataModel model = CreateSurvey();
            IPreparedDatamodel datamodel = PreparedDatamodelCreator.Convert(model);
            // Statement 1 is the IF added after Age's route, and its condition is still the
            // source-model expression.
            var condition = ((M.IIfThenElseStatement)model.GetStatements(false)[1]).Condition.Expression;

            // Converting against the prepared datamodel maps ">" to FunctionIdentifier.Greater,
            // with a Boolean result type and 17 as a decimal value.
            var compiled = (IAppliedFunctionExpression)PreparedDatamodelCreator.Convert(condition, datamodel);

            Assert.Equal(FunctionIdentifier.Greater, ((ISystemFunctionName)compiled.FunctionName).Identifier);
            Assert.Equal(TypeStructure.Boolean, compiled.TypeName.TypeStructure);
            Assert.Equal(17m, ((IIntegerConstantExpression)compiled.Arguments[1]).Value);
        }

        [Fact]
        public void RenewIntrumentID_StoresANewInstrumentIdInTheFile()
        {
            string file = WritePreparedFile();

            // After renewing, the file is reopened and its stored prepared XML decompressed, to
            // show that the new id was written into InstrumentId.
            Guid id = PreparedDatamodelCreator.RenewIntrumentID(file);

            DataLayer.ModelInfo stored = new DataLayer.ManagerFactory(file, true, true, true).ModelInfoManager.ReadModelInfo();
            var datamodel = (IPreparedDatamodel)PreparedDatamodelCreator.ReadMetaEntityFromCompressedStream(new MemoryStream(stored.PreparedMetaXml));
            Assert.NotEqual(Guid.Empty, id);
            Assert.Equal(id.ToString(), datamodel.InstrumentId);
        }

        [Fact]
        public void StringField_KeepsCharactersOutsideTheBasicPlane()
        {
            IPreparedDatamodel datamodel = PreparedDatamodelCreator.Convert(CreateSurvey());
            var name = (IFieldDefinition)datamodel.GetObject(ObjectStructure.Field, "Name");
            var type = (IStringType)datamodel.GetType(name.TypeName);
            bool cutOff;

            // A value containing a character outside the basic plane is returned unchanged, and
            // cutOff is false.
            Assert.Equal("Ann \U0001F600", type.CutOffValueIfNeeded("Ann \U0001F600", true, out cutOff));
            Assert.False(cutOff);
        }

        [Fact]
        public void PersistentIsVisited_IsKeptWhenThePreparedModelIsWrittenAndRead()
        {
            M.IDataModel model = CreateSurvey();
            // A persistent field property of the named type TBoolean must survive WriteToString
            // and ReadMetaEntityFromString.
            M.IFieldPropertyDefinition isVisited = model.FieldProperties.Add("IsVisited");
            var boolean = (M.INameType)M.MetaFactory.CreateBlaiseType(M.TypeStructure.Name);
            boolean.Name = "TBoolean";
            isVisited.BlaiseType = boolean;
            isVisited.DataKind = M.FieldPropertyDataKind.Persistent;

            var datamodel = (IPreparedDatamodel)PreparedDatamodelCreator.ReadMetaEntityFromString(PreparedDatamodelCreator.Convert(model).WriteToString());

            Assert.Equal(1, datamodel.FieldProperties.Count);
            Assert.Equal(FieldPropertyDataKind.Persistent, datamodel.FieldProperties[0].DataKind);
        }

        [Fact]
        public void FieldTextInTheOlderBareLayout_IsReadAsItsQuestion()
        {
            M.IDataModel model = CreateSurvey();
            var text = (M.IConstantExpression)model.Definitions.CreateExpression(M.ExpressionStructure.Constant);
            text.Text = "How old?";
            text.TypeStructure = M.ConstantTypeStructure.String;
            ((M.IFieldDefinition)model.Definitions[1]).RoleTextsCollection.Add("Question").Add().Expression = text;
            // The pattern removes the RoleTextsCollection and RoleTexts wrappers and leaves the
            // TextCollection directly in the field. The lazy .*? stops at the first closing
            // TextCollection tag.
            string xml = System.Text.RegularExpressions.Regex.Replace(PreparedDatamodelCreator.Convert(model).WriteToString(),
                "<RoleTextsCollection><RoleTexts Role=\"Question\">(<TextCollection>.*?</TextCollection>)</RoleTexts></RoleTextsCollection>", "$1");

            var datamodel = (IPreparedDatamodel)PreparedDatamodelCreator.ReadMetaEntityFromString(xml);

            // Without a role wrapper, the reader still gives the text the Question role.
            IRoleTexts question = ((IFieldDefinition)datamodel.GetObject(ObjectStructure.Field, "Age")).RoleTexts[0];
            Assert.Equal("Question", question.Role);
            Assert.Equal("How old?", ((ISimpleText)question.Texts.Single()).Text);
        }

        [Theory]
        [InlineData(5)]
        [InlineData(21)]
        public void PreparedModelFile_OfAnotherVersion_IsRefused(int version)
        {
            // Versions 5 and 21 are both refused with ArgumentException, while the default written
            // by WritePreparedFile is read successfully elsewhere.
            Assert.Throws<ArgumentException>(() => PreparedDatamodelCreator.ReadMetaEntity(WritePreparedFile(version)));
        }

        [Fact]
        public void InvalidSourceModel_IsNotPrepared()
        {
            M.IDataModel model = CreateSurvey();
            // A field with no type makes Convert throw ArgumentException instead of returning a
            // prepared model.
            model.Definitions.Add("NoType", M.DefinitionStructure.Field);

            Assert.Throws<ArgumentException>(() => PreparedDatamodelCreator.Convert(model));
        }
    }
}
