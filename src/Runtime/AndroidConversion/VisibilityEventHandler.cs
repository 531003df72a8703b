/*
 * Callback signature for visibility events: an object sender plus VisibilityEventArgs.
 */
using Android.Runtime;

namespace PritaNor.Blaise.Runtime.AndroidConversion
{
    public delegate void VisibilityEventHandler(object sender, VisibilityEventArgs e);
}
