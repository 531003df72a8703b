namespace PritaNor.Blaise.Layout.Controls
{
    /// <summary>
    /// Control that will act as a container for a number of other controls, which has no visual presence by itself.
    /// </summary>
    public abstract class VirtualControl : BaseControl
    {
        /// <summary>
        /// Constructor to create an instance of <see cref="VirtualControl"/>
        /// </summary>
        protected VirtualControl() : base()
        {
        }
    }
}
