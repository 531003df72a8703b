namespace PritaNor.Blaise.Layout.Controls.Common
{
    /// <summary>
    /// A control that can be found by its ID; a child's ID is built from its parent's ID.
    /// </summary>
    public interface IControl
    {
        string ID { get; }
    }
}
