namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    /// <summary>
    /// Any action of any contract version. The kind is read from the concrete Action, Action2, ...
    /// class, since each version has its own kind enum.
    /// </summary>
    public interface IAction
    {
    }
}
