/*
 * Checks the rich-text markup parser by its results. Parse turns a markup string into paragraphs
 * and tables whose plain text has no tags. RichText keeps its source markup and exposes parsed
 * elements once Parse has run. Backslash escapes and runs of spaces are reduced to plain text, and
 * RichTextTags decides which names are valid identifiers.
 */
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Layout.Types;
using Xunit;

namespace PritaNor.Blaise.Tests.Layout.TextMarkup
{
    public class Part048_TextMarkupTests
    {
        [Fact]
        public void Parse_SplitsParagraphsAndTablesAndGivesPlainText()
        {
            List<RichTextElement> elements;
            int maxTabCount;

            // The <br> tag splits the text into two paragraphs, and the table comes after them as
            // the last element with one row of two cells.
            bool parsed = new Parser().Parse("Hello <b>big</b> world<br>Line two<table><row><cell>A</cell><cell>B</cell></row></table>",
                new string[0], HorizontalAlignment.Left, out elements, out maxTabCount);

            Assert.True(parsed);
            Assert.Equal(new[] { "Hello big world", "Line two" }, elements.OfType<Paragraph>().Select(p => p.GetPlainText()));
            Table table = Assert.IsType<Table>(elements.Last());
            Assert.Equal(2, table.Rows[0].Cells.Count);
        }

        [Fact]
        public void RichText_KeepsItsMarkupAndParsesOnDemand()
        {
            var richText = new RichText("Hi <i>there</i>");

            richText.Parse(new Parser(), new string[0], HorizontalAlignment.Left);

            // ToString still returns the markup as given after parsing, while the single parsed
            // element holds the text without tags.
            Assert.Equal("Hi <i>there</i>", richText.ToString());
            Assert.Equal("Hi there", richText.RichTextElements.Single().GetPlainText());
        }

        [Theory]
        [InlineData("a\\<b", "a<b")]
        [InlineData("a   b", "a b")]
        public void Parse_EscapesAndCollapsesWhitespace(string markup, string plain)
        {
            List<RichTextElement> elements;
            int maxTabCount;

            new Parser().Parse(markup, new string[0], HorizontalAlignment.Left, out elements, out maxTabCount);

            // As C# literals, "a\\<b" is a\<b, where the backslash makes the angle bracket plain
            // text; "a   b" has three spaces, which become one.
            Assert.Equal(plain, elements.Single().GetPlainText());
        }

        [Theory]
        [InlineData("Name_1", true)]
        [InlineData("2col", false)]
        [InlineData("a-b", false)]
        [InlineData("", false)]
        public void IsValidIdentifier(string name, bool valid)
        {
            // These cases accept a name of letters, a digit and an underscore, and reject a
            // leading digit, a hyphen and the empty string.
            Assert.Equal(valid, RichTextTags.IsValidIdentifier(name));
        }
    }
}
