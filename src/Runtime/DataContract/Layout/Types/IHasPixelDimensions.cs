/*
 * Types that expose a read-write pixel height and width as integers.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
    public interface IHasPixelDimensions
    {
        int PixelHeight { get; set; }
        int PixelWidth { get; set; }
    }
}
