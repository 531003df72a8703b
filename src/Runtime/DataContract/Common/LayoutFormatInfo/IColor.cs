namespace PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo
{
    /// <summary>
    /// A colour as alpha, red, green and blue channels, whichever contract carries it.
    /// </summary>
    public interface IColor
    {
        byte A { get; set; }
        byte B { get; set; }
        byte G { get; set; }
        byte R { get; set; }
    }
}
