namespace PritaNor.Blaise.Runtime.RenderInformation.Shared
{
    using System.Collections.Generic;
    using PritaNor.Blaise.Data.Shared;
    using PritaNor.Blaise.Layout.RenderInformation;
    using PritaNor.Blaise.Meta.ValueTypes;

    /// <summary>
    /// Default implementation of ISearchResult
    /// </summary>
    internal class SearchResult : ISearchResult
    {
        /// <summary>
        /// Gets or sets list of strings that represents fieldnames of the result
        /// </summary>
        public IEnumerable<string> FieldNames { get; set; }

        /// <summary>
        /// Gets or sets enumerable list of datarows
        /// </summary>
        public IEnumerable<IDataRow> DataRows { get; set; }

        /// <summary>
        /// Gets or sets resultcount
        /// </summary>
        public int ResultCount { get; set; }

        /// <summary>
        /// Gets or sets Startindex
        /// </summary>
        public int? StartIndex { get; set; }
    }
}
