using System.Linq;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Resource;
using Xunit;

namespace PritaNor.Blaise.Tests.DataContract
{
    public class Part088_DataEntry2PagesTests
    {
        [Fact]
        public void PageResponse201606_CarriesItsControlTreeAndStyles()
        {
            var box = new NumberTextBox201606
            {
                ID = "Age",
                Reference = new FieldReference201603 { FieldName = "Age" },
                Font = new FontInfo { Family = "Arial", Size = 10 },
                StylableProperties = new[] { new PropertyStyle { Name = "HorizontalTextAlignment", Value = new HorizontalAlignmentPropertyValue201606 { Value = HorizontalAlignment.Right } } }
            };
            var sent = new PageResponse201606
            {
                InterviewState = new InterviewState { CurrentFieldName = "Age" },
                Page = new InterviewPage201606 { PageIndex = 2, Control = new Grid201606 { ID = "Root", Children = new BaseControl201606[] { box } } }
            };

            var got = ContractWire.RoundTrip(sent, out _);

            // Children are typed as BaseControl201606, so the text box must come back as its
            // derived type inside the grid.
            var gotBox = (NumberTextBox201606)((Grid201606)got.Page.Control).Children.Single();
            Assert.Equal(2, got.Page.PageIndex);
            // Reference is read through IHasFieldName, so the derived reference type has to
            // implement it.
            Assert.Equal("Age", ((IHasFieldName)gotBox.Reference).FieldName);
            Assert.Equal("Arial", gotBox.Font.Family);
            // GetHorizontalTextAlignment must find the value in the styled entry named
            // "HorizontalTextAlignment".
            Assert.Equal(HorizontalAlignment.Right, gotBox.GetHorizontalTextAlignment());
        }
    }
}
