/*
 * Mixin contract that exposes the survey days as a single string.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    public interface IHasSurveyDays
    {
        string SurveyDays { get; set; }
    }
}
