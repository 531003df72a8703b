/*
 * Round-trips data entry pages and controls through ContractWire. A page response carrying a grid
 * with a styled number box is read back by walking the control tree. A page with a computable
 * property is used to check both the value read back and the xsi:type written for it. The last
 * test writes single controls and checks that the controls of one version share a namespace.
 */
using System.Linq;
using System.Xml.Linq;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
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
            // The text alignment is not a plain member but a style entry named
            // HorizontalTextAlignment, which GetHorizontalTextAlignment must resolve to Right
            // after the trip.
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

            // The box is the grid's only child, so Single finds it; the casts check that both the
            // grid and the box come back as their concrete types.
            var gotBox = (NumberTextBox201606)((Grid201606)got.Page.Control).Children.Single();
            Assert.Equal(2, got.Page.PageIndex);
            Assert.Equal("Age", ((IHasFieldName)gotBox.Reference).FieldName);
            Assert.Equal("Arial", gotBox.Font.Family);
            Assert.Equal(HorizontalAlignment.Right, gotBox.GetHorizontalTextAlignment());
        }

        [Fact]
        public void PageResponse201606_CarriesAnExpressionValuedProperty()
        {
            // The property value is read back through a cast to ExpressionPropertyValue2016, so
            // the writer must record that subtype.
            var sent = new PageResponse201606
            {
                Page = new InterviewPage201606 { ComputablePropertyDefinitions = new[] { new ComputablePropertyDefinition201606 { ControlID = "Age", PropertyName = "Visible", PropertyValue = new ExpressionPropertyValue2016 { Expression = new AtomicNameExpression201606 { Name = "ShowAge" } } } } }
            };

            var got = ContractWire.RoundTrip(sent, out var xml);

            // No prefix on the type: it is written in the page's own 2016/06 namespace.
            Assert.Equal("ExpressionPropertyValue2016", (string)xml.Descendants().Single(e => e.Name.LocalName == "PropertyValue").Attribute(XName.Get("type", "http://www.w3.org/2001/XMLSchema-instance")));
            // Reading back must rebuild the same subtypes: the value as
            // ExpressionPropertyValue2016 and its expression as AtomicNameExpression201606.
            var expression = (ExpressionPropertyValue2016)got.Page.ComputablePropertyDefinitions.Single().PropertyValue;
            Assert.Equal("ShowAge", ((AtomicNameExpression201606)expression.Expression).Name);
        }

        [Fact]
        public void Controls_TravelInTheirVersionsNamespace()
        {
            // Each control is written alone, and only the namespace of its root element is
            // compared.
            ContractWire.RoundTrip(new TextControl5(), out var version5Xml);
            ContractWire.RoundTrip(new DropDownList5 { Watermark = "Pick one" }, out var dropDownXml);
            ContractWire.RoundTrip(new LookupControl5 { Watermark = "Find" }, out var lookupXml);
            ContractWire.RoundTrip(new GroupSuppressButton(), out var groupButtonXml);
            ContractWire.RoundTrip(new PageSuppressButton(), out var pageButtonXml);

            // The drop-down and lookup controls must share the namespace of TextControl5, and the
            // two suppress buttons must share one with each other.
            Assert.Equal(version5Xml.Name.NamespaceName, dropDownXml.Name.NamespaceName);
            Assert.Equal(version5Xml.Name.NamespaceName, lookupXml.Name.NamespaceName);
            Assert.Equal(groupButtonXml.Name.NamespaceName, pageButtonXml.Name.NamespaceName);
            ContractWire.RoundTrip(new LookupTextBox5(), out var lookupTextBoxXml);
            ContractWire.RoundTrip(new NumberSlider5(), out var sliderXml);
            ContractWire.RoundTrip(new StringTextBox5(), out var stringXml);
            ContractWire.RoundTrip(new SpecialAnswerButton5(), out var specialAnswerXml);
            ContractWire.RoundTrip(new TimeControl5(), out var timeXml);
            ContractWire.RoundTrip(new RichTextItem5(), out var richTextXml);
            // These six controls are checked by namespace suffix only, so the leading part of the
            // namespace is not fixed here.
            foreach (var xml in new[] { lookupTextBoxXml, sliderXml, stringXml, specialAnswerXml, timeXml, richTextXml })
                Assert.EndsWith("/dataentry/2014/06", xml.Name.NamespaceName);
        }
    }
}
