using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    /// <summary>
    /// Represents the interface to specify a default size.
    /// </summary>
    public interface IHasMaximize
    {
        /// <summary>
        /// Sets its dimensions to maximum default values.
        /// </summary>
        void Maximize();
    }
}
