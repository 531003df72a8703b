namespace PritaNor.Blaise.Runtime.DataEntry.Shared.Controller
{
    /// <summary>
    /// A created input control that carries its own message for a value out of range.
    /// </summary>
    public interface IHasRangeErrorMessage
    {
        string ErrorMessage { get; }
    }
}
