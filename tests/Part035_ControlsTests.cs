/*
 * Tests the layout control model without any UI. Templates are written to XML and read back, and
 * single controls go through a string form and back. Style resource references are counted,
 * renamed and deleted, and every template target is created and cloned. Other tests set a
 * control's Definition or DataObject and check the text or system text that results.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using PritaNor.Blaise.Layout.Controls;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Layout.Types;
using Xunit;

namespace PritaNor.Blaise.Tests.Layout.Controls
{
    public class Part035_ControlsTests
    {
        /// <summary>
        /// Writes a template into an XML string; the round-trip tests below start from it.
        /// </summary>
        static string Write(Template template)
        {
            var xml = new StringBuilder();
            // Disposing the XmlWriter at the end of the using block flushes whatever it still
            // buffers into the StringBuilder, so the string is read only after that.
            using (var writer = XmlWriter.Create(xml))
            {
                template.WriteXml(writer);
            }
            return xml.ToString();
        }

        [Fact]
        public void GroupReference_IsNamedAfterItsDefinitionKind()
        {
            // Each reference reports its group kind as its name, not its own class name.
            Assert.Equal("TableGroup", new TableGroupExpressionReference().Name);
            Assert.Equal("OtherSpecifyGroup", new OtherSpecifyGroupExpressionReference().Name);
        }

        [Fact]
        public void DefaultTemplateWrittenAsXmlIsReadBack()
        {
            // The first default field pane template must carry an image, so the round trip also
            // covers image data.
            Template template = Template.GetDefaultTemplates(TemplateTarget.FieldPane).First();
            Assert.NotEmpty(template.Image);
            string xml = Write(template);

            Template read;
            using (var reader = XmlReader.Create(new StringReader(xml)))
            {
                // MoveToContent skips the XML declaration, so ReadXml starts on the root element.
                reader.MoveToContent();
                read = Template.ReadXml(reader);
            }

            Assert.IsType<FieldPaneTemplate>(read);
            Assert.Equal(template.Items.Count, read.Items.Count);
            // Writing the read template again must give the same string, so anything lost or
            // reordered in the round trip fails here.
            Assert.Equal(xml, Write(read));
        }

        [Fact]
        public void ControlSerializedToStringIsReadBack()
        {
            BaseControl button = BaseControl.Create(ControlKind.Button);
            button.Name.SetTypedExplicit("nextButton");
            button.Visibility.SetTypedExplicit(Visibility.Collapsed);

            BaseControl read = BaseControl.DeserializeFromString(button.SerializeToString(typeof(Button)), typeof(Button));

            Assert.Equal("nextButton", read.Name.TypedValue);
            Assert.Equal(Visibility.Collapsed, read.Visibility.TypedValue);
        }

        [Fact]
        public void StyleElementReferencesAreRenamedAndDeleted()
        {
            Template master = Template.GetDefaultTemplates(TemplateTarget.MasterPage).First();
            // The default master page refers twice to the ButtonBackground style element.
            Assert.Equal(2, master.GetResourceReferenceCount(ResourceKind.StyleElement, "ButtonBackground", null));

            master.RenameResource(ResourceKind.StyleElement, "ButtonBackground", "Buttons", null);
            Assert.False(master.HasResource(ResourceKind.StyleElement, "ButtonBackground", null));
            // The renamed resource is counted under a lower-case name and still gives 2, so this
            // lookup does not depend on case.
            Assert.Equal(2, master.GetResourceReferenceCount(ResourceKind.StyleElement, "buttons", null));

            master.DeleteResource(ResourceKind.StyleElement, "Buttons", null);
            Assert.False(master.HasResource(ResourceKind.StyleElement, "Buttons", null));
        }

        [Fact]
        public void EveryTemplateAppliesToTheTargetItIsCreatedFor()
        {
            int templates = 0;
            foreach (TemplateTarget target in Enum.GetValues(typeof(TemplateTarget)))
            {
                Template template;
                // Create throws ArgumentException for targets that are not templates, as the
                // LabelControl test below also shows; those targets are skipped and not counted.
                try { template = Template.Create(target, false); }
                catch (ArgumentException) { continue; }
                templates++;
                Assert.Equal(target, template.AppliesTo);
                // Clone must return the exact runtime type, not just any Template.
                Assert.IsType(template.GetType(), template.Clone());
            }
            // Pins how many targets give a template; it changes whenever a target is added or
            // stops being a template.
            Assert.Equal(30, templates);
        }

        [Fact]
        public void ParallelTabsShowTheLocalNameUnlessFullyQualified()
        {
            var datamodel = new DatamodelDefinition { Name = "Survey" };
            datamodel.Parallels.Add(new ParallelDefinition { Name = "Survey.Household" });
            var tabs = new ParallelTabs();

            // By default the tab shows "Household", the parallel's name without the "Survey."
            // prefix of its datamodel.
            tabs.Definition = datamodel;
            Assert.Equal("Household", tabs.RichTextItems[0].RichText.Text);

            tabs.SelectedName.SetTypedExplicit(DisplayName.FullyQualified);
            // Definition is assigned again after the switch to FullyQualified, and the text is
            // checked only after that second assignment.
            tabs.Definition = datamodel;
            Assert.Equal("Survey.Household", tabs.RichTextItems[0].RichText.Text);
        }

        [Fact]
        public void CategoryButtonKeepsItsLiteralCaption()
        {
            var button = new CategoryButton();
            button.TextSource.SetTypedExplicit(CategoryTextSource.Literal);
            button.Text.TypedValue.Text = "Yes, please";

            var yes = new CategoryDefinition { Code = 1, Name = "Yes" };
            // The category is added to a field's Categories before the button gets it; with the
            // Literal source, the caption set on Text must be kept instead of the category's name.
            new FieldDefinition { Name = "Employed" }.Categories.Add(yes);

            button.Definition = yes;

            Assert.Equal("Yes, please", button.Text.TypedValue.Text);
        }

        [Fact]
        public void TheOnlyItemOfAPageTemplateCanBeReplaced()
        {
            Template page = Template.Create(TemplateTarget.CustomPage, false);
            page.Items.Add(BaseControl.Create(ControlKind.Panel));
            BaseControl grid = BaseControl.Create(ControlKind.Grid);

            // The page holds one item, a panel, and the grid replaces it through the list indexer.
            page.Items[0] = grid;

            Assert.Same(grid, page.Items[0]);
        }

        [Fact]
        public void TargetsThatAreNoTemplatesAreRefused()
        {
            Assert.Throws<ArgumentException>(() => Template.Create(TemplateTarget.LabelControl, false));
            Assert.Throws<ArgumentException>(() => Template.GetObjectKind(TemplateTarget.LabelControl));
        }

        [Fact]
        public void ErrorTextBoundToAFieldPropertyShowsTheOwningFieldsError()
        {
            var field = new DataField("Age", new PritaNor.Blaise.Meta.ValueTypes.IntegerType(), false, false);
            field.Errors.Add(new Error { ErrorKind = ErrorKind.RangeCheck, Message = "Too old" });
            // The error text refers to the IsVisited property of the field Age, not to the field
            // itself.
            var errorText = new ErrorText { Reference = new PritaNor.Blaise.Layout.RenderDefinition.FieldPropertyReference { FieldName = "Age", FieldPropertyName = "IsVisited" } };

            errorText.DataObject = field.FieldProperties.GetProperty("IsVisited");

            // The text shows the RangeCheck error stored on the field, although the bound object
            // is one of the field's properties.
            Assert.Equal("Too old", errorText.Text.TypedValue.Text);
        }

        [Fact]
        public void WatermarkControlParsesItsCombinedFontWhenAsked()
        {
            var lookup = new LookupControl();
            // The test keeps this reference to the font value and checks it after parsing.
            var font = (SimpleFontNamePropertyValue)lookup.FontName.PropertyValue;
            font.CombinedFontName = "Combined";

            // Parse runs with its last flag true, and the combined font name must then yield a
            // FontDefinition.
            lookup.Parse(new Parser(), false, true);

            Assert.NotNull(font.FontDefinition);
        }

        [Fact]
        public void WatermarkFromAKeyIsDroppedWhenTheDefinitionIsSetForAnotherSource()
        {
            var lookup = new LookupControl();
            var field = new FieldDefinition { Name = "Town" };
            lookup.WatermarkTextSource.SetTypedExplicit(InputControlTextSource.WatermarkKey);
            lookup.Definition = field;
            // With the WatermarkKey source, setting the definition creates a watermark system
            // text.
            Assert.NotNull(lookup.WatermarkSystemText);

            lookup.WatermarkTextSource.SetTypedExplicit(InputControlTextSource.LocalName);
            // Switching to LocalName and setting the same definition again must clear that system
            // text, so AddSystemtexts then adds nothing to the list.
            lookup.Definition = field;

            var texts = new System.Collections.Generic.List<ISystemText>();
            lookup.AddSystemtexts(texts);
            Assert.Null(lookup.WatermarkSystemText);
            Assert.Empty(texts);
        }
    }
}
