using PritaNor.Blaise.Layout.RenderInformation;

namespace PritaNor.Blaise.Layout.Controls
{
	/// <summary>
	/// An expression reference to events and properties defined by a Page element.
	/// </summary>
  public class PageExpressionReference : ExpressionReference
	{
    /// <summary>
    /// Fixes the reference to page data, so page events and properties resolve.
    /// </summary>
    public PageExpressionReference()
      : base(DataKind.Page)
    {
    }

	}
}
