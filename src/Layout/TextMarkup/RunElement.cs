namespace PritaNor.Blaise.Layout.TextMarkup
{
	/// <summary>
	/// Base class for alle elements in a text markup run
	/// </summary>
	public abstract class RunElement
	{
		/// <summary>
		/// The type of element
		/// </summary>
		public abstract ElementKind Kind { get; }
	}
}
