namespace PritaNor.Blaise.Layout.Controls.Common
{
    /// <summary>
    /// A piece of text shown in a view.
    /// </summary>
    public interface ITextView
    {
        void ResizeToCanvas();
    }
}
