/*
 * Defines the action names that permissions are granted for, as string constants grouped by area:
 * application management, CATI, deployment, survey data and users. Most CATI names form a dotted
 * hierarchy, where a child such as "CATI.setgeneralparameters.setsurveydescription" extends its
 * parent's string by one segment. UserSecurityHierarchyNode compares a node's action with role
 * claims and user permissions using exact, case-sensitive string equality. Each value here must
 * therefore match the stored action text character for character, and changing one stops it
 * matching any saved permission that uses the old text.
 */
namespace PritaNor.Blaise.Security
{
    /// <summary>
    /// The nested static classes only group the names, so callers write, for example,
    /// BlaiseAction.CatiActions.RevokeCase.
    /// </summary>
    public static class BlaiseAction
    {
        public static class App
        {
            /// <summary>
            /// This value has no dotted prefix, unlike the CATI and deployment children below.
            /// </summary>
            public const string AppManagement = "AppManagement";
        }

        public static class CatiActions
        {
            /// <summary>
            /// This is the root of the CATI branch: every other value in this class starts with
            /// "CATI." followed by lowercase segments.
            /// </summary>
            public const string CatiManagement = "CATI";
            public const string CreateDaybatch = "CATI.createdaybatch";
            public const string RevokeCase = "CATI.revokecase";
            public const string MakeSuperAppointment = "CATI.makesuperappointment";
            public const string ViewCatiSpecificationPage = "CATI.viewcatispecificationpage";
            public const string SetCatiSpecification = "CATI.setcatispecification";
            public const string AddDaybatchRecord = "CATI.adddaybatchrecord";
            /// <summary>
            /// Constant names and values do not always line up. This one holds
            /// "removefromdaybatch", and UpdateDaybatchRecord holds "updatedaybatchentry", so match
            /// stored data by the string, not the name.
            /// </summary>
            public const string RemoveDaybatchRecord = "CATI.removefromdaybatch";
            public const string SetDialedNumber = "CATI.setdialednumber";
            public const string BackupInstrumentData = "CATI.backupinstrumentdata";
            public const string ClearInstrumentData = "CATI.clearinstrumentdata";

            public const string UpdateDaybatchRecord = "CATI.updatedaybatchentry";

            /// <summary>
            /// A group action is followed by its per-setting actions, and each child value is the
            /// group value plus one more dotted segment, e.g. "CATI.setgeneralparameters" plus
            /// ".setsurveydescription".
            /// </summary>
            public const string SetGeneralParameters = "CATI.setgeneralparameters";
            public const string SetGeneralParametersSurveyDescription = "CATI.setgeneralparameters.setsurveydescription";

            public const string SetAppointmentParameters = "CATI.setappointmentparameters";
            public const string SetAppointmentParametersAppointmentBuffer = "CATI.setappointmentparameters.setappointmentbuffer";
            public const string SetAppointmentParametersKeepTimeOfExpiredAppointment = "CATI.setappointmentparameters.setkeeptimeofexpiredappointment";
            public const string SetAppointmentParametersTreatExpiredAppointmentAsMedium = "CATI.setappointmentparameters.settreatexpiredappointmentasmedium";

            public const string SetDaybatchParameters = "CATI.setdaybatchparameters";
            public const string SetDaybatchParametersDaybatchSize = "CATI.setdaybatchparameters.setdaybatchsize";
            public const string SetDaybatchParametersDaysBetweenAnsweringMachine = "CATI.setdaybatchparameters.setdaysbetweenansweringmachine";
            public const string SetDaybatchParametersDaysBetweenNoAnswers = "CATI.setdaybatchparameters.setdaysbetweennoanswers";
            public const string SetDaybatchParametersMaxNumberOfCalls = "CATI.setdaybatchparameters.setmaxnumberofcalls";

            public const string SetSchedulerParameters = "CATI.setschedulerparameters";
            public const string SetSchedulerParametersMaxNumberOfBusyDials = "CATI.setschedulerparameters.setmaxnumberofbusydials";
            public const string SetSchedulerParametersMaxNumberOfDials = "CATI.setschedulerparameters.setmaxnumberofdials";
            public const string SetSchedulerParametersMinimumTimeBetweenNoAnswer = "CATI.setschedulerparameters.setminimumtimebetweennoanswer";
            public const string SetSchedulerParametersMinutesBetweenBusyDials = "CATI.setschedulerparameters.setminutesbetweenbusydials";
            public const string SetSchedulerParametersNoSameDayAnsweringMachineCalls = "CATI.setschedulerparameters.setnosamedayansweringmachinecalls";
            public const string SetSchedulerParametersGroupDeactivationDelay = "CATI.setschedulerparameters.setgroupdeactivationdelay";
            public const string SetSchedulerParametersInterviewerDeactivationDelay = "CATI.setschedulerparameters.setinterviewerdeactivationdelay";
            public const string SetSchedulerParametersOnlyExpireOnDeactivationDelays = "CATI.setschedulerparameters.setonlyexpireondeactiviationdelays";

