using System;
using PritaNor.Blaise.Layout.ControlsPdf.Output;

namespace PritaNor.Blaise.Layout.ControlsPdf.Exceptions
{
	/// <summary>
	/// Represents an exception occuring during the PDF rendering process.
	/// </summary>
	public class PdfRenderException : Exception
	{
		/// <summary>
		/// Creates an instance of the PdfRenderException class.
		/// </summary>
		/// <param name="message">The exception message.</param>
		/// <param name="innerException">An inner exception.</param>
		/// <param name="page">The page that was being rendered.</param>
		public PdfRenderException(string message, Exception innerException, PdfPage page)
			: base(message, innerException)
		{
			// Page is settable, so a handler can replace or clear it after the exception is built.
			// Code reading it must handle null.
			Page = page;
		}

		/// <summary>
		/// Gets or sets the page that was being rendered when the exception occured.
		/// </summary>
		public PdfPage Page { get; set; }
	}
}
