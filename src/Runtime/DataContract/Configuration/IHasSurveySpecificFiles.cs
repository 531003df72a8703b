/*
 * Declares read-write session and audit-trail file name strings for a configuration record.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Configuration
{
    public interface IHasSurveySpecificFiles
    {
        string SessionFileName { get; set; }
        string AuditTrailFileName { get; set; }

    }
}
