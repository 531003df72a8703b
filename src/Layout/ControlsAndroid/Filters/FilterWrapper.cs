using Android.Text;

namespace PritaNor.Blaise.Layout.ControlsAndroid.Filters
{
    /// <summary>
    /// Wraps single input filters into the array that TextView.SetFilters takes.
    /// </summary>
    public static class FilterWrapper
    {
        public static IInputFilter[] ToArray(params IInputFilter[] filters)
        {
            return filters;
        }
    }
}
