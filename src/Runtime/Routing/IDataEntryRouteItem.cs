/*
 * Extends the route item contract with data entry information: the item's route status and its
 * dictionary of computed fills.
 */
using System;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Data.DataStructure;
using RouteStatus = PritaNor.Blaise.Data.DataValues.RouteStatus;

namespace PritaNor.Blaise.Runtime.Routing
    {
    public interface IDataEntryRouteItem : IRouteItem
        {
        /// <summary>
        /// Kept alongside DataEntryRouteStatus, which callers should use instead.
        /// </summary>
        [Obsolete("Use DataEntryRouteStatus in stead")]
        DataEntryStatus DataEntryStatus { get; }
        IComputedFillCollectionDictionary FillsDictionary { get; }
        /// <summary>
        /// This RouteStatus is the DataValues type chosen by the alias above, not the DataStructure
        /// type of the same name.
        /// </summary>
        RouteStatus DataEntryRouteStatus { get; }
        }
    }
