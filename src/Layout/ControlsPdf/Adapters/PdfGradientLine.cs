namespace PritaNor.Blaise.Layout.ControlsPdf.Adapters
{
	/// <summary>
	/// Class used to store gradient stop lines for use in PDF documents
	/// </summary>
	public class PdfGradientLine
	{
		/// <summary>
		/// Gets the X coordinate of the start point.
		/// </summary>
		public float StartX { get; private set; }
		/// <summary>
		/// Gets the Y coordinate of the start point.
		/// </summary>
		public float StartY { get; private set; }
		/// <summary>
		/// Gets the X coordinate of the end point.
		/// </summary>
		public float EndX { get; private set; }
		/// <summary>
		/// Gets the Y coordinate of the end point.
		/// </summary>
		public float EndY { get; private set; }

		/// <summary>
		/// Constructs a gradient stop line object.
		/// </summary>
		/// <param name="startX">The X coordinate of the start point.</param>
		/// <param name="startY">The Y coordinate of the start point.</param>
		/// <param name="endX">The X coordinate of the end point.</param>
		/// <param name="endY">The Y coordinate of the end point.</param>
		public PdfGradientLine(float startX, float startY, float endX, float endY)
		{
			StartX = startX;
			StartY = startY;
			EndX = endX;
			EndY = endY;
		}

		/// <summary>
		/// Equality uses a fixed 1e-7 tolerance, but GetHashCode uses exact float hashes. Two lines
		/// that are equal can therefore hash differently, so these are unreliable as dictionary
		/// keys.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is PdfGradientLine)
			{
				var other = obj as PdfGradientLine;
				return System.Math.Abs(StartX - other.StartX) < 0.0000001f &&
						System.Math.Abs(StartY - other.StartY) < 0.0000001f &&
						System.Math.Abs(EndX - other.EndX) < 0.0000001f &&
						System.Math.Abs(EndY - other.EndY) < 0.0000001f;
			}
			return false;
		}

		public override int GetHashCode()
		{
			unchecked // Overflow is fine, just wrap
			{
				int hash = 17;
				hash = hash * 23 + StartX.GetHashCode();
				hash = hash * 23 + StartY.GetHashCode();
				hash = hash * 23 + EndX.GetHashCode();
				hash = hash * 23 + EndY.GetHashCode();
				return hash;
			}
		}
	}
}
