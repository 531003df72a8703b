/*
 * Receives a content width and height and applies scroll areas.
 */
namespace PritaNor.Blaise.Layout.Measurement
{
	public interface IScrollable
	{
		void SetContentSize(float width, float height);
        void ApplyScrollAreas();
        bool HasCalculatedContentSize { get; }
	}
}
