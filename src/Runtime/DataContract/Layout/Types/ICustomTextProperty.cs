/*
 * String custom property that also carries a SystemText string beside its Value.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
    public interface ICustomTextProperty : ICustomStringProperty
    {
        string SystemText { get; set; }
    }
}
