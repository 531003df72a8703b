/*
 * Action contract carrying data entry settings as a single string.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    public interface ISetDataEntrySettingsAction
    {
        string DataEntrySettings { get; set; }
    }
}
