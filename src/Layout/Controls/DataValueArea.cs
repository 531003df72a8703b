namespace PritaNor.Blaise.Layout.Controls
{
    using PritaNor.Blaise.Layout.Shared;
    using PritaNor.Blaise.Layout.Types;

    /// <summary>
    /// <see cref="DataValueArea"/> displays the answer value for question control elements.
    /// </summary>
    public class DataValueArea : Placeholder
    {
        /// <summary>
        /// Gets the kind of this object
        /// </summary>
        public override ControlKind Kind
        {
            // Reports its own kind; everything else comes from Placeholder.
            get { return ControlKind.DataValueArea; }
        }
    }
}
