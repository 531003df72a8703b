/*
 * Record of a finished survey: the main primary key, completed instrument Guid, interviewer,
 * parallel name and end reason.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;
    using System;

    public interface ICatiCompletedSurvey
    {
        string MainPrimaryKeyValue { get; set; }
        Guid CompletedInstrumentId { get; set; }
        string InterviewerName { get; set; }
        string ParallelName { get; set; }
        EndReason EndReason { get; set; }
    }
}
