/*
 * Checks that rich text contracts survive a ContractWire round trip. One test builds a 2016/06
 * paragraph with a bold run holding one text element and reads it back through the interfaces. The
 * other writes a 2014/06 run with an image and a text element and compares the namespaces of the
 * written types.
 */
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using Xunit;

namespace PritaNor.Blaise.Tests.DataContract
{
    public class Part085_TextMarkupTests
    {
        [Fact]
        public void RichText201606_KeepsParagraphRunsAndElements()
        {
            var sent = new RichText201606
            {
                TextElements = new List<RichTextElement201606>
                {
                    new Paragraph201606 { IndentLevel = 1, Runs = new List<Run201606> { new Run201606 { Font = new CurrentableFontDefinition { Bold = new CurrentableBool { UseExplicit = true, Value = true } }, Elements = new List<RunElement201606> { new TextElement201606 { Text = "Hello" } } } } }
                }
            };

            var got = ContractWire.RoundTrip(sent, out _);

            var paragraph = (IParagraph)got.GetTextElements().Single();
            var run = paragraph.GetRuns().Single();
            Assert.Equal(1, paragraph.IndentLevel);
            // Bold is a CurrentableBool with UseExplicit set, and GetBold must give back its Value
            // of true.
            Assert.True(run.GetFont().GetBold());
            Assert.Equal("Hello", ((ITextElement)run.GetElements().Single()).Text);
        }

        // A 2014/06 run's text element is written in the namespace of the run's other elements.
        [Fact]
        public void Run5_WritesItsTextElementInTheVersion5Namespace()
        {
            var got = ContractWire.RoundTrip(new Run5 { Elements = new List<RunElement5> { new ImageElement5 { Source = "logo.png" }, new TextElement5 { Text = "Hello" } } }, out var xml);

            // Two entries, one per run element in element order, and both must be the 2014/06
            // namespace.
            Assert.Equal(new[] { Version.V2014_06.Namespace, Version.V2014_06.Namespace }, ContractWire.TypeNamespaces(xml));
            Assert.Equal("Hello", ((ITextElement)got.Elements[1]).Text);
        }
    }
}
