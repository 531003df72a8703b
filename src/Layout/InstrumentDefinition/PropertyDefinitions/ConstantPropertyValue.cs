/*
 * Holds a constant layout value in one of three forms: rich text, a font definition, or a type
 * name with a string form that Style turns back into an object. The Value property picks among
 * these forms, and SetValue fills them from a simple layout value, also taking the font and
 * combined font name when the value is a font name.
 */
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions
{
	public class ConstantPropertyValue : PropertyValue
	{
		[XmlIgnore]
		public string TypeName
		{
			get;
			set;
		}

		[XmlIgnore]
		public string ValueAsString
		{
			get;
			set;
		}

		/// <summary>
		/// The getter checks in this order: rich text, then font, then type name plus string, and
		/// returns null when none applies.
		/// </summary>
		[XmlIgnore]
		public object Value
		{
			get
			{
				if (this.RichText is RichText)
				{
					return this.RichText;
				}
				else if (this.FontDefinition is StyleableFontDefinition)
				{
					return this.FontDefinition;
				}
				else if ((this.ValueAsString != null) && (!string.IsNullOrEmpty(this.TypeName)))
				{
					return Style.CreateStyleObject(Style.GetType(Style.GetFullTypeName(this.TypeName)), this.ValueAsString);
				}
				else
				{
					return null;
				}
			}
			set
			{
				// A null value changes nothing. Types are matched exactly, so subclasses take the
				// type-name path. Forms set earlier are not cleared, so storing a string after
				// rich text still leaves Value returning the rich text.
				if (value != null)
				{
					var valueType = value.GetType();
					if (valueType == typeof(RichText))
					{
						this.RichText = value as RichText;
					}
					else if (valueType == typeof(StyleableFontDefinition))
					{
						this.FontDefinition = value as StyleableFontDefinition;
					}
					else
					{
						// The short type name and the string form are what the getter later uses
						// to rebuild the object through Style.
						this.TypeName = Style.GetShortTypeName(valueType.ToString());
						this.ValueAsString = Style.GetValueString(value, valueType);
					}
				}
			}
		}

        [XmlIgnore]
        public RichText RichText { get; set; }

        [XmlIgnore]
        public StyleableFontDefinition FontDefinition { get; set; }

        /// <summary>
        /// Set only by SetValue from a font-name layout value; Value does not read it.
        /// </summary>
        [XmlIgnore]
        public string CombinedFontName { get; set; }

        /// <summary>
        /// Takes over the value of a constant layout value; a font name also brings its font and
        /// combined font name. Other kinds of layout value change nothing.
        /// </summary>
        public override void SetValue(Types.PropertyValue layoutPropertyValue, IProvideContext contextProvider, Expressions.IContext pageContext)
        {
            var simpleValue = layoutPropertyValue as SimplePropertyValue;
            if (simpleValue != null)
            {
                this.Value = simpleValue.Value;
                var fontValue = simpleValue as SimpleFontNamePropertyValue;
                if (fontValue != null)
                {
                    this.FontDefinition = fontValue.FontDefinition;
                    this.CombinedFontName = fontValue.CombinedFontName;
                }
            }
        }

        public override PropertyValueKind Kind
		{
			get { return PropertyValueKind.Constant; }
		}
	}
}
