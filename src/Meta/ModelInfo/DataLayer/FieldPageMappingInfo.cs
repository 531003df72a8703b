/*
 * Links one page id to a layout set, a parallel name and a field name as a plain mutable record
 * with no checks.
 */
using PritaNor.Blaise.Data.DAL;

namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
{
    /// <summary>
    /// Represents a row in the 'FieldPageMapping' table.
    /// </summary>
    public class FieldPageMappingInfo
    {
        /// <summary>
        /// Defaults to 0 and the three strings to null, because the constructor assigns nothing.
        /// </summary>
        private int _pageId;
        private string _layoutSetName;
        private string _parallelName;
        private string _fieldName;

        #region Construction
        public FieldPageMappingInfo()
        {

        }
        #endregion
        #region Properties
        public int PageId
        {
            get { return _pageId; }
            set { _pageId = value; }
        }
        public string LayoutSetName
        {
            get { return _layoutSetName; }
            set { _layoutSetName = value; }
        }
        public string ParallelName
        {
            get { return _parallelName; }
            set { _parallelName = value; }
        }
        public string FieldName
        {
            get { return _fieldName; }
            set { _fieldName = value; }
        }
        #endregion
    }
}
