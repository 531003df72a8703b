namespace PritaNor.Blaise.Layout.ControlsPdf.Interfaces
{
	/// <summary>
	/// The PdfContainerControl interface.
	/// </summary>
	public interface IPdfContainerControl : IPdfControl
	{
		/// <summary>
		/// The parent renders the child itself, so the child's position and depth are handled by
		/// the container.
		/// </summary>
		void RenderChildControl(IPdfControl control);
	}
}
