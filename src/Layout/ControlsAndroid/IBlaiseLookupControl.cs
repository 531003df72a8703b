/*
 * Lookup control contract: it raises SearchRequested and SelectRecord events and receives results
 * back through SetSearchResult, with nullable StartIndex and MaximumResultCount as optional paging
 * values.
 */
using System;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Shared.App;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    public interface IBlaiseLookupControl : IBindToDataObject
    {
        string ActiveKey { get; set; }
        string FieldName { get; set; }
        void SetSearchResult(ISearchResult result);
        string Value { get; set; }
        int? StartIndex { get; set; }
        int? MaximumResultCount { get; set; }
        event EventHandler<SearchEventArgs> SearchRequested;
        event EventHandler<SelectRecordEventArgs> SelectRecord;
    }
}
