namespace PritaNor.Blaise.Runtime.DataContract.Configuration
{
    /// <summary>
    /// The 2016/03 format: adds the session and audit trail file names.
    /// </summary>
    public interface IInstrumentConfiguration201603 : IInstrumentConfiguration3, IHasSurveySpecificFiles
    {
    }
}
