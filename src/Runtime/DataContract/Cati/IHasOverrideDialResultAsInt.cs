/*
 * Nullable integer override dial result with the same property name as the string form, so a class
 * implementing both needs an explicit implementation.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    public interface IHasOverrideDialResultAsInt
    {
        int? OverrideDialResult { get; set; }
    }
}
