/*
 * Defines a bordered input control for field lookups with two settings: a maximum result count, 15
 * by default, and whether headers are shown, true by default. Each setting is a registered named
 * property with a string wrapper for XML and a ShouldSerialize check that skips default values.
 * The control accepts only field definitions and registers no system texts of its own.
 */
using System;
using System.ComponentModel;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Meta.ValueTypes;
using System.Xml.Serialization;
using ValueType = PritaNor.Blaise.Meta.ValueTypes.ValueType;

namespace PritaNor.Blaise.Layout.Controls
{
    public class LookupTextBox : BorderInputControl
    {
        internal const string MaximumResultCountName = "MaximumResultCount";
        internal const string ShowHeadersName = "ShowHeaders";

        protected override void InitProperties()
        {
            base.InitProperties();
            // The count is stored as a Cardinal, not an int.
            AddProperty(MaximumResultCountName, new Property<Cardinal>(new Cardinal(15)));
            AddProperty(ShowHeadersName, new Property<bool>(true));
        }
        
        public override ControlKind Kind
        {
            get { return ControlKind.LookupTextBox; }
        }

        [Description("MaximumResultCount determines the maximum number of results that is returned by a search operation")]
        public Property<Cardinal> MaximumResultCount
        {
            get { return this.GetProperty(MaximumResultCountName) as Property<Cardinal>; }
        }

        [XmlAttribute(AttributeName = MaximumResultCountName)]
        public string MaximumResultCountProperty
        {
            get { return (this.GetProperty(MaximumResultCountName) as Property<Cardinal>).ToString(); }
            // The string read from XML is handed to the property's SetValue.
            set { (this.GetProperty(MaximumResultCountName) as Property<Cardinal>).SetValue(value); }
        }

        public virtual bool ShouldSerializeMaximumResultCountProperty()
        {
            // A count of 15 is omitted from XML; any other count is written.
            return !this.MaximumResultCount.HasDefaultValue;
        }

        public Cardinal GetMaximumResultCount()
        {
            // Casts the untyped Value to Cardinal.
            return (Cardinal)(this.GetProperty(MaximumResultCountName) as Property<Cardinal>).Value;
        }

        [Description("ShowHeaders determines whether the result view shows column headers")]
        public Property<bool> ShowHeaders
        {
            get { return this.GetProperty(ShowHeadersName) as Property<bool>; }
        }

        [XmlAttribute(AttributeName = ShowHeadersName)]
        public string ShowHeadersProperty
        {
            get { return (this.GetProperty(ShowHeadersName) as Property<bool>).ToString(); }
            set { (this.GetProperty(ShowHeadersName) as Property<bool>).SetValue(value); }
        }

        public virtual bool ShouldSerializeShowHeadersProperty()
        {
            // true is the default and is not written.
            return !this.ShowHeaders.HasDefaultValue;
        }

        /// <summary>
        /// Reads the ShowHeaders entry, which is registered as Property&lt;bool&gt;, and returns
        /// it as a Cardinal (1 for true, 0 for false).
        /// </summary>
        public Cardinal GetShowHeaders()
        {
            return (bool)(this.GetProperty(ShowHeadersName) as Property<bool>).Value ? new Cardinal(1) : new Cardinal(0);
        }

        /// <summary>
        /// Only field object definitions are supported.
        /// </summary>
        public override bool Supports(ObjectDefinitionKind kind)
        {
            return kind == ObjectDefinitionKind.Field;
        }

        public static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
        {
            return new StyleableFontDefinition(false);
        }

        /// <summary>
        /// Empty override: no system texts are added for any value type.
        /// </summary>
        protected override void InitSystemTexts(ValueType valuetype) 
        {
        }
    }
}
