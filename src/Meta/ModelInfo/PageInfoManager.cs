/*
 * Stores pages and their field mappings through two data-layer managers: one holds the page
 * content and the other links each field name, layout set and parallel to a page id. Both Add
 * overloads store the page first and then add one mapping per field name, all pointing at the new
 * page's id. Reads go through the mapping manager alone, which finds the content by field name.
 */
using System;

namespace PritaNor.Blaise.Meta.ModelInfo
{
    public class PageInfoManager
    {
        private DataLayer.PageInfoManager _dataPageManager;
        private DataLayer.FieldPageMappingInfoManager _dataMappingManager;

        internal PageInfoManager(DataLayer.PageInfoManager dataPageManager, DataLayer.FieldPageMappingInfoManager dataMappingManager)
        {
            _dataMappingManager = dataMappingManager;
            _dataPageManager = dataPageManager;
        }

        /// <summary>
        /// Pages and mappings are deleted together, so neither is left referring to the other.
        /// </summary>
        public void Delete()
        {
            _dataPageManager.Delete();
            _dataMappingManager.Delete();
        }

        private int AddPage(BasePageInfo page)
        {
            if (page == null)
                throw new ArgumentNullException("page");

            // The new id is one more than the current page count; for example, with two stored
            // pages the next page gets id 3.
            int currentPageId = _dataPageManager.Count + 1;

            var dataPage = new DataLayer.MultiPageInfo();
            // Each language key and its content are copied into a new data-layer page, so the
            // stored page does not share the caller's dictionary.
            foreach (var language in page.Contents.Keys)
            {
                dataPage.Contents.Add(language, page.Contents[language]);
            }

            dataPage.Id = currentPageId;
            _dataPageManager.Add(dataPage);

            return currentPageId;
        }

        public void Add(MultiPageInfo page)
        {
            // An empty field list is rejected before anything is written, so a rejected page
            // leaves no page record behind.
            if (page.FieldNames.Count == 0)
                throw new ArgumentException("no fields specified");

            int currentPageId = AddPage(page);

            // Each entry gets its own mapping row, so a field name listed twice produces two rows
            // for the same page.
            foreach (var fieldName in page.FieldNames)
            {
                _dataMappingManager.Add(new DataLayer.FieldPageMappingInfo
                {
                    FieldName = fieldName,
                    LayoutSetName = page.LayoutSetName,
                    ParallelName = page.ParallelName,
                    PageId = currentPageId
                });
            }
        }

        public void Add(PageInfo page)
        {
            if (page == null)
                throw new ArgumentNullException("page");

            if (page.FieldNames.Count == 0)
                throw new ArgumentException("no fields specified");

            // The id is worked out the same way as in AddPage, from the page count plus one.
            int currentPageId = _dataPageManager.Count + 1;

            var dataPage = new DataLayer.PageInfo();
            dataPage.Content = page.Content;
            dataPage.Id = currentPageId;
            _dataPageManager.Add(dataPage);

            foreach (var fieldName in page.FieldNames)
            {
                _dataMappingManager.Add(new DataLayer.FieldPageMappingInfo
                {
                    FieldName = fieldName,
                    LayoutSetName = page.LayoutSetName,
                    ParallelName = page.ParallelName,
                    PageId = currentPageId
                });
            }
        }

        public byte[] ReadPageContent(string layoutSetName, string parallelName, string fieldName, string languageName)
        {
            return _dataMappingManager.ReadPageContent(layoutSetName, parallelName, fieldName, languageName);
        }

        /// <summary>
        /// This overload has no language name and leaves the choice of content to the mapping
        /// manager.
        /// </summary>
        public byte[] ReadPageContent(string layoutSetName, string parallelName, string fieldName)
        {
            return _dataMappingManager.ReadPageContent(layoutSetName, parallelName, fieldName);
        }
    }

}
