/*
 * Kinds of void-response action, one for each operation, and the second block holds
 * specification-part aliases that reuse the integers of the short names.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati.Enums
{
    public enum VoidResponseActionKind
    {
        /// <summary>
        /// Values are implicit from zero, so inserting or reordering a member changes every later
        /// value and every alias mapped onto it.
        /// </summary>
        CreateDaybatch,
        SetCatiSpecification,
        SetFormStatus,
        AddDaybatchRecord,
        DialNumber,
        SetDialedNumber,
        UpdateDaybatchEntry,
        SetGeneralParameters,
        SetAppointmentParameters,
        SetDaybatchParameters,
        SetSchedulerParameters,
        SetSurveyDaySettings,
        SetSelectFields,
        SetSortFieldSettings,
        SetFieldSelection,
        SetTreatments,
        SetTimeZoneSettings,
        SetTimeSliceSets,
        RemoveFromDaybatch,
        BackupInstrumentData,
        ClearInstrumentData,

        // The names the CATI business logic uses for the specification parts.
        SetCatiSpecificationGeneralParameters = SetGeneralParameters,
        /// <summary>
        /// Each alias equals its short-name member, so the two compare equal, a switch cannot list
        /// both as separate cases, and ToString may return either name.
        /// </summary>
        SetCatiSpecificationAppointmentParameters = SetAppointmentParameters,
        SetCatiSpecificationDaybatchParameters = SetDaybatchParameters,
        SetCatiSpecificationSchedulerParameters = SetSchedulerParameters,
        SetCatiSpecificationSurveyDaySettings = SetSurveyDaySettings,
        SetCatiSpecificationSelectFieldSettings = SetSelectFields,
        SetCatiSpecificationSortFieldSettings = SetSortFieldSettings,
        SetCatiSpecificationFieldSelection = SetFieldSelection,
        SetCatiSpecificationTreatments = SetTreatments,
        SetCatiSpecificationTimeZoneSettings = SetTimeZoneSettings,
        SetCatiSpecificationTimeSliceSets = SetTimeSliceSets
    }
}
