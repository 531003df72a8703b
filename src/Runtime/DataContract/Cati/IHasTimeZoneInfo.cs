/*
 * Mixin contract that pairs a time zone string with the respondent's current time.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System;

    public interface IHasTimeZoneInfo
    {
        string TimeZone { get; set; }

        DateTime CurrentRespondentTime { get; set; }
    }
}
