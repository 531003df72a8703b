/*
 * Search request data: active key, search term, result limit and page index for paging.
 */
using System;

namespace PritaNor.Blaise.Shared.App
{
    public class SearchEventArgs : EventArgs
    {
        public string ActiveKey { get; set; }
        public string SearchTerm { get; set; }
        public int MaxResults { get; set; }
        public int PageIndex { get; set; }
    }
}
