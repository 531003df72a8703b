/*
 * Shared limits for swipe detection and zoom; scale factors range from 0.2 (one-fifth) to 5.0
 * (fivefold).
 */
namespace PritaNor.Blaise.Runtime.AndroidConversion
{
    public static class Constants
    {
        public const int SWIPE_MIN_DISTANCE = 90;
        public const int SWIPE_THRESHOLD_VELOCITY = 60;
        public const float ZOOM_MINIMUM_SCALEFACTOR = 0.2f;
        public const float ZOOM_MAXIMUM_SCALEFACTOR = 5.0f;
    }
}
