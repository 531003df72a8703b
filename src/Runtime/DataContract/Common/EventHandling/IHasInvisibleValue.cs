/*
 * Contract exposing a settable Visibility value, taken from the layout types namespace, under the
 * name InvisibleValue.
 */
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    public interface IHasInvisibleValue
    {
        Visibility InvisibleValue { get; set; }
    }
}
