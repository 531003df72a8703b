/*
 * Links an instrument Guid and a parallel name to a treatment string.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System;

    public interface ISurveyTreatment
    {
        Guid InstrumentId { get; set; }
        string Treatment { get; set; }
        string ParallelName { get; set; }
    }
}
