using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using PritaNor.Blaise.Layout.Controls;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;
using Xunit;

namespace PritaNor.Blaise.Tests.Layout.Controls
{
    public class Part035_ControlsTests
    {
        static string Write(Template template)
        {
            var xml = new StringBuilder();
            using (var writer = XmlWriter.Create(xml))
            {
                template.WriteXml(writer);
            }
            return xml.ToString();
        }

        [Fact]
        public void GroupReference_IsNamedAfterItsDefinitionKind()
        {
            Assert.Equal("TableGroup", new TableGroupExpressionReference().Name);
            Assert.Equal("OtherSpecifyGroup", new OtherSpecifyGroupExpressionReference().Name);
        }

        [Fact]
        public void DefaultTemplateWrittenAsXmlIsReadBack()
        {
            Template template = Template.GetDefaultTemplates(TemplateTarget.FieldPane).First();
            Assert.NotEmpty(template.Image);
            string xml = Write(template);

            Template read;
            using (var reader = XmlReader.Create(new StringReader(xml)))
            {
                reader.MoveToContent();
                read = Template.ReadXml(reader);
            }

            Assert.IsType<FieldPaneTemplate>(read);
            Assert.Equal(template.Items.Count, read.Items.Count);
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
            Assert.Equal(2, master.GetResourceReferenceCount(ResourceKind.StyleElement, "ButtonBackground", null));

            master.RenameResource(ResourceKind.StyleElement, "ButtonBackground", "Buttons", null);
            Assert.False(master.HasResource(ResourceKind.StyleElement, "ButtonBackground", null));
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
                try { template = Template.Create(target, false); }
                catch (ArgumentException) { continue; }
                templates++;
                Assert.Equal(target, template.AppliesTo);
                Assert.IsType(template.GetType(), template.Clone());
            }
            Assert.Equal(30, templates);
        }

        [Fact]
        public void TargetsThatAreNoTemplatesAreRefused()
        {
            Assert.Throws<ArgumentException>(() => Template.Create(TemplateTarget.LabelControl, false));
            Assert.Throws<ArgumentException>(() => Template.GetObjectKind(TemplateTarget.LabelControl));
        }
    }
}
