/*
 * Exposes a font name as a string property, with font-name-specific value objects behind it. The
 * factory overrides make the simple and conditional values subtypes that carry a font definition
 * and a combined font name. Reads check the simple value first, then evaluate the conditional
 * value in the current context, and fall back to null or false. Setters write to whatever
 * GetSimpleValue returns.
 */
using PritaNor.Blaise.Layout.Expressions;

namespace PritaNor.Blaise.Layout.Types
{
    public class FontNameProperty : Property<string>
    {
        public FontNameProperty()
            : this(string.Empty)
        { }

        /// <summary>
        /// A font name cannot be styled, may be empty and is edited through the font definition
        /// drop-down.
        /// </summary>
        public FontNameProperty(string value)
            : base(value)
        {
            IsStyleable = false;
            IsEmptyAllowed = true;
            PropertyEditor = PropertyEditor.FontDefinitionDropDown;
        }

        /// <summary>
        /// These overrides ensure the value objects are font-name subtypes; the `as` casts in the
        /// properties below depend on that.
        /// </summary>
        protected override SimplePropertyValue<string> CreateSimpleValue(string value)
        {
            return new SimpleFontNamePropertyValue(this, value);
        }

        protected override ConditionalPropertyValue<string> CreateConditionalValue(ConditionalPropertyValue<string> other, IProvideTypeContext typeContextProvider)
        {
            return new ConditionalFontNamePropertyValue(this, typeContextProvider, other);
        }

        protected override ConditionalPropertyValue<string> CreateConditionalValue(ConditionalExpression expression, IProvideTypeContext typeContextProvider)
        {
            return new ConditionalFontNamePropertyValue(this, typeContextProvider, expression);
        }

        public StyleableFontDefinition FontDefinition
        {
            get
            {
                var val = TypedValue;

                // A simple value takes precedence over a conditional one; with neither set the
                // result is null.
                if (SimpleValue != null)
                {
                    var v = SimpleValue as SimpleFontNamePropertyValue;

                    return v.FontDefinition;
                }
                else if (UseConditionalValue)
                {
                    var v = PropertyValue as ConditionalFontNamePropertyValue;

                    // The conditional value is evaluated against GetContext() with a new evaluator
                    // on every read, so the result follows the current context.
                    return v.GetFontDefinition(GetContext(), new PropertiesObjectPropertyEvaluator());
                }

                return null;
            }
            set
            {
                var v = GetSimpleValue() as SimpleFontNamePropertyValue;
                v.FontDefinition = value;
            }
        }


        /// <summary>
        /// Styling is delegated to the active value object.
        /// </summary>
        public override void ApplyStyle(Style style)
        {
            PropertyValue.ApplyStyle(style);
        }

        public string CombinedFontName
        {
            get
            {
                var val = TypedValue;

                if (SimpleValue != null)
                {
                    var v = SimpleValue as SimpleFontNamePropertyValue;

                    return v.CombinedFontName;
                }
                else if (UseConditionalValue)
                {
                    var v = PropertyValue as ConditionalFontNamePropertyValue;

                    // This works the same way as FontDefinition: a simple value first, then a
                    // conditional value evaluated in the current context.
                    return v.GetCombinedFontName(GetContext(), new PropertiesObjectPropertyEvaluator());
                }

                return null;
            }
            set
            {
                var v = GetSimpleValue() as SimpleFontNamePropertyValue;
                v.CombinedFontName = value;
            }
        }

        public bool HasCombinedFontName
        {
            get
            {
                if (SimpleValue != null)
                {
                    var v = SimpleValue as SimpleFontNamePropertyValue;
                    // An empty combined name counts the same as none.
                    return !string.IsNullOrEmpty(v.CombinedFontName);
                }
                else if (UseConditionalValue)
                {
                    return ConditionalFontNamePropertyValue.HasCombinedFontName(PropertyValue);
                }

                return false;
            }
        }

        /// <summary>
        /// A simple value has its combined name set to null. Conditional values are cleared through
        /// a static helper that receives the whole PropertyValue.
        /// </summary>
        public void DeleteCombinedFonts()
        {
            if (SimpleValue != null)
            {
				var v = SimpleValue as SimpleFontNamePropertyValue;
				v.CombinedFontName = null;
			}
            else if (UseConditionalValue)
            {
                ConditionalFontNamePropertyValue.DeleteCombinedFontNames(PropertyValue);
            }
        }
    }
}
