/*
 * Identifies a multi-placeholder area as the route items area through its control kind.
 */
namespace PritaNor.Blaise.Layout.Controls
{
    public class RouteItemsArea : MultiPlaceholder
    {
        public override ControlKind Kind
        {
            get { return ControlKind.RouteItemsArea; }
        }
    }
}
