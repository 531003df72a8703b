/*
 * Holds a video source plus width and height, all kept as strings, so sizes are neither parsed nor
 * checked here.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
	public interface IVideoElement
	{
		string Source { get; set; }
		string Width { get; set; }
		string Height { get; set; }
	}
}
