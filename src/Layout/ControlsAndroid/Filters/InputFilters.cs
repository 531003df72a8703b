using System.Collections.Generic;
using Android.Text;

namespace PritaNor.Blaise.Layout.ControlsAndroid.Filters
{
    /// <summary>
    /// Collects input filters for TextView.SetFilters, which takes them as an array (ToArray).
    /// </summary>
    public class InputFilters : List<IInputFilter>
    {
    }
}
