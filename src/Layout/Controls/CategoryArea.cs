namespace PritaNor.Blaise.Layout.Controls
{
	using System.Xml.Serialization;
    using Types;

	/// <summary>
	/// This control is the placeholder for the controls for an entire category
	/// </summary>
	public class CategoryArea : Placeholder
	{
		#region 'Public Properties'

		/// <summary>
		/// Gets the kind of the control.
		/// </summary>
		public override ControlKind Kind
		{
			get
			{
				// Only the kind differs from Placeholder; everything else a category area does
				// comes from the base class.
				return ControlKind.CategoryArea;
			}
		}
		#endregion
	}
}
