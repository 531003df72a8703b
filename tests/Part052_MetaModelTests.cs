/*
 * Tests for the meta model. The shared datamodel is built through MetaFactory: a 20-character
 * string, a 0..120 range and a two-category enumeration, each with its own route statement. The
 * tests check XML round trips, validation of the model, and the error text keys reported for
 * faults. WriteAndRead writes the XML into the temporary folder and reads it back through
 * ReadMetaEntity, and TextKeys gathers error keys over the whole object tree.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PritaNor.Blaise.Meta.Model;
using Xunit;

namespace PritaNor.Blaise.Tests
{
    public class Part052_MetaModelTests
    {
        // A small datamodel: a string, a ranged integer and an enumeration field, a route over
        // them and a check on the age.
        private static IDataModel CreateSurvey()
        {
            IDataModel model = MetaFactory.CreateDataModel();
            model.Name = "Survey";
            // Definitions.Add returns the new definition, which is cast to the interface matching
            // the structure asked for.
            var name = (IFieldDefinition)model.Definitions.Add("Name", DefinitionStructure.Field);
            name.BlaiseType = MetaFactory.CreateStringType(20);
            var age = (IFieldDefinition)model.Definitions.Add("Age", DefinitionStructure.Field);
            age.BlaiseType = MetaFactory.CreateRangeType(0, 120);
            var gender = (IFieldDefinition)model.Definitions.Add("Gender", DefinitionStructure.Field);
            IEnumerationType genderType = MetaFactory.CreateEnumerationType();
            genderType.Categories.Add("Male");
            genderType.Categories.Add("Female");
            gender.BlaiseType = genderType;

            IStatementCollection statements = model.GetStatements(true);
            foreach (string field in new[] { "Name", "Age", "Gender" })
            {
                var route = (IRouteStatement)statements.Add(StatementStructure.Route);
                // Route fields are name expressions made by Definitions.CreateExpression, and they
                // refer to their field by text alone.
                var fieldName = (IAtomicNameExpression)model.Definitions.CreateExpression(ExpressionStructure.Name);
                fieldName.Name = field;
                route.MainField = fieldName;
            }
            return model;
        }

        [Fact]
        public void DataModel_WrittenToXml_ReadsBack()
        {
            IDataModel model = CreateSurvey();
            string xml = model.WriteToString(MetaFactory.CreateDocumentSettings());
            // A fixed file name in the temporary folder, rewritten on every run.
            string file = Path.Combine(Path.GetTempPath(), "Part052_Survey.bxml");
            File.WriteAllText(file, xml);

            var read = (IDataModel)MetaFactory.ReadMetaEntity(file);

            Assert.Equal("Survey", read.Name);
            // Definitions come back in the order they were added, which puts Gender at index 2.
            Assert.Equal(new[] { "Name", "Age", "Gender" }, read.Definitions.Select(d => d.Name));
            var gender = (IFieldDefinition)read.Definitions[2];
            Assert.Equal(new[] { "Male", "Female" }, ((IEnumerationType)gender.BlaiseType).Categories.Select(c => c.Name));
            Assert.Equal(3, read.GetStatements(false).Count);
            // Writing the model that was read back must reproduce the original XML text exactly.
            Assert.Equal(xml, read.WriteToString(MetaFactory.CreateDocumentSettings()));
        }

        [Fact]
        public void Validate_ValidModel_HasNoErrors()
        {
            IDataModel model = CreateSurvey();
            model.Validate();
            // If the check fails, the message lists every error key found in the tree.
            Assert.True(model.IsWellDefined, string.Join("; ", TextKeys(model)));
        }

        [Fact]
        public void Validate_FaultyModel_GivesAnErrorForEachFault()
        {
            IDataModel model = CreateSurvey();
            // Three faults are added: a field with no type, Age's range reversed to 10..1, and the
            // first route pointed at a name that does not exist.
            model.Definitions.Add("NoType", DefinitionStructure.Field);
            ((IFieldDefinition)model.Definitions[1]).BlaiseType = MetaFactory.CreateRangeType(10, 1);
            ((IAtomicNameExpression)((IRouteStatement)model.GetStatements(false)[0]).MainField).Name = "Unknown";

            model.Validate();

            Assert.False(model.IsWellDefined);
            // msgChildNotWellDefined entries are filtered out and the rest sorted, so only one key
            // per added fault is compared.
            Assert.Equal(new[] { "msgInvalidRange", "msgNullChild", "msgUnknownName" },
                TextKeys(model).Where(key => key != "msgChildNotWellDefined").OrderBy(key => key));
        }

        // Writes the model to a file as XML and reads it back.
        private static IDataModel WriteAndRead(IDataModel model, string fileName)
        {
            string file = Path.Combine(Path.GetTempPath(), fileName);
            File.WriteAllText(file, model.WriteToString(MetaFactory.CreateDocumentSettings()));
            return (IDataModel)MetaFactory.ReadMetaEntity(file);
        }

        [Fact]
        public void TypeWithOnlyASpecialAnswerSetName_KeepsTheNameInXml()
        {
            IDataModel model = CreateSurvey();
            // The new type lands at index 3, after the three survey fields.
            var type = (ITypeDefinition)model.Definitions.Add("TAnswer", DefinitionStructure.Type);
            type.BlaiseType = MetaFactory.CreateRangeType(1, 5);
            type.SpecialAnswerSettings.SpecialAnswerSetName = "Extra";

            IDataModel read = WriteAndRead(model, "Part052_AnswerSet.bxml");

            Assert.Equal("Extra", ((ITypeDefinition)read.Definitions[3]).SpecialAnswerSettings.SpecialAnswerSetName);
        }

        [Fact]
        public void SetValueLargerThanItsCardinality_IsNotValid()
        {
            IDataModel model = CreateSurvey();
            var hobbies = (IFieldDefinition)model.Definitions.Add("Hobbies", DefinitionStructure.Field);
            IEnumerationType hobby = MetaFactory.CreateEnumerationType();
            hobby.Categories.Add("Music");
            hobby.Categories.Add("Sport");
            hobby.Categories.Add("Books");
            ISetType set = MetaFactory.CreateSetType(hobby);
            // A cardinality of 2 lets {1, 3} pass and makes the three-element set fail.
            set.Cardinality = 2;
            hobbies.BlaiseType = set;
            // Hobbies is written and read back before the checks, so the original and the copy are
            // both tested.
            var read = (SetType)((IFieldDefinition)WriteAndRead(model, "Part052_Set.bxml").Definitions[3]).BlaiseType;

            Assert.True(((SetType)set).IsValid(new[] { 1, 3 }));
            Assert.False(((SetType)set).IsValid(new[] { 1, 2, 3 }));
            Assert.Equal(2, read.Cardinality);
            Assert.False(read.IsValid(new[] { 1, 2, 3 }));
        }

        [Fact]
        public void KeyAddedByStructure_HasThatStructureAfterXml()
        {
            IDataModel model = CreateSurvey();
            // Keys are added by structure, and the read-back model must keep both structures in
            // the same order.
            model.KeyDefinitions.Add(KeyStructure.Primary);
            model.KeyDefinitions.Add(KeyStructure.Trigram);

            IDataModel read = WriteAndRead(model, "Part052_Keys.bxml");

            Assert.Equal(new[] { KeyStructure.Primary, KeyStructure.Trigram }, read.KeyDefinitions.Cast<IKeyDefinition>().Select(key => key.KeyStructure).ToArray());
        }

        // The text keys of the errors of an object and all objects below it.
        private static IEnumerable<string> TextKeys(IMetaObject metaObject)
        {
            // Collects this object's error keys and recurses into each child. It skips a null
            // child and stops when Children is null. ToList evaluates the chained Concat calls
            // once, before returning.
            IEnumerable<string> keys = metaObject.ValidationErrors.Select(error => error.TextKey);
            for (int i = 0; metaObject.Children != null && i < metaObject.Children.Count; i++)
            {
                if (metaObject.Children.GetChild(i) != null)
                    keys = keys.Concat(TextKeys(metaObject.Children.GetChild(i)));
            }
            return keys.ToList();
        }
    }
}
