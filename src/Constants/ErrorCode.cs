/*
 * Numbers server errors in blocks of one hundred: 1xx database records, 2xx meta data, 3xx rights
 * and access, 4xx other, and 5xx CATI.
 */
namespace PritaNor.Blaise.Constants
{
    /// <summary>
    /// Defines error codes that the server may give back
    /// </summary>
    public enum ErrorCode : int
    {
        #region Database errors

        /// <summary>
        /// Every member has an explicit value, so codes don't shift when members are reordered, and
        /// a new member needs its own number within the block of its region.
        /// </summary>
        RecordNotFound = 101,
        RecordLocked = 102,
        RecordExists = 103,
        InvalidKeyValue = 104,
        ChecksumFailure = 105,
        WriteRecordFailed = 106,

        #endregion
        #region Meta data errors

        InvalidMeta = 201,

        #endregion
        #region Rights/security related

        SessionExpired = 301,
        SurveyNotActive = 302,
        SurveyAccessDenied = 303,
        ServerParkNameIncorrect = 304,
        NonWebSurvey = 305,
        ServerAccessDenied = 306,
        NonCatiServer = 307,

        #endregion
        #region Other

        BrowserNotSupported = 401,

        #endregion
        #region Cati

        CatiNoValidDaybatch = 501,
        CatiNoSuitableCase = 502,
        CatiInvalidConfiguration = 503,
        CatiInvalidFieldMapping = 504,
        CatiKeyAlreadyBeingTreated = 505,
        CatiNotASurveyDay = 506,

        #endregion

    }
}
