using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;

namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    /// <summary>
    /// Represents a set control property action.
    /// </summary>
    public interface ISetControlPropertyAction
    {
        /// <summary>
        /// Gets or sets the case sensitive identifier of the control named by the Name attribute.
        /// </summary>
        string ControlID { get; set; }

        /// <summary>
        /// Gets or sets the name of the attribute of the control.
        /// </summary>
        string PropertyName { get; set; }

        /// <summary>
        /// Returns the value.
        /// </summary>
        /// <returns>Value.</returns>
        IPropertyValue GetValue();
    }
}
