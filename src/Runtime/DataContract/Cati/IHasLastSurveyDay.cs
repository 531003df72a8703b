/*
 * Mixin contract that exposes the last survey day as a DateTime.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System;

    public interface IHasLastSurveyDay
    {
        DateTime LastSurveyDay { get; set; }
    }
}
