using System;

namespace PritaNor.Blaise.Layout.ControlsPdf.Events
{
	/// <summary>
	/// Arguments for the Path Line drawn event
	/// </summary>
	public sealed class PathDrawnEventArgs : EventArgs
	{
		/// <summary>
		/// These are public mutable fields, not properties. Any handler can overwrite them while
		/// the event is being raised.
		/// </summary>
		public float TargetX;
		public float TargetY;
		public PathPiece Piece { get; set; }
	}

	/// <summary>
	/// Indicates which piece of the path triggered the drawn event
	/// </summary>
	public enum PathPiece
	{
		Top,
		Right,
		Bottom,
		Left
	}
}
