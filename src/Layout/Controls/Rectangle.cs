/*
 * Rectangle shape control that adds a stroke width starting at 0 and a corner radius to the
 * shape's properties. Corner radius is exposed both as a typed property and as a string XML
 * attribute, which is written only once it no longer holds its default.
 */
using System;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.Controls
{
    /// <summary>
    /// Rectangle control.
    /// </summary>
    [Serializable()]
    public class Rectangle : Shape
    {
        #region Constructors

        public Rectangle() : base() { }

        #endregion Constructors


        #region Methods

        protected override void InitProperties()
        {
            base.InitProperties();

            // These properties are registered after the shape's own, so GetProperty finds them by
            // the names used below.
            AddProperty(StrokeWidthName, new Types.Property<int>(0));
            AddProperty(CornerRadiusName, new Types.Property<Types.CornerRadius>());
        }

        #endregion Methods


        #region Properties

        public override ControlKind Kind
        {
            get { return ControlKind.Rectangle; }
        }

        [System.ComponentModel.Description("The degree to which the corners of the rectangle are rounded")]
        public Types.Property<Types.CornerRadius> CornerRadius { get { return GetProperty(CornerRadiusName) as Types.Property<Types.CornerRadius>; } }
        internal const string CornerRadiusName = "CornerRadius";

        [XmlAttribute(AttributeName = CornerRadiusName)]
        public string CornerRadiusProperty
        {
            get { return ((Types.Property<Types.CornerRadius>)GetProperty(CornerRadiusName)).ToString(); }
            // Parses the attribute text through the property's SetValue when XML is read.
            set { ((Types.Property<Types.CornerRadius>)GetProperty(CornerRadiusName)).SetValue(value); }
        }
        public virtual bool ShouldSerializeCornerRadiusProperty() { return !CornerRadius.HasDefaultValue; }
        
        public Types.CornerRadius GetCornerRadius()
        {
            // Returns the typed value directly, without the string conversion that the XML
            // accessor uses.
            return this.CornerRadius.TypedValue;
        }

        #endregion Properties

        public static Types.StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
        {
            // Returns a new definition on each call, so callers never share one instance.
            return new Types.StyleableFontDefinition(false);
        }
    }
}
