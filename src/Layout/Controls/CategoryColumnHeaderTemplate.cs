/*
 * Builds the default content of a category column header: after the base default, it adds one
 * star-sized column and one row of undefined height, then a bordered panel holding a centered
 * category text.
 */
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.RenderDefinition;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Controls
{
	public class CategoryColumnHeaderTemplate : FieldPartTemplate
	{
		public CategoryColumnHeaderTemplate()
			: base(true)
		{
		}

		/// <summary>Gets the templateTarget for which this template applies.</summary>
		public override TemplateTarget AppliesTo
		{
			get { return TemplateTarget.CategoryColumnHeader; }
		}

		/// <summary>See <see cref="FieldPartTemplate.CreateBlaiseDefault(int)"/> for more information.
		/// </summary>
		public override void CreateBlaiseDefault(int index)
		{
			base.CreateBlaiseDefault(index);

			Panel panel = new Panel();
			// Only the left and top edges get a border width of 1.
			panel.BorderWidth.SetTypedExplicit(new Thickness() { Left=1, Top=1 });
			
			// A single star column of weight 1 takes all the width the header is given.
			Columns.TypedValue.Add(new Column(GridUnit.Star(1)));
			Rows.TypedValue.Add(new Row(GridUnit.Undefined()));

			CategoryText categoryText = new CategoryText();
			categoryText.Name.SetTypedExplicit("CategoryText");
			// Auto width sizes the text to its content, and the alignments below center both the
			// control and its text within the panel.
			categoryText.Width.SetTypedExplicit(Unit.Auto());
			categoryText.VerticalAlignment.SetTypedExplicit(VerticalAlignment.Center);
			categoryText.HorizontalAlignment.SetTypedExplicit(HorizontalAlignment.Center);
			categoryText.HorizontalTextAlignment.SetTypedExplicit(HorizontalAlignment.Center);
			categoryText.VerticalTextAlignment.SetTypedExplicit(VerticalAlignment.Center);

			panel.Child = categoryText;
			Items.Add(panel);
		}
	}
}
