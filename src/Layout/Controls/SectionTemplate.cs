/*
 * Page template that targets sections. Its Blaise default is the base page default with a
 * RouteItemsArea appended after the existing items.
 */
using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.Controls
{
	public class SectionTemplate : NewPageTemplate
	{
		public const string ElementName = "SectionTemplate";

		public SectionTemplate()
			: this(false)
		{ }

		public SectionTemplate(bool createDefault)
			: base(true)
		{ }

		public override TemplateTarget AppliesTo
		{ get { return TemplateTarget.Section; } }

		public override void CreateBlaiseDefault(int index)
		{
			base.CreateBlaiseDefault(index);
			Items.Add(new RouteItemsArea());
		}
	}
}
