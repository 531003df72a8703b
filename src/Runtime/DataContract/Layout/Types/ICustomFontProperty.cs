/*
 * String custom property that also carries a FontInfo beside its string Value.
 */
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
    public interface ICustomFontProperty : ICustomStringProperty
    {
        FontInfo Font { get; set; }
    }
}
