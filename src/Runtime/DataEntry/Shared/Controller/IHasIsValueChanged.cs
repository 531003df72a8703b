namespace PritaNor.Blaise.Runtime.DataEntry.Shared.Controller
{
    /// <summary>
    /// A created input control that tracks whether the user changed its value since the page was
    /// built or last sent.
    /// </summary>
    public interface IHasIsValueChanged
    {
        bool IsValueChanged { get; }

        void ClearValueChanged();
    }
}
