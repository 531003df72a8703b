/*
 * Holds string constants whose values are keys for system texts and error messages, so callers
 * name a key by its member instead of repeating the literal. Values beginning with "txt" cover
 * prompts, labels, page titles and answer hints, and values beginning with "err" cover error
 * conditions. Each member is a const, so C# copies its value into any assembly that uses it at
 * compile time; a changed value reaches other assemblies only after they are rebuilt.
 */
using System;

namespace PritaNor.Blaise.Constants
{
    public static class SystemTexts
    {
        /// <summary>
        /// The answer-info keys follow one pattern: "txtAnswer", then the kind of answer, then
        /// "Info", as in "txtAnswerStringInfo" for strings.
        /// </summary>
        public const String KeyAnswerStringInfo = "txtAnswerStringInfo";
        public const String KeyAnswerRangeInfo = "txtAnswerRangeInfo";
        public const String KeyAnswerTimeInfo = "txtAnswerTimeInfo";
        public const String KeyAnswerDateInfo = "txtAnswerDateInfo";
        public const String KeyAnswerNumberInfo = "txtAnswerNumberInfo";
        public const String KeyAnswerEnumerationInfo = "txtAnswerEnumerationInfo";
        public const String KeyAnswerSetCardinalInfo = "txtAnswerSetCardinalInfo";
        /// <summary>
        /// The set keys split by kind of set error: a value not allowed, the same value given
        /// twice, and a count outside the allowed cardinality.
        /// </summary>
        public const String KeyAnswerSetInvalidValue = "txtAnswerSetInvalidValue";
        public const String KeyAnswerSetDuplicateValue = "txtAnswerSetDuplicateValue";
        /// <summary>
        /// This value does not start with "txtAnswerSet", so a search for set keys by that prefix
        /// misses it.
        /// </summary>
        public const String KeyTooManyValuesInSet = "txtTooManyValuesInSet";
        public const String KeyAnswerSetInfo = "txtAnswerSetInfo";
        public const String KeyAnswerClassificationInfo = "txtAnswerClassificationInfo";
        public const String KeyAnswerRequired = "txtAnswerRequired";
        public const String KeySuppress = "txtSuppress";
        public const String KeyMonth = "txtMonth";
        /// <summary>
        /// The value is shortened to "txtAbbrMonth" and does not mirror the member name, so
        /// searching key values for "Abbreviated" will not find it.
        /// </summary>
        public const String KeyAbbreviatedMonth = "txtAbbrMonth";
        public const String KeyDay = "txtDay";
        public const String KeyShortestDay = "txtShortestDay";
        /// <summary>
        /// The incomplete-time and incomplete-date keys sit apart from the time and date
        /// answer-info keys above, so each pair has to be kept in step by hand.
        /// </summary>
        public const String KeyIncompleteTime = "txtIncompleteTime";
        public const String KeyIncompleteDate = "txtIncompleteDate";
        public const String KeyNext = "txtNext";
        public const String KeyPrevious = "txtPrevious";
        public const String KeySave = "txtSave";
        public const String KeyPage = "txtPage";
        public const String KeyQuit = "txtQuit";
        public const String KeyDontKnow = "txtDontKnow";
        public const String KeyRefusal = "txtRefusal";
        public const String KeyDontSuppress = "txtDontSuppress";
        public const String KeyCurrentResults = "txtCurrentResults";
        public const String KeyEnterSearchTerm = "txtEnterSearchTerm";
        public const String KeySearchReturned = "txtSearchReturned";
        public const String KeySelectRow = "txtSelectRow";
        /// <summary>
        /// The bound keys come as a pair, one for a value above the maximum and one for a value
        /// below the minimum.
        /// </summary>
        public const String KeyValueAboveMaximum = "txtValueAboveMaximum";
        public const String KeyValueBelowMinimum = "txtValueBelowMinimum";
        public const String KeyOk = "txtOk";
        public const String KeySearch = "txtSearch";
        public const String KeyCancel = "txtCancel";
        public const String KeySearchTerm = "txtSearchTerm";
        public const String KeyTextElementNotFound = "txtTextElementNotFound";
        public const String KeyStart = "txtStart";
        public const String KeyIntroPageTitle = "txtIntroPageTitle";
        public const String KeyResumeInterview = "txtResumeInterview";
        public const String KeyErrorPageTitle = "txtErrorPageTitle";
        public const String KeyReceiptPageTitle = "txtReceiptPageTitle";
        public const String KeySelect = "txtSelect";
        public const String KeyAbortPageTitle = "txtAbortPageTitle";
        public const String KeyBrowserNotSupported = "txtBrowserNotSupported";
        public const String KeySurveyNotActive = "txtSurveyNotActive";
        /// <summary>
        /// From here on the values use the "err" prefix instead of "txt", while the member names
        /// carry "KeyError" instead.
        /// </summary>
        public const String KeyErrorSessionExpired = "errSessionExpired";
        public const String KeyErrorRecordLocked = "errRecordLocked";
        public const String KeyErrorKeyExists = "errKeyExists";
        public const String KeyErrorKeyNotFound = "errKeyNotFound";
        public const String KeyErrorReadRecord = "errReadRecord";
        public const String KeyErrorWriteRecord = "errWriteRecord";
        public const String KeyErrorInvalidSurveyId = "errInvalidSurveyId";
        public const String KeyErrorSurveyAccessDenied = "errSurveyAccessDenied";
        public const String KeyErrorServerParkNameIncorrect = "errServerParkNameIncorrect";
        public const String KeyErrorNonWebSurvey = "errNonWebSurvey";
        public const String KeyErrorServerAccessDenied = "errServerAccessDenied";
        public const String KeyErrorNonCatiServer = "errNonCatiServer";
        /// <summary>
        /// The Cati keys share "errCati" in their values and "KeyErrorCati" in their names, so
        /// either prefix finds the whole group.
        /// </summary>
        public const String KeyErrorCatiNoValidDaybatch = "errCatiNoValidDaybatch";
        public const String KeyErrorCatiNoSuitableCase = "errCatiNoSuitableCase";
        public const String KeyErrorCatiInvalidConfiguration = "errCatiInvalidConfiguration";
        public const String KeyErrorCatiInvalidFieldMapping = "errCatiInvalidFieldMapping";
        public const String KeyErrorCatiKeyAlreadyBeingTreated = "errCatiKeyAlreadyBeingTreated";
        public const String KeyErrorCatiNotASurveyDay = "errCatiNotASurveyDay";
    }
}
