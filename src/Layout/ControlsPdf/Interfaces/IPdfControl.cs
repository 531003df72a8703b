using System;
using PritaNor.Blaise.Layout.ControlsPdf.Events;
using PritaNor.Blaise.Layout.ControlsPdf.Output;

namespace PritaNor.Blaise.Layout.ControlsPdf.Interfaces
{
	/// <summary>
	/// Contains functionality for pdf control rendering code.
	/// </summary>
	public interface IPdfControl
	{
		/// <summary>
		/// Gets the control identity.
		/// </summary>
		string Id { get; }

		/// <summary>
		/// Gets or sets the pdf control's depth in the PDF control hierarchy.
		/// </summary>
		int Depth { get; set; }

		/// <summary>
		/// Gets or sets the page associated with the pdf control.
		/// </summary>
		PdfPage Page { get; set; }

		/// <summary>
		/// Occurs when the control starts rendering.
		/// </summary>
		event EventHandler<RenderEventArgs> RenderStart;

		/// <summary>
		/// Occurs when the control has been rendered.
		/// </summary>
		event EventHandler<RenderEventArgs> RenderComplete;

		/// <summary>
		/// Returns true if the control should render content (this decision can be made on various criteria).
		/// </summary>
		/// <returns></returns>
		bool ShouldRender();

		/// <summary>
		/// Renders the pdf control.
		/// </summary>
		/// <param name="callEventHandlers">if set to <c>true</c> the render event handlers are called (default is true).</param>
		void Render(bool callEventHandlers = true);

		/// <summary>
		/// Renders the background of the pdf control.
		/// </summary>
		void RenderBackground();

		/// <summary>
		/// Renders the border of the pdf control.
		/// </summary>
		void RenderBorder();

		/// <summary>
		/// Renders the text of the pdf control.
		/// </summary>
		void RenderText();
	}
}
