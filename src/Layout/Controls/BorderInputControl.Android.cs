using System.Xml.Serialization;
using System.ComponentModel;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.Controls
{
    /// <summary>
    /// This is a the base class of all controls that let the user input data with a border
    /// The border Box is Top and Bottom that contain the text input control is the middle. It can be text or a single Combobox or a datetime picker. 
    /// </summary>
    public abstract class BorderInputControl : WatermarkInputControl
    {
        /// <summary>
        /// These names are the keys that register the properties in InitProperties and look them up
        /// in the getters. Both uses must match.
        /// </summary>
        internal const string BorderWidthName = "BorderWidth";

        internal const string BorderColorName = "BorderColor";

        internal const string TextMarginName = "TextMargin";

        #region Property: CornerRadius

        internal const string CornerRadiusName = "CornerRadius";

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the BorderInputControl class.
        /// </summary>
        protected BorderInputControl()
        {
        }

        #endregion
        #region Methods

        /// <summary>
        /// Initializes all properties.
        /// </summary>
        protected override void InitProperties()
        {
            base.InitProperties();
            // These are the defaults: a border of 1, black, a text margin of 0 and a default
            // corner radius. The ShouldSerialize methods compare against them, so only changed
            // values reach the XML.
            this.AddProperty(BorderWidthName, new Property<Thickness>(new Thickness(1)));
            this.AddProperty(BorderColorName, new Property<Color>(Colors.Black));
            this.AddProperty(TextMarginName, new Property<Thickness>(new Thickness(0)));
            this.AddProperty(CornerRadiusName, new Property<CornerRadius>());
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gts the BorderWidth property.
        /// </summary>
        [Description("Specifies the thicknesses of the left, top, right, and bottom borders of the button")]
        public Property<Thickness> BorderWidth
        {
            // The result is cast with "as", so it is null if a property of another type was
            // registered under this name.
            get { return this.GetProperty(BorderWidthName, true) as Property<Thickness>; }
        }

        /// <summary>
        /// Gets or sets the border width of the control.
        /// </summary>
        [XmlAttribute(AttributeName = "BorderWidth")]
        public string BorderWidthProperty
        {
            get
            {
                // The XML attribute holds the property's string form. The setter parses it back
                // through SetValue, so ToString and SetValue must use the same format.
                return BorderWidth.ToString();
            }
            set
            {
                // Setting a value, including the default, makes it explicit. Whether it is then
                // written depends on HasDefaultValue.
                BorderWidth.SetValue(value);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the BorderWidthProperty property.
        /// </summary>
        /// <returns>Returns a value indicating whether to serialize the BorderWidthProperty.</returns>
        public virtual bool ShouldSerializeBorderWidthProperty()
        {
            // A width equal to the default of 1 is left out of the XML.
            return !BorderWidth.HasDefaultValue;
        }

        /// <summary>
        /// Gets the width of the border.
        /// </summary>
        /// <returns>Returns the width of the border.</returns>
        public Thickness GetBorderWidth()
        {
            return BorderWidth.TypedValue;
        }

        /// <summary>
        /// Gts the BorderColor property.
        /// </summary>
        [Description("The border color of the button")]
        [DisallowInExpression]
        public Property<Color> BorderColor
        {
            get { return this.GetProperty(BorderColorName, true) as Property<Color>; }
        }

        /// <summary>
        /// Gets or sets the border color of the textbox control.
        /// </summary>
        [XmlAttribute(AttributeName = "BorderColor")]
        public string BorderColorProperty
        {
            get
            {
                return BorderColor.ToString();
            }
            set
            {
                // The color travels as text, so the attribute value must parse as a Color.
                BorderColor.SetValue(value);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the BorderColorProperty property.
        /// </summary>
        /// <returns>Returns a value indicating whether to serialize the BorderColorProperty.</returns>
        public virtual bool ShouldSerializeBorderColorProperty()
        {
            // Black, the default, is left out of the XML.
            return !BorderColor.HasDefaultValue;
        }

        /// <summary>
        /// Gets the border color of the control.
        /// </summary>
        /// <returns>Returns the color of the border.</returns>
        public Color GetBorderColor()
        {
            return BorderColor.TypedValue;
        }

        /// <summary>
        /// Gts the TextMargin property.
        /// </summary>
        [Description("The text margin used for rendering the text within the control")]
        [DisallowInExpression]
        public Property<Thickness> TextMargin
        {
            get { return this.GetProperty(TextMarginName, true) as Property<Thickness>; }
        }

        /// <summary>
        /// Gets or sets the TextMargin for the text displayed in the control.
        /// </summary>
        /// <returns>A Thickness value with the top, right, left and bottom margin to use when rendering the text in the control.</returns>
        [XmlAttribute(AttributeName = "TextMargin")]
        public string TextMarginProperty
        {
            get
            {
                return TextMargin.ToString();
            }
            set
            {
                TextMargin.SetValue(value);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the TextMarginProperty property.
        /// </summary>
        /// <returns>Returns a value indicating whether to serialize the TextMarginProperty.</returns>
        public virtual bool ShouldSerializeTextMarginProperty()
        {
            // A zero margin, the default, is left out of the XML.
            return !TextMargin.HasDefaultValue;
        }

        /// <summary>
        /// Gets the TextMargin for the text displayed in the control.
        /// </summary>
        /// <returns>A Thickness value with the top, right, left and bottom margin to use when rendering the text in the control.</returns>
        public Thickness GetTextMargin()
        {
            return TextMargin.TypedValue;
        }

        /// <summary>
        /// Gets the CornerRadius property.
        /// </summary>
        [Description("The degree to which the corners of the input control are rounded")]
        public Property<CornerRadius> CornerRadius
        {
            get { return GetProperty(CornerRadiusName, true) as Property<CornerRadius>; }
        }

        /// <summary>
        /// Gets or sets the corner radius.
        /// </summary>
        [XmlAttribute(AttributeName = "CornerRadius")]
        public string CornerRadiusProperty
        {
            get
            {
                return CornerRadius.ToString();
            }
            set
            {
                // The radius is parsed from the attribute string, so the format written by
                // ToString must stay readable by SetValue.
                CornerRadius.SetValue(value);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the CornerRadiusProperty property.
        /// </summary>
        /// <returns>Returns a value indicating whether to serialize the CornerRadiusProperty.</returns>
        public virtual bool ShouldSerializeCornerRadiusProperty()
        {
            // The default corner radius is left out of the XML.
            return !CornerRadius.HasDefaultValue;
        }

        /// <summary>
        /// Gets the corner radius.
        /// </summary>
        /// <returns>The corner radius.</returns>
        public CornerRadius GetCornerRadius()
        {
            return CornerRadius.TypedValue;
        }

        #endregion
    }
}
