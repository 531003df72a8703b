/*
 * Gives an implementer a readable and writable interviewer name string.
 */
#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
  public interface IHasInterviewerName
  {
    string InterviewerName
    {
      get;
      set;
    }
  }
}
