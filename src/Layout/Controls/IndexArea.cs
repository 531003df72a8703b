namespace PritaNor.Blaise.Layout.Controls
{
    /// <summary>
    /// The IndexField container element is used for indexing of records in a SURVEY datamodel (one roster field per record in case of per card)
    /// </summary>
    /// <remarks>For XML</remarks>
    public class IndexArea : MultiPlaceholder
    {
        /// <summary>
        /// <para>Gets the kind of control.</para>
        /// </summary>
        /// <value>The kind of control.</value>
        public override ControlKind Kind
        {
            // A placeholder that groups records for indexing. Besides its kind, all of its
            // behaviour comes from MultiPlaceholder.
            get { return ControlKind.IndexArea; }
        }

        /// <summary>
        /// Create instance of IndexField
        /// </summary>
        public IndexArea()
            : base()
        {
        }
    }
}
