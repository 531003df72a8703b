/*
 * Checks the layout's name helpers: which field names are valid, how any text is turned into a
 * valid identifier, and how the hour and minute parts of a time format pattern are read.
 */
using PritaNor.Blaise.Layout.Shared;
using Xunit;

namespace PritaNor.Blaise.Tests
{
    public class Part047_LayoutSharedTests
    {
        [Theory]
        [InlineData("Hh.Person[2].Age", true)]
        [InlineData("Person", true)]
        [InlineData("1Q", false)]
        [InlineData("A B", false)]
        [InlineData("Person[0]", false)]
        [InlineData("Person[]", false)]
        [InlineData("Hh..Age", false)]
        [InlineData("Hh.", false)]
        [InlineData("", false)]
        public void ChecksFieldNames(string name, bool valid)
        {
            // Dotted names with positive indexes pass, while a leading digit, a space, index 0, an
            // empty index, an empty part between or after dots, or empty text fail.
            Assert.Equal(valid, Utils.IsValidFieldName(name));
        }

        [Fact]
        public void MakesValidIdentifiers()
        {
            // A space or hyphen becomes an underscore and a leading digit gets an underscore
            // before it, so 1 a-b gives _1_a_b.
            Assert.Equal("_1_a_b", Utils.MakeValidIdentifier("1 a-b"));
            Assert.True(Utils.IsValidIdentifier(Utils.MakeValidIdentifier("x.y[1]")));
            // Null gives a lone underscore.
            Assert.Equal("_", Utils.MakeValidIdentifier(null));
        }

        [Fact]
        public void ReadsTimePatterns()
        {
            Assert.True(DateTimeUtils.Is24hrFormat("HH:mm"));
            Assert.Equal("HH", DateTimeUtils.GetHourPattern("HH:mm"));
            Assert.Equal("h", DateTimeUtils.GetHourPattern("h:mm tt"));
            Assert.True(DateTimeUtils.HasAMPM("h:mm tt"));
            Assert.True(DateTimeUtils.HasMinutes("H:ss"));
            // A single m means minutes without a leading zero, while hh means hours with one.
            Assert.False(DateTimeUtils.MinutesHasLeadingZero("H:m"));
            Assert.True(DateTimeUtils.HoursHasLeadingZero("hh:mm"));
        }
    }
}
