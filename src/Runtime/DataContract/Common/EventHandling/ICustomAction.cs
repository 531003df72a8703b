using System.Collections.Generic;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    /// <summary>
    /// Represents the interface to define custom properties.
    /// </summary>
    public interface ICustomAction
    {
        /// <summary>
        /// Gets the custom properties.
        /// </summary>
        IEnumerable<ICustomProperty> GetCustomProperties();
    }
}
