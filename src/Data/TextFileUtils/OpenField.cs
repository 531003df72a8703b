/*
 * Plain mutable pair of an open field's name and text value.
 */
namespace PritaNor.Blaise.Data.TextFileUtils
{
    internal class OpenField : IOpenField
    {
        #region IOpenField Members

        public string FieldName { get; set; }
        public string Value { get; set; }

        #endregion
    }
}
