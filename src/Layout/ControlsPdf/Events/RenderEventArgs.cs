using System;
using System.Diagnostics;

namespace PritaNor.Blaise.Layout.ControlsPdf.Events
{
	/// <summary>
	/// Contains event arguments for a pdf rendering event.
	/// </summary>
	public sealed class RenderEventArgs : EventArgs
	{
		/// <summary>
		/// Returns the stopwatch used for measuring the time it takes to render the current pdf control.
		/// </summary>
		public Stopwatch RenderStopwatch
		{
			// A single stopwatch is created per args instance, so start and complete handlers must
			// share the same args object for timing to work.
			get { return _renderStopwatch; }
		}

		private readonly Stopwatch _renderStopwatch = new Stopwatch();
	}
}
