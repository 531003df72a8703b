/*
 * Holds a media item's URL, width and height as public string fields, with no behaviour of its
 * own.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    public class MediaElement
    {
        public string Url;
        public string Width;
        public string Height;
    }
}
