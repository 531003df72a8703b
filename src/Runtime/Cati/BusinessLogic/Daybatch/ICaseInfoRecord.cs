namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch
{
    /// <summary>
    /// This interface provides methods to retrieve information from a case info record.
    /// </summary>
    public interface ICaseInfoRecord
    {
        /// <summary>
        /// Returns the Instrument ID which the casedata was saved with.
        /// </summary>
        /// <returns>A guid representing the instrument ID the casedata was saved with.</returns>
        System.Guid GetInstrumentId();

        /// <summary>
        /// Returns the primary key value of the case.
        /// </summary>
        /// <returns></returns>
        string GetPrimaryKeyValue();
        
        /// <summary>
        /// Returns the filter result for the case.
        /// </summary>
        int GetFilterResult();
        
        /// <summary>
        /// Returns the call result.
        /// </summary>
        int GetCallResult();
        
        /// <summary>
        /// Returns the number of calls for the case.
        /// </summary>
        int GetNrOfCalls();

        /// <summary>
        /// Returns the appointment type for the case.
        /// </summary>
        int GetAppointmentType();
        
        /// <summary>
        /// Returns the appointment start date.
        /// </summary>
        System.DateTime GetAppointmentStartDate();
        
        /// <summary>
        /// Returns the appointment start time.
        /// </summary>
        System.DateTime GetAppointmentStartTime();
        
        /// <summary>
        /// Returns the appointment end date.
        /// </summary>
        System.DateTime GetAppointmentEndDate();
        
        /// <summary>
        /// Returns the appointment end time.
        /// </summary>
        System.DateTime GetAppointmentEndTime();

        /// <summary>
        /// Returns the appointment weekdays.
        /// </summary>
        string GetAppointmentWeekdays();

        /// <summary>
        /// Return's the TimeZone for the case.
        /// </summary>
        string GetTimeZone();

        /// <summary>Returns the 'To Whom'-group assigned to the case. </summary>
        string GetGroup();

        /// <summary>
        /// Returns the 'To Whom'-interviewer assigned to the case.
        /// </summary>
        string GetInterviewer();
       
        /// <summary>
        /// Returns the start date of the case.
        /// </summary>
        System.DateTime GetStartDate();

        /// <summary>
        /// Returns the end date of the case.
        /// </summary>
         System.DateTime GetEndDate();

         /// <summary>
         /// For the case record creation date.
         /// </summary>
         System.DateTime GetCreated();

         /// <summary>
         /// For the last time the case has been modified in CATI management (e.g. due to quitting a call). 
         /// </summary>
        System.DateTime GetModified();
    }
}
