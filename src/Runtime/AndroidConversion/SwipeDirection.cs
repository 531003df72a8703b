/*
 * The two horizontal swipe directions; vertical swipes have no member.
 */
namespace PritaNor.Blaise.Runtime.AndroidConversion
{
    public enum SwipeDirection
    {
        Left,
        Right
    }
}
