using PritaNor.Blaise.Runtime.DataContract.Rules;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
    /// <summary>
    /// The design time description used to calculate if a control is visible/reachable. Used as a guide for the
    /// interview instrument.
    /// </summary>
    public interface IComputablePropertyDefinition
    {
        /// <summary>
        /// This identifies the control the computed property applies to. Together with PropertyName
        /// it addresses one property of one control.
        /// </summary>
        string ControlID { get; set; }
        string PropertyName { get; set; }
        /// <summary>
        /// This is a method, so the value is computed on request rather than stored. Callers should
        /// not cache it across changes of answers.
        /// </summary>
        IPropertyValue GetPropertyValue();
    }
}
