namespace PritaNor.Blaise.Runtime.DataEntry.Shared.Controller
{
    /// <summary>
    /// A created input control that tells whether it can take the focus now.
    /// </summary>
    public interface IHasCanFocus
    {
        bool CanFocus { get; }
    }
}
