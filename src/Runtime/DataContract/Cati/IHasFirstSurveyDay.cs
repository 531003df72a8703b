/*
 * Mixin contract that exposes the first survey day as a DateTime.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System;

    public interface IHasFirstSurveyDay
    {
        DateTime FirstSurveyDay { get; set; }
    }
}
