/*
 * Tests client-side helpers on 2016/06 and version 8 controls. They find which media and control
 * styles of a page still need fetching, turn rich text into a grid of controls, and map an older
 * control to its kind. The shared Page builder gives three image sources, two of them differing
 * only by case, and the styles Page, Header twice, and body. That lets the tests show how
 * duplicates and case are handled.
 */
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Resource;
using PritaNor.Blaise.Runtime.DataEntry.Shared;
using PritaNor.Blaise.Runtime.DataEntry.Shared.Controller;
using Xunit;
using ControlStyle = PritaNor.Blaise.Runtime.DataContract.Resource.ControlStyle;

namespace PritaNor.Blaise.Tests.Runtime.DataEntry.Shared
{
    public class Part093_DataEntrySharedTests
    {
        // A page as the server sends it: a grid holding images (one in a panel) and a styled panel
        private static Grid201606 Page()
        {
            return new Grid201606
            {
                ControlStyleName = "Page",
                Children = new BaseControl201606[]
                {
                    new ImageControl201606 { Source = "Logo.png", ControlStyleName = "Header" },
                    new Panel201606 { ControlStyleName = "body", Child = new ImageControl201606 { Source = "LOGO.PNG" } },
                    new ImageControl201606 { Source = "Flag.png", ControlStyleName = "Header" },
                }
            };
        }

        [Fact]
        public void MediaOfAPage_OnlyTheOnesNotYetFetched_OncePerName()
        {
            var media = new MediaElementDictionary();
            media.Add("flag.png", new ImageMedium());

            // flag.png is already held and still matches Flag.png, and Logo.png and LOGO.PNG yield
            // a single entry that keeps the first spelling, so both lookups ignore case.
            var missing = media.DetermineMissingItems(Page(), null);

            Assert.Equal("Logo.png", Assert.Single(missing).Id);
        }

        [Fact]
        public void MediaOfAPage_WithATextWhoseRunCarriesSimpleText()
        {
            // The run only sets SimpleText, and the image after the text must still be reported.
            var text = new RichText201606 { TextElements = new List<RichTextElement201606> { new Paragraph201606 { Runs = new List<Run201606> { new Run201606 { SimpleText = "Welcome" } } } } };
            var page = new Grid201606 { Children = new BaseControl201606[] { new TextControl201606 { Text = text }, new ImageControl201606 { Source = "Logo.png" } } };

            var missing = new MediaElementDictionary().DetermineMissingItems(page, null);

            Assert.Equal("Logo.png", Assert.Single(missing).Id);
        }

        [Fact]
        public void ControlStylesOfAPage_MissingNamesSortedOnce()
        {
            var styles = new ControlStyleDictionary();
            styles.Add("Page", new ControlStyle());

            // Page is already held, Header appears twice but is listed once, and body sorting
            // before Header shows that the sort ignores case.
            Assert.Equal(new[] { "body", "Header" }, styles.DetermineMissingItems(Page()).ToArray());
        }

        [Fact]
        public void RichTextWithAButtonAndText_BecomesAGridHoldingBoth()
        {
            var press = new TextElement8 { Text = "Press" };
            var text = new RichText8 { TextElements = new List<RichTextElement8>
            {
                new Paragraph8 { Runs = new List<Run8> { new Run8 { Elements = new List<RunElement8> { new ButtonElement8() } } } },
                new Paragraph8 { Runs = new List<Run8> { new Run8 { Elements = new List<RunElement8> { press } } } },
            } };

            // Two paragraphs, one holding a button and one holding text, give a grid of two
            // columns and two rows.
            var grid = (Grid8)Converter.GetRichTextControl(new TextControl8 { Text = text });

            Assert.Equal(2, grid.Columns.Length);
            Assert.Equal(2, grid.Rows.Length);
            // The first child, from the button paragraph, lands in column 1, and the text child
            // lands in column 0.
            Assert.Equal(new[] { 1, 0 }, grid.Children.Select(child => child.ColumnIndex).ToArray());
            // The text child holds the very same TextElement8 instance, not a copy.
            Assert.Same(press, ((Paragraph8)((TextControl8)grid.Children[1]).Text.TextElements[0]).Runs[0].Elements.Single());
        }

        [Fact]
        public void ControlKind_OfAnOlderContractVersion_ByName()
        {
            // A 2016/03 row control maps to the 2016/06 kind of the same name.
            Assert.Equal(ControlKind201606.TableRowControl, ControlFactory.GetControlKind(new TableRowControl201603()));
        }
    }
}
