/*
 * Tests for the layout value types. They cover colour parsing from hex and names, brush text forms
 * and equality, text round trips for Point and Property, a Style round trip through XML, and how
 * Property handles plain, expression and conditional text. Owner is the TypeContextProvider for
 * the properties that hold expressions, and it supplies a Context where Count is 7.
 */
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.Types;
using Xunit;

namespace PritaNor.Blaise.Tests.Layout.Types
{
    public class Part049_LayoutTypesTests
    {
        /// <summary>The owner a control gives its properties: variables for expressions.</summary>
        private class Owner : IProvideContext
        {
            /// <summary>
            /// One Context serves as both the IContext and the ITypeContext that Owner hands out.
            /// </summary>
            private readonly Context _context = new Context();

            /// <summary>
            /// Count = 7 is the value the expression tests compute from.
            /// </summary>
            public Owner() { _context.Variables["Count"] = 7; }

            public IContext GetContext() { return _context; }

            public ITypeContext GetTypeContext() { return _context; }
        }

        /// <summary>
        /// With six hex digits, alpha is 255. With eight digits, alpha comes first: 80 gives 128.
        /// Worked: FF8000 gives red 255, green 128, blue 0.
        /// </summary>
        [Theory]
        [InlineData("#FF8000", 255, 255, 128, 0)]
        [InlineData("#80FF0000", 128, 255, 0, 0)]
        [InlineData("aliceblue", 255, 240, 248, 255)]
        public void ConvertToColor_ReadsHexAndNames(string text, int a, int r, int g, int b)
        {
            Color? color = Colors.ConvertToColor(text);

            Assert.Equal(new Color((byte)a, (byte)r, (byte)g, (byte)b), color.Value);
        }

        /// <summary>
        /// Empty text, five hex digits, non-hex digits and an unknown name each give null rather
        /// than throwing.
        /// </summary>
        [Theory]
        [InlineData("")]
        [InlineData("#12345")]
        [InlineData("#GG0000")]
        [InlineData("NoSuchColour")]
        public void ConvertToColor_GivesNullForBadText(string text)
        {
            Assert.Null(Colors.ConvertToColor(text));
        }

        [Fact]
        public void FontColor_BadTextBecomesCurrent()
        {
            // Unreadable font-colour text gives a property marked UseCurrent rather than an error.
            Property<Color> property = Colors.ConvertToBlaiseFontColor("nonsense");

            Assert.True(property.UseCurrent);
        }

        [Fact]
        public void Brush_TextRoundTrips()
        {
            Brush brush;
            // The brace markup names the brush kind and gives the key in single quotes.
            Assert.True(Brush.TryParse("{Image Key='Logo'}", out brush));
            Assert.IsType<ImageBrush>(brush);
            Assert.Equal("Logo", ((ImageBrush)brush).Key);

            Assert.True(Brush.TryParse("#FF0000", out brush));
            Brush again;
            // A solid brush printed with ToString parses back to an equal brush.
            Assert.True(Brush.TryParse(brush.ToString(), out again));
            Assert.Equal(brush, again);
        }

        [Fact]
        public void Brush_OperatorsCompareTheColour()
        {
            Brush red = new SolidColorBrush(new Color(255, 255, 0, 0));
            Brush blue = new SolidColorBrush(new Color(255, 0, 0, 255));

            // The operators compare colours rather than references: two separate instances with
            // the same colour are ==.
            Assert.False(red == blue);
            Assert.True(red != blue);
            Assert.True(red == new SolidColorBrush(new Color(255, 255, 0, 0)));
        }

        [Fact]
        public void TextForms_ReadBackWhatTheyWrite()
        {
            // Negative and fractional coordinates survive ToString and Parse.
            Assert.Equal(new Point(-1, 2.5), Point.Parse(new Point(-1, 2.5).ToString()));

            var property = new Property<double>(0.0);
            // SetValue parses the text into TypedValue, and IsValidValue accepts the same text.
            property.SetValue("-1.5");
            Assert.Equal(-1.5, property.TypedValue);
            Assert.True(property.IsValidValue("-1.5"));

            Brush brush;
            // A Stretch setting other than the one in the previous brush also survives the text
            // form.
            Assert.True(Brush.TryParse(new ImageBrush { Key = "Logo", Stretch = Stretch.None }.ToString(), out brush));
            Assert.Equal(Stretch.None, ((ImageBrush)brush).Stretch);
        }

        [Fact]
        public void Style_RoundTripsThroughXml()
        {
            var style = new Style();
            style.Items["Foreground"] = new Color(255, 0, 128, 255);
            style.Items["Background"] = new SolidColorBrush(new Color(255, 255, 0, 0));
            style.Items["Margin"] = new Thickness(1, 2, 3, 4);
            style.Items["Columns"] = new Cardinal(3);

            // Each item is read back under its key. Margin is compared by its text form, the
            // others by value.
            Style read = Style.DeserializeFromString(style.SerializeToString());

            Assert.Equal(style.Items["Foreground"], read.Items["Foreground"]);
            Assert.Equal(style.Items["Background"], read.Items["Background"]);
            Assert.Equal(style.Items["Margin"].ToString(), read.Items["Margin"].ToString());
            Assert.Equal(style.Items["Columns"], read.Items["Columns"]);
        }

        [Fact]
        public void Property_SimpleValueFromText()
        {
            var property = new Property<Color>(new Color(255, 0, 0, 0));

            property.SetValue("#00FF00");

            Assert.Equal(new Color(255, 0, 255, 0), property.TypedValue);
            // Setting a value from text clears HasDefaultValue.
            Assert.False(property.HasDefaultValue);
        }

        [Fact]
        public void Property_ExpressionValueIsEvaluated()
        {
            var property = new Property<int>(0) { TypeContextProvider = new Owner() };

            // Text in "{Expression ...}" is evaluated against Owner's context. Worked: 7 + 3 = 10.
            property.SetValue("{Expression Count + 3}");

            Assert.True(property.UseExpression);
            Assert.Equal(10, property.TypedValue);
        }

        [Fact]
        public void Property_ConditionalValueIsEvaluated()
        {
            var property = new Property<string>(string.Empty) { TypeContextProvider = new Owner() };

            // An IF...THEN...ELSE...ENDIF expression sets UseConditionalValue. Since 7 > 5, the
            // value is 'many'.
            property.SetValue("{Expression IF Count > 5 THEN 'many' ELSE 'few' ENDIF}");

            Assert.True(property.UseConditionalValue);
            Assert.Equal("many", property.TypedValue);
        }

        [Fact]
        public void Property_RejectedValueKeepsTheOldOneAndMarksInvalid()
        {
            var property = new Property<string>("Title");

            // An empty string is refused here, so the old "Title" stays and IsValid becomes false.
            property.SetTypedExplicit(string.Empty);

            Assert.Equal("Title", property.TypedValue);
            Assert.False(property.IsValid);
        }

        [Fact]
        public void Property_BadExpressionMarksInvalid()
        {
            var property = new Property<int>(0) { TypeContextProvider = new Owner() };

            // An expression missing its right operand leaves the property invalid.
            property.SetValue("{Expression Count + }");

            Assert.False(property.IsValid);
        }
    }
}
