/*
 * Checks the text file writer and the width of special-answer codes against a data model built in
 * code. CreateRecord defines Name as a string of 10 and Age as a range from 0 to maxAge. It then
 * prepares the model and gets a data record from it, which the tests fill or inspect.
 */
using System;
using System.Text;
using PritaNor.Blaise.Data.Common;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.TextFileUtils;
using PritaNor.Blaise.Meta.Runtime;
using Xunit;
using M = PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Tests
{
    public class Part032_TextFileUtilsTests
    {
        private static IDataRecord CreateRecord(int maxAge)
        {
            M.IDataModel model = M.MetaFactory.CreateDataModel();
            model.Name = "Survey";
            ((M.IFieldDefinition)model.Definitions.Add("Name", M.DefinitionStructure.Field)).BlaiseType = M.MetaFactory.CreateStringType(10);
            ((M.IFieldDefinition)model.Definitions.Add("Age", M.DefinitionStructure.Field)).BlaiseType = M.MetaFactory.CreateRangeType(0, maxAge);
            // The model is converted into a prepared data model before DataFactory is asked for a
            // record of it.
            return DataFactory.GetDataRecord((IPreparedDatamodel)PreparedDatamodelCreator.Convert(model));
        }

        // A record of Name (string 10) and Age (0..120), written as 029's adapter writes a text file.
        [Theory]
        [InlineData("TextFileFormat=Separated;Separator=,;StringDelimiter='\"'", "\"Ann\",30")]
        [InlineData("TextFileFormat=FixedColumnWidths", "Ann        30")]
        public void WriteRecordData_WritesTheRecordAsAscii(string connectionString, string expected)
        {
            IDataRecord record = CreateRecord(120);
            ((IDataField)record.GetField("Name")).Value.Assign("'Ann'");
            ((IDataField)record.GetField("Age")).Value.Assign("30");

            var settings = new TextFileSettings(new BlaiseConnectionStringBuilder(connectionString));
            var text = new StringBuilder();
            // In both formats the expected header is Name,Age followed by a newline; only the data
            // line differs, with the fixed width format padding Ann with spaces before 30.
            TextFileUtils.WriteHeader(record, text, settings, true);
            TextFileUtils.WriteRecordData(record, text, settings, false);

            Assert.Equal("Name,Age" + Environment.NewLine + expected, text.ToString());
        }

        // The nines codes (refusal 9..98, don't know 9..99) get one more digit when they would be valid answers.
        [Theory]
        [InlineData(120, "Refusal,DontKnow", 3)]
        [InlineData(99, "Refusal,DontKnow", 3)]
        [InlineData(999, "Refusal", 4)]
        [InlineData(9, "DontKnow", 2)]
        public void SpecialAnswerLength_WidensPastTheRange(int maxAge, string specialAnswers, int expected)
        {
            var age = (IFieldInformation)((IDataField)CreateRecord(maxAge).GetField("Age")).Definition;
            // The field's type is looked up by name in its meta entity to get the number type
            // whose range the length is worked out from.
            var number = (PritaNor.Blaise.Meta.Runtime.Types.INumberType)age.MetaEntity.GetType(age.TypeName);

            // Worked cases: 0..120 already has three digits and 998 and 999 lie outside it, so the
            // length is 3; 0..99 has two digits, but 98 and 99 lie inside it, so it widens to 3;
            // 0..999 widens to 4 and 0..9 widens to 2 in the same way.
            Assert.Equal(expected, TextFileUtils.GetSpecialAnswerLength_Blaise4Compatible(number, specialAnswers.Split(',')));
        }
    }
}
