/*
 * Turns a corner radius into a pair of stroke radii, or returns null when there is no rounding to
 * draw.
 */
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using Math = System.Math;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    public class StrokeRadius
    {
        public float Rx = 0;
        public float Ry = 0;
        public static StrokeRadius CreateStrokeRadius(CornerRadius cornerRadius)
        {
            var strokeRadius = new StrokeRadius();
            if (cornerRadius != null) {
                // Only the top corners count: Rx takes the top-right value and Ry the top-left,
                // both made positive, so TopLeft -4 with TopRight 0 gives Rx 0 and Ry 4.
                float last = Math.Abs((float)cornerRadius.TopRight);
                float first = Math.Abs((float)cornerRadius.TopLeft);
                if (last > 0 || first > 0) {
                    strokeRadius.Rx = last;
                    strokeRadius.Ry = first;
                    return strokeRadius;
                }
            }
            return null;
        }
    }
}
