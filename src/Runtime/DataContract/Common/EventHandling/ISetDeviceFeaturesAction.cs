/*
 * Action contract carrying device features as a dictionary of string keys mapped to string values.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    public interface ISetDeviceFeaturesAction
    {
        Dictionary<string, string> Features { get; set; }
    }
}
