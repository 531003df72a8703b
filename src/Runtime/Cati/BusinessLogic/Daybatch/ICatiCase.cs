using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.ManagementBlocks;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Timing;
using PritaNor.Blaise.Data.DataStructure;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch
{
    public interface ICatiCase
    {
        /// <summary>
        /// Call Mana Class pointer.
        /// </summary>
        ICatiMana CatiMana { get; }

        /// <summary>
        /// The case DataRecord.
        /// </summary>
        IDataRecord DataRecord { get; }

        /// <summary>
        /// Returns the value of the telephone number field for the current case, this value is stored in a configurable field specified in the daybatch parameters.
        /// </summary>
        string GetTelephoneNumber();

        /// <summary>
        /// Returns the value of the time zone field for the current case, this value is stored in a configurable field specified in the daybatch parameters.
        /// </summary>
        string GetTimeZoneCode();

        /// <summary>
        /// Returns case invitation date.
        /// </summary>
        JulianDate GetStartDate();

        /// <summary>
        /// Returns last possible call date.
        /// </summary>
        JulianDate GetEndDate();

        /// <summary>
        /// Returns the 'To Whom'-group and/or interviewer assigned to the case.
        /// </summary>
        bool GetToWhomIds(out string interviewerName, out string groupName, out string toWhom);

        /// <summary>
        /// Returns if the case has been completed.
        /// </summary>
        /// <returns></returns>
        bool CaseComplete();
        
        /// <summary>
        /// This method checks using the CATI information on the datamodel to see if the case has been completed (SentOut condition)
        /// </summary>
        bool CaseCompleteQuestionnaire();
        
        /// <summary>
        /// Indicates if the case has been called before.
        /// </summary>
        bool CaseCalledBefore();
        
        /// <summary>
        /// Returns the primary key value. This value can be null for subcases.
        /// </summary>
        string GetPrimaryKeyValue();

        /// <summary>
        /// Read into SortRecord.SubPriority.
        /// </summary>
        int GetSubPriority();
        
        /// <summary>
        /// Returns the index of the quota that the case belongs to.
        /// In case there is no quota found a value of -1 will be returned
        /// </summary>
        int GetQuotaIndex();
        
        /// <summary>
        /// Returns the integer representing the AppointmentType for the case.
        /// </summary>
        AppointmentType GetAppointmentType();

        /// <summary>
        /// Returns the TimeSliceSetCode
        /// </summary>
        string GetTimeSliceSetCode();

        /// <summary>
        /// Check the timeslice values for a case, and returns a boolean whether the case passed timeslice checks.
        /// </summary>
        /// <returns>Returns true if sliced has successfully passed checks.</returns>
        bool SliceAvailable(JulianDate day, System.DateTime firstTime, System.DateTime lastTime);

        /// <summary>
        /// Based on the calling of the day batch we determine whether we consider time slices and then assign the format of time slices information to the sort record.
        /// </summary>
        string DetermineSliceInfo(TimeSliceSet tss, System.DateTime day, System.DateTime dbStart, System.DateTime dbEnd, ref System.DateTime startTime, ref System.DateTime endTime, string timeZoneCode);

        /// <summary>
        /// Uses daybatch parameters to determine whether we used timeslices during case loading in the day batch process.
        /// </summary>
        /// <returns></returns>
        bool UseTimeSliceResult();
    }
}
