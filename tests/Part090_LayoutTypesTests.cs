/*
 * Sends a custom font property under its base type and reads it back through the font property
 * interface. It checks the name and the font's family, size, bold flag and colour.
 */
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using Xunit;

namespace PritaNor.Blaise.Tests.DataContract
{
    public class Part090_LayoutTypesTests
    {
        [Fact]
        public void CustomFontProperty201606_SentAsCustomProperty_KeepsItsFont()
        {
            // Only the alpha and red channels are set, and the red value 200 is what the colour
            // check looks for.
            CustomProperty201606 sent = new CustomFontProperty201606 { Name = "Caption", Font = new FontInfo { Family = "Arial", Size = 12, Bold = true, Color = new PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.Color { A = 255, R = 200 } } };

            var got = (ICustomFontProperty)ContractWire.RoundTrip(sent, out _);

            IFontInfo font = got.Font;
            Assert.Equal("Caption", got.Name);
            Assert.Equal("Arial", font.GetFamily());
            Assert.Equal(12, font.GetSize());
            Assert.True(font.GetBold());
            Assert.Equal(200, font.GetColor().R);
        }
    }
}
