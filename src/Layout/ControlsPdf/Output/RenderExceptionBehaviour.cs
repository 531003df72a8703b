namespace PritaNor.Blaise.Layout.ControlsPdf.Output
{
	/// <summary>
	/// Represents render exception behaviour.
	/// </summary>
	public enum RenderExceptionBehaviour
	{
		/// <summary>
		/// The exception is thrown and nothing is rendered.
		/// </summary>
		Default,

		/// <summary>
		/// Renders the next page after a render exception.
		/// </summary>
		RenderNextPage,

		/// <summary>
		/// Adds an exception page with details at the end of the document.
		/// </summary>
		RenderPageWithExceptionDetails
	}
}
