namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>
    /// Interface for objects which want to know about its status regarding
    /// binding to the active data object. (about 70 templates)
    /// </summary>
    public interface IBindToActiveDataObject
    {
        /// <summary>
        /// Indicates this IBindToActiveDataObject is bound to the active field.
        /// If so, the template is responsible for checking that the dataobject has a value...
        /// </summary>
        bool BindsToActiveField { get; set; }
    }
}
