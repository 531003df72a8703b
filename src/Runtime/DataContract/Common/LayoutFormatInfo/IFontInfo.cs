namespace PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo
{
    /// <summary>
    /// A font whose parts may each be unset: a getter gives null for a part the font does not set.
    /// </summary>
    public interface IFontInfo
    {
        string GetFamily();
        int? GetSize();
        IColor GetColor();
        bool? GetBold();
        bool? GetItalic();
        bool? GetUnderline();
    }
}
