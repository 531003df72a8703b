/*
 * Adds a boolean IncludeGroupErrors property, default true and not styleable, to the
 * involved-fields base control. It is exposed as a string XML attribute that is written only when
 * it differs from the default, and read back through GetIncludeGroupErrors.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Controls
{
    public abstract class RouteItemsInvolvedFieldsControl : BaseInvolvedFieldsControl
    {
        protected RouteItemsInvolvedFieldsControl()
        {

        }

        protected override void InitProperties()
        {
            base.InitProperties();

            // The name here must match the literal used in the getter, or the getter finds no
            // property.
            this.AddProperty("IncludeGroupErrors", new Property<bool>(true) { IsStyleable = false });
        }

        [System.ComponentModel.Description("A value indicating whether this element is IncludeGroupErrors in the user interface (UI)")]
        public Property<bool> IncludeGroupErrors
        {
            get { return this.GetProperty("IncludeGroupErrors", true) as Property<bool>; }
        }

        [XmlAttribute(AttributeName = "IncludeGroupErrors")]
        public string IncludeGroupErrorsProperty
        {
            get { return this.IncludeGroupErrors.ToString(); }
            // Parses the attribute string through the property's own SetValue.
            set { this.IncludeGroupErrors.SetValue(value); }
        }

        public virtual bool ShouldSerializeIncludeGroupErrorsProperty()
        {
            return this.IncludeGroupErrors.HasDefaultValue == false;
        }

        public bool GetIncludeGroupErrors()
        {
            // Returns the effective typed value, true unless changed.
            return this.IncludeGroupErrors.TypedValue;
        }
    }
}
