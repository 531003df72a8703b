/*
 * String custom property that also carries a RootID string alongside its Value.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
    public interface ICustomControlProperty : ICustomStringProperty
    {
        string RootID { get; set; }
    }
}
