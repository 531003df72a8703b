using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.TextMarkup
{
	/// <summary>
	/// A tabulation presented as number of horizontal spaces
	/// </summary>
	public class TabElement : RunElement
	{
		/// <summary>
		/// Instantiates a new horizontal tab with default spaces
		/// </summary>
		public TabElement()
		{
			// A tab defaults to a width of one space.
			Count = 1;
		}
		
		/// <summary>
		/// Gets the type of element
		/// </summary>
		public override ElementKind Kind { get { return ElementKind.Tab; } }

		
		/// <summary>
		/// Gets or sets the number of spaces for one tab
		/// </summary>
		public int Count { get; set; }		
	}
}
