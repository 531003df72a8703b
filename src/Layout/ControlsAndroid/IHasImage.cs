/*
 * Contract for controls that can release the memory of their image.
 */
namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    public interface IHasImage
    {
        void FreeImageMemory();

    }
}
