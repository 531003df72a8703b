/*
 * A multi-placeholder control that reports its kind as ContentArea.
 */
namespace PritaNor.Blaise.Layout.Controls
{
	public class ContentArea : MultiPlaceholder
	{
		public ContentArea()
		{
		}

		public override ControlKind Kind
		{
			get
			{
				return ControlKind.ContentArea;
			}
		}
	}
}