            public const string SetFieldSelection = "CATI.setfieldselection";
            public const string SetFieldSelectionEditAllowed = "CATI.setfieldselection.seteditallowed";
            public const string SetFieldSelectionWriteToHist = "CATI.setfieldselection.setwritetohist";
            public const string SetFieldSelectionFieldType = "CATI.setfieldselection.setfieldtype";

            public const string SetSelectFieldSettings = "CATI.setselectfieldsettings";
            /// <summary>
            /// Field-level settings nest one level deeper, giving four segments such as
            /// "CATI.setselectfieldsettings.setfields.setfieldinclude".
            /// </summary>
            public const string SetSelectFieldSettingsFields = "CATI.setselectfieldsettings.setfields";
            public const string SetSelectFieldSettingsFieldInclude = "CATI.setselectfieldsettings.setfields.setfieldinclude";
            public const string SetSelectFieldSettingsFieldValues = "CATI.setselectfieldsettings.setfields.setfieldvalues";
            public const string SetSelectFieldSettingsActive = "CATI.setselectfieldsettings.setactive";

            public const string SetSortFieldSettings = "CATI.setsortfieldsettings";
            public const string SetSortFieldSettingsFields = "CATI.setsortfieldsettings.setfields";
            public const string SetSortFieldSettingsFieldIsAscending = "CATI.setsortfieldsettings.setfields.setfieldisascending";
            public const string SetSortFieldSettingsActive = "CATI.setsortfieldsettings.setactive";

            public const string SetSurveyDaySettings = "CATI.setsurveydaysettings";
            /// <summary>
            /// The time-slice children sit under "CATI.settimeslicesets.settimeslices", four
            /// segments deep, one for each slice property.
            /// </summary>
            public const string SetTimeSliceSets = "CATI.settimeslicesets";
            public const string SetTimeSliceSetTimeSlices = "CATI.settimeslicesets.settimeslices";
            public const string SetTimeSliceSetTimeSliceDays = "CATI.settimeslicesets.settimeslices.setdays";
            public const string SetTimeSliceSetTimeSliceStartTime = "CATI.settimeslicesets.settimeslices.setstarttime";
            public const string SetTimeSliceSetTimeSliceEndTime = "CATI.settimeslicesets.settimeslices.setendtime";
            public const string SetTimeSliceSetTimeSliceMaxTry = "CATI.settimeslicesets.settimeslices.setmaxtry";

            public const string SetTimeZoneSettings = "CATI.settimezonesettings";
            public const string SetTimeZoneSettingsAppointmentGrace = "CATI.settimezonesettings.setappointmentgrace";
            public const string SetTimeZoneSettingsDoNotCallBefore = "CATI.settimezonesettings.setdonotcallbefore";
            public const string SetTimeZoneSettingsDoNotCallAfter = "CATI.settimezonesettings.setdonotcallafter";

            public const string SetTreatments = "CATI.settreatments";

            /// <summary>
            /// These are read actions on CATI tables, one per table, and their segments start with
            /// "selectfrom" rather than "set".
            /// </summary>
            public const string SelectFromCaseInfoTable = "CATI.selectfromcaseinfo";
            public const string SelectFromDaybatchTable = "CATI.selectfromdaybatch";
            public const string SelectFromDaybatchMetaTable = "CATI.selectfromdaybatchmeta";
            public const string SelectFromDialHistoryTable = "CATI.selectfromdialhistory";
            public const string SelectFromEventsTable = "CATI.selectfromevents";
        }

        public static class Deployment
        {
            /// <summary>
            /// This is the root of the deployment branch. Unlike CATI, its children use mixed-case
            /// segments such as "InstrumentManagement", which matters because matching is
            /// case-sensitive.
            /// </summary>
            public const string DeployManagement = "Deployment";
            public const string InstrumentManagement = "Deployment.InstrumentManagement";
            public const string ServerParkManagement = "Deployment.ServerParkManagement";
        }

        public static class SurveyData
        {
            /// <summary>
            /// This is another dot-free top-level name, like AppManagement.
            /// </summary>
            public const string SurveyDataAccess = "SurveyDataAccess";
        }

        public static class User
        {
            /// <summary>
            /// UserManagement does not prefix its children, which start with lowercase "user.", so
            /// the parent link cannot be read from the strings in this group.
            /// </summary>
            public const string UserManagement = "UserManagement";
            public const string Create = "user.createuser";
            public const string Update = "user.updateuser";
            /// <summary>
            /// Delete holds "user.removeuser", matching the remove wording of RemoveRole rather
            /// than its own name.
            /// </summary>
            public const string Delete = "user.removeuser";
            public const string CreateRole = "user.createrole";
            public const string UpdateRole = "user.updaterole";
            public const string RemoveRole = "user.removerole";
        }
    }
}
