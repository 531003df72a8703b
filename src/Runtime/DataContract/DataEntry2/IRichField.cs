using PritaNor.Blaise.Runtime.DataContract.DataEntry.Fields;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
    /// <summary>
    /// Model of Blaise data entry control.
    /// </summary>

    public interface IRichField : IRouteItem
    {
        /// <summary>
        /// This is a method rather than a property, like GetControl on pages, so the underlying
        /// field is not a serialized member of the rich field.
        /// </summary>
        IBaseField GetBaseField();
    }
}
