/*
 * String form of the override dial result, while IHasOverrideDialResultAsInt holds the nullable
 * integer form.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    public interface IHasOverrideDialResult
    {
        string OverrideDialResult { get; set; }
    }
}
