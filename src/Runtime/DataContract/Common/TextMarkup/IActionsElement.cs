using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    /// <summary>
    /// Represents the interface of elements that can raise events.
    /// </summary>
    public interface IActionsElement : IRunElement, IHasGetOnClick
    {
        /// <summary>
        /// Gets or sets the ID of the element. 
        /// </summary>
        string ID { get; set; }
    }
}
