using PritaNor.Blaise.Layout.RenderInformation;

namespace PritaNor.Blaise.Layout.Measurement
{
    /// <summary>
    /// This interface is used to access a control's data field. Typically, paging a textbox should show applied question text if it exists or subtype text
    /// if there is no applied question text. An interface is needed because the actual data field may be implemented as a XamlResource.
    /// </summary>
    public interface IHasDataField : IHasGetDataValueObject
    {
        /// <summary>
        /// The underlying data field, whose text choice (applied question text or subtype text)
        /// drives what gets measured.
        /// </summary>
        DataField Field { get; }
    }
}
