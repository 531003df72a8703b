/*
 * An empty subclass that gives a collection of route items typed as Group.
 */
namespace PritaNor.Blaise.Layout.RenderInformation
{
    public class GroupCollection : RouteItemCollection<Group>
    {
    }
}
