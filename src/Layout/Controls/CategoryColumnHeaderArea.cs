using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.Controls
{
	/// <summary>
	/// Placeholder marking where category column headers go; it adds only its own control kind.
	/// </summary>
	public class CategoryColumnHeaderArea : Placeholder
	{
		/// <summary>Gets an enumeration value
		/// that uniquely identifies this concrete control type.</summary>
		public override ControlKind Kind
		{
			get { return ControlKind.CategoryColumnHeaderArea; }
		}


		public CategoryColumnHeaderArea()
		{
		}
	}
}
