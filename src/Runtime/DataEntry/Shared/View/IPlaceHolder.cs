/*
 * Contract for a target that draws a given root control object.
 */
namespace PritaNor.Blaise.Runtime.DataEntry.Shared.View
{
    public interface IPlaceHolder
    {
        void Draw(object rootControl);
    }
}
