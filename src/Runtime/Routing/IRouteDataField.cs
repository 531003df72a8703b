/*
 * A data field as routing sees it, combining the field, route and data entry contracts and adding
 * its error collection and error count.
 */
using System;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Data.DataStructure;

namespace PritaNor.Blaise.Runtime.Routing
	{
    public interface IRouteDataField : IDataField, IRouteItem, IRouteField, IDataEntryRouteItem
        {
        IFieldErrorCollection Errors { get; }
        Int32 ErrorCount { get; }
        }
	}
