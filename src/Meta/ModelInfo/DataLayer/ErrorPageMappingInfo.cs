using PritaNor.Blaise.Data.DAL;

namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
{
    /// <summary>
    /// Represents a row in the 'ErrorPageMapping' table.
    /// </summary>
    public class ErrorPageMappingInfo
    {

        #region Construction
        /// <summary>
        /// All three columns are plain auto-properties with no defaults, so each starts as null.
        /// </summary>
        public ErrorPageMappingInfo()
        {

        }
        #endregion
        #region Properties
        /// <summary>
        /// Gets or sets the 'LayoutSetName' column value of a row in the 'ErrorPageMapping' table.
        /// </summary>
        /// <value>The 'LayoutSetName' column value.</value>
        public string LayoutSetName { get; set; }
        /// <summary>
        /// Gets or sets the 'PageName' column value of a row in the 'ErrorPageMapping' table.
        /// </summary>
        /// <value>The 'PageName' column value.</value>
        public string PageName { get; set; }
        /// <summary>
        /// Gets or sets the 'ErrorName' column value of a row in the 'ErrorPageMapping' table.
        /// </summary>
        /// <value>The 'ErrorName' column value.</value>
        public string ErrorName { get; set; }
        #endregion
    }
}
