/*
 * Show and Hide states; Show, value 0, is the enum's default.
 */
namespace PritaNor.Blaise.Runtime.AndroidConversion
{
    public enum VisibilityType
    {
        Show,
        Hide
    }
}
