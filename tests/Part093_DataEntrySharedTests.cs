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
            // Logo.png and LOGO.PNG differ only in case, and Flag.png only differs in case from
            // the "flag.png" already fetched.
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

            // Only Logo.png comes back. Names match without regard to case, each name is returned
            // once, and the image nested in the panel is searched too.
            var missing = media.DetermineMissingItems(Page(), null);

            Assert.Equal("Logo.png", Assert.Single(missing).Id);
        }

        [Fact]
        public void MediaOfAPage_WithATextWhoseRunCarriesSimpleText()
        {
            var text = new RichText201606 { TextElements = new List<RichTextElement201606> { new Paragraph201606 { Runs = new List<Run201606> { new Run201606 { SimpleText = "Welcome" } } } } };
            var page = new Grid201606 { Children = new BaseControl201606[] { new TextControl201606 { Text = text }, new ImageControl201606 { Source = "Logo.png" } } };

            // The run holding only SimpleText adds no media, so the image is the single item
            // missing.
            var missing = new MediaElementDictionary().DetermineMissingItems(page, null);

            Assert.Equal("Logo.png", Assert.Single(missing).Id);
        }

        [Fact]
        public void ControlStylesOfAPage_MissingNamesSortedOnce()
        {
            var styles = new ControlStyleDictionary();
            styles.Add("Page", new ControlStyle());

            // "Page" is already present and "Header" is used twice, so it appears once. "body"
            // sorts before "Header", so the sort ignores case; an ordinal sort would put "Header"
            // first.
            Assert.Equal(new[] { "body", "Header" }, styles.DetermineMissingItems(Page()).ToArray());
        }

        [Fact]
        public void ControlKind_OfAnOlderContractVersion_ByName()
        {
            // A 201603 control maps to the 201606 kind with the matching name.
            Assert.Equal(ControlKind201606.TableRowControl, ControlFactory.GetControlKind(new TableRowControl201603()));
        }
    }
}
