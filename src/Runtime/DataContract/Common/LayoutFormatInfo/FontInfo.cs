/*
 * Serializes a fully specified font and exposes it through IFontInfo. The getters wrap its
 * value-typed parts into nullables, so size, bold, italic and underline never come back null.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo
{
    /// <summary>
    /// A resolved font: every part has a value, so the getters only give null for a missing
    /// family or colour.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class FontInfo : IFontInfo
    {
        [DataMember]
        public string Family { get; set; }

        [DataMember]
        public int Size { get; set; }

        [DataMember]
        public Color Color { get; set; }

        [DataMember]
        public bool Bold { get; set; }

        [DataMember]
        public bool Italic { get; set; }

        [DataMember]
        public bool Underline { get; set; }

        public string GetFamily()
        {
            return Family;
        }

        public int? GetSize()
        {
            // The int converts implicitly to int?, so a size of 0 is returned as 0, not as unset.
            return Size;
        }

        public IColor GetColor()
        {
            return Color;
        }

        public bool? GetBold()
        {
            return Bold;
        }

        public bool? GetItalic()
        {
            return Italic;
        }

        public bool? GetUnderline()
        {
            return Underline;
        }
    }
}
