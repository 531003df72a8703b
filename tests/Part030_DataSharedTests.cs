/*
 * Checks three shared data helpers: the separator search in key value text, QuerySettings defaults
 * and parameter copying, and RecordData binary serialization.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using PritaNor.Blaise.Data.Shared;
using Xunit;

namespace PritaNor.Blaise.Tests
{
    public class Part030_DataSharedTests
    {
        /// <summary>
        /// The search returns the index of the first comma from start that lies outside single
        /// quotes, or the text length when there is none. Inside quotes a backslash escapes the
        /// next character, so \' does not close the quote but \\' does. For example, "'a,b' , 12"
        /// gives 6, the comma after the quoted part, and the unclosed "'a,b" gives its length, 4.
        /// </summary>
        [Theory]
        [InlineData("12, 'a'", 0, 2)]
        [InlineData("'a,b' , 12", 0, 6)]
        [InlineData(@"'a\',b', 12", 0, 7)]
        [InlineData(@"'a\\',b", 0, 5)]
        [InlineData("'', 1", 0, 2)]
        [InlineData("12, 'a'", 3, 7)]
        [InlineData("'a,b", 0, 4)]
        [InlineData("", 0, 0)]
        public void GetValueSeparatorIndex_SkipsQuotedSeparators(string text, int start, int expected)
        {
            Assert.Equal(expected, KeyUtils.GetValueSeparatorIndex(text, start));
        }

        [Fact]
        public void QuerySettings_CopiesParametersAndLeavesLimitsUnset()
        {
            var parameters = new List<object> { 1, "a" };
            var settings = new QuerySettings { Parameters = parameters };
            // Adding to the list after assignment does not show in settings.Parameters, so the
            // setter keeps a copy; assigning null gives null back.
            parameters.Add(2);

            Assert.Equal(new object[] { 1, "a" }, settings.Parameters);
            // Limit and Offset default to -1, and a new QuerySettings has no command text.
            Assert.Equal(-1, settings.Limit);
            Assert.Equal(-1, settings.Offset);
            Assert.Null(settings.GetCommandText());
            settings.Parameters = null;
            Assert.Null(settings.Parameters);
        }

        [Fact]
        public void RecordData_TravelsAsOneUnit()
        {
            var record = new RecordData { CompressedData = new byte[] { 1, 2, 3 }, FormID = 7, ValidationStatus = ValidationStatus.Dirty, ActiveMode = "CATI" };
            var formatter = new BinaryFormatter();
            var stream = new MemoryStream();
            formatter.Serialize(stream, record);
            stream.Position = 0;

            var read = (IRecordData)formatter.Deserialize(stream);

            Assert.Equal(new byte[] { 1, 2, 3 }, read.CompressedData);
            Assert.Equal(7, read.FormID);
            Assert.Equal(ValidationStatus.Dirty, read.ValidationStatus);
            Assert.Equal("CATI", read.ActiveMode);
            // A new RecordData has an empty CompressedData array, not null.
            Assert.Empty(new RecordData().CompressedData);
        }
    }
}
