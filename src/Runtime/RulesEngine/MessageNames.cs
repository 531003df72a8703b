/*
 * Holds internal string constants for the names and literal texts of Blaise request and response
 * messages, grouped by region into format names, request names, response names and common names.
 * Every member is a const, so each use compiles to its literal text, and the class has no state
 * and needs no call order. Several constants with different identifiers hold identical text, so
 * code comparing a received string cannot tell which constant it came from. Two members hold
 * complete closing tags rather than bare names, and the boolean texts are lowercase.
 */
namespace PritaNor.Blaise.Runtime.RulesEngine
{
    /// <summary>
    /// Defines the message names.
    /// </summary>
    internal static class MessageNames
    {
        #region Global
        #region Format
        /// <summary>
        /// The Format region opens here, and, like every other region in this class, it sits inside
        /// the outer Global region.
        /// </summary>
        internal const string XmlVersion = "Version";
        /// <summary>
        /// Same text as the LanguageName properties of IRouteEngine and IRouteResult.
        /// </summary>
        internal const string XmlLanguageName = "LanguageName";
        /// <summary>
        /// Same text as the ParallelName property of IRouteEngine; XmlParallelIndex below holds the
        /// different text "ParallelIndex".
        /// </summary>
        internal const string XmlParallelName = "ParallelName";
        internal const string XmlInitialFieldName = "InitialFieldName";
        /// <summary>
        /// The eight constants after this one hold the type texts "Date" through "Set", and no
        /// other constant in the class repeats any of them.
        /// </summary>
        internal const string XmlDataType = "DataType";
        internal const string XmlDate = "Date";
        internal const string XmlNumber = "Number";
        internal const string XmlInteger = "Integer";
        internal const string XmlTime = "Time";
        internal const string XmlEnumeration = "Enumeration";
        internal const string XmlString = "String";
        internal const string XmlClassification = "Classification";
        internal const string XmlSet = "Set";
        internal const string XmlVariableName = "VariableName";
        internal const string XmlValueText = "ValueText";
        internal const string XmlFillInfo = "FillInfo";
        internal const string XmlRole = "Role";
        /// <summary>
        /// Text equals the IVariableText interface name without its leading I, and the next
        /// constant does the same for IVariableTextCollection.
        /// </summary>
        internal const string XmlVariableText = "VariableText";
        internal const string XmlVariableTextCollection = "VariableTextCollection";
        /// <summary>
        /// "Checks" differs from XmlCheck's "Check" only by the trailing s, so an ordinal
        /// comparison never confuses them.
        /// </summary>
        internal const string XmlChecks = "Checks";
        internal const string XmlSuppressedErrors = "SuppressedErrors";
        /// <summary>
        /// XmlError, XmlErrors, XmlErrorIdent, XmlErrorKind, XmlErrorNumber and XmlErrorMessage all
        /// begin with "Error", so a prefix test would match all six; compare whole texts.
        /// </summary>
        internal const string XmlError = "Error";
        /// <summary>
        /// "Record" is also the text of XmlLookupRecord, and "Records" on the next line is also the
        /// text of XmlLookupRecords.
        /// </summary>
        internal const string XmlRecord = "Record";
        internal const string XmlRecords = "Records";
        internal const string XmlFileAction = "FileAction";
        /// <summary>
        /// Unlike the bare names around it, this holds complete closing-tag text, and the name
        /// inside it equals the text of XmlBlaiseResponse.
        /// </summary>
        internal const string XmlBlaiseResponseClose = "</BlaiseResponse>";
        /// <summary>
        /// Complete closing-tag text whose name equals XmlRequest's "BlaiseRequest".
        /// </summary>
        internal const string XmlBlaiseRequestClose = "</BlaiseRequest>";
        internal const string XmlOutOfRangeValue = "OutOfRangeValue";
        internal const string XmlProcessID = "ProcessID";
        /// <summary>
        /// Same text as the ErrorIdent property of IValidatedCheck.
        /// </summary>
        internal const string XmlErrorIdent = "ErrorIdent";
        internal const string XmlErrorKind = "ErrorKind";
        internal const string XmlErrors = "Errors";
        #endregion

        #region Requests
        /// <summary>
        /// The closing form of this name is spelled out separately in XmlBlaiseRequestClose, and
        /// XmlBlaiseResponse just below has its own in XmlBlaiseResponseClose, so renaming either
        /// root name means editing its closing constant too.
        /// </summary>
        internal const string XmlRequest = "BlaiseRequest";

        // Connect
        internal const string XmlBlaiseResponse = "BlaiseResponse";
        /// <summary>
        /// "Actions" differs from XmlAction's "Action" only by the trailing s.
        /// </summary>
        internal const string XmlActions = "Actions";
        internal const string XmlDictionaryFileName = "DictionaryFileName";
        internal const string XmlConnected = "Connected";
        internal const string XmlDictionarySearchPath = "DictionarySearchPath";
        internal const string XmlLayoutSetIndex = "LayoutSetIndex";
        internal const string XmlParallelIndex = "ParallelIndex";
        internal const string XmlToggleSetIndex = "ToggleSetIndex";
        internal const string XmlLanguageIndex = "LanguageIndex";
        internal const string XmlIsInternetActive = "IsInternetActive";
        internal const string XmlIsCATIActive = "IsCATIActive";
        /// <summary>
        /// Holds "Parallels", the same text as XmlParallels in the Parallels group, so only the
        /// string itself is exchanged and the two are indistinguishable on comparison.
        /// </summary>
        internal const string XmlAddParallels = "Parallels";
        /// <summary>
        /// Holds "Progress", the same text as XmlProgress under the file action names.
        /// </summary>
        internal const string XmlComputeProgress = "Progress";
        internal const string XmlStayConnected = "StayConnected";
        /// <summary>
        /// Same text as the DataFormat type that IRouteEngine.GetValidatedRecord takes.
        /// </summary>
        internal const string XmlDataFormat = "DataFormat";
        internal const string XmlStreamFormat = "StreamFormat";

        // Connect and data file action
        internal const string XmlDataFileName = "DataFileName";
        /// <summary>
        /// This, XmlDataFileName and XmlLookupDataFileName all end in "DataFileName", so only an
        /// exact comparison tells them apart.
        /// </summary>
        internal const string XmlTargetDataFileName = "TargetDataFileName";
        internal const string XmlSpecificationFileName = "SpecificationFileName";

        // Data file actions
        internal const string XmlFormID = "FormID";
        internal const string XmlFileID = "FileID";
        internal const string XmlPassword = "Password";
        internal const string XmlIsReadOnly = "IsReadOnly";
        /// <summary>
        /// "KeyValue" is also the tail of XmlSetKeyValue and XmlExactMatchForKeyValue texts.
        /// </summary>
        internal const string XmlKeyValue = "KeyValue";
        internal const string XmlRecordCount = "RecordCount";
        internal const string XmlAction = "Action";
        /// <summary>
        /// The read-record texts ReadRecord, ReadRecords, ReadNextRecord(s), ReadPreviousRecord(s)
        /// and ReadLastRecord differ only by direction or by a trailing s.
        /// </summary>
        internal const string XmlReadRecord = "ReadRecord";
        internal const string XmlReadRecords = "ReadRecords";
        internal const string XmlReadNextRecords = "ReadNextRecords";
        internal const string XmlReadPreviousRecords = "ReadPreviousRecords";
        internal const string XmlWriteRecord = "WriteRecord";
        internal const string XmlDeleteRecord = "DeleteRecord";
        internal const string XmlCreateRecord = "CreateRecord";
        internal const string XmlUpdateRecord = "UpdateRecord";
        internal const string XmlReadNextRecord = "ReadNextRecord";
        internal const string XmlReadPreviousRecord = "ReadPreviousRecord";
        internal const string XmlGetRecordCount = "GetRecordCount";
        internal const string XmlSetKeyValue = "SetKeyValue";
        /// <summary>
        /// "SetKeyEntryNumber", "KeyEntryNumber" and "GetKeyEntryNumber" share one stem; each text
        /// is distinct.
        /// </summary>
        internal const string XmlSetKeyEntryNumber = "SetKeyEntryNumber";
        internal const string XmlKeyEntryNumber = "KeyEntryNumber";
        internal const string XmlGetKeyEntryNumber = "GetKeyEntryNumber";
        internal const string XmlRecordFilter = "RecordFilter";
        internal const string XmlSetRecordLock = "SetRecordLock";
        internal const string XmlGetFileInfo = "GetFileInfo";
        internal const string XmlMoveDataFile = "MoveDataFile";
        internal const string XmlCopyDataFile = "CopyDataFile";
        internal const string XmlDeleteDataFile = "DeleteDataFile";
        internal const string XmlCreateDataFile = "CreateDataFile";
        internal const string XmlCreateAllowed = "CreateAllowed";
        internal const string XmlCreated = "Created";
        internal const string XmlDictionaryName = "DictionaryName";
        internal const string XmlDataChecksum = "DataChecksum";
        internal const string XmlCheck = "Check";
        internal const string XmlUpdateAllowed = "UpdateAllowed";
        internal const string XmlActiveKey = "ActiveKey";
        /// <summary>
        /// This and the next three identifiers use a lowercase xml prefix, so searches by
        /// identifier must match that casing, while their texts still start with a capital.
        /// </summary>
        internal const string xmlLockID = "LockID";
        internal const string xmlKeepLocked = "KeepLocked";
        internal const string xmlLockTimeOut = "LockTimeOut";
        internal const string xmlSessionTimeOut = "SessionTimeOut";
        internal const string XmlReposition = "Reposition";
        internal const string XmlGetFileID = "GetFileID";
        internal const string XmlGetCheckSums = "GetCheckSums";
        internal const string XmlGetPassword = "GetPassword";
        internal const string XmlOldPassword = "OldPassword";
        internal const string XmlFileStamp = "FileStamp";
        internal const string XmlFindDataFile = "FindDataFile";
        internal const string XmlDataSearchPath = "DataSearchPath";
        internal const string XmlAssignMode = "AssignMode";
        internal const string XmlDisconnectFolder = "DisconnectFolder";
        internal const string XmlSetDataFilePassword = "SetDataFilePassword";

        // Folder name, DataSource and parallel name are used for read-only search options of type other
        internal const string XmlFolderName = "FolderName";
        internal const string XmlDataSource = "DataSource";
        internal const string XmlSameDataFile = "SameDataFile";

        // Routing request
        internal const string XmlRoutingAction = "RoutingAction";
        internal const string XmlPageIndex = "PageIndex";
        internal const string XmlQuestionIndex = "QuestionIndex";
        /// <summary>
        /// Also the text of XmlInvolvedField in the responses region.
        /// </summary>
        internal const string XmlFieldName = "FieldName";
        /// <summary>
        /// Same text as the FieldFilter property of IRouteEngine.
        /// </summary>
        internal const string XmlFieldFilter = "FieldFilter";

        // Engine parameters
        internal const string XmlExternalSearchPath = "ExternalSearchPath";
        /// <summary>
        /// Page and question moves use the short "Prev" form, while XmlReadPreviousRecord and
        /// XmlReadPreviousRecords spell out "Previous", so the texts must be matched exactly.
        /// </summary>
        internal const string XmlNextPage = "NextPage";
        internal const string XmlPrevPage = "PrevPage";
        internal const string XmlLastPage = "LastPage";
        internal const string XmlFirstPage = "FirstPage";
        internal const string XmlGetPage = "GetPage";
        internal const string XmlCheckRecord = "CheckRecord";
        internal const string XmlNextQuestion = "NextQuestion";
        internal const string XmlPrevQuestion = "PrevQuestion";
        /// <summary>
        /// Same text as the IRouteEngine.GotoField method name.
        /// </summary>
        internal const string XmlGotoField = "GotoField";
        internal const string XmlClearOffRouteData = "ClearOffRouteData";
        internal const string XmlReadLastRecord = "ReadLastRecord";

        // Session management action
        internal const string XmlSessionManagementAction = "SessionManagementAction";
        /// <summary>
        /// Holds "Update", the same text as XmlUpdate under the file action names, so a received
        /// "Update" matches both constants.
        /// </summary>
        internal const string XmUpdate = "Update";
        internal const string XmlApply = "Apply";

        // Lock information
        internal const string XmlSecondsSinceLastRenew = "SecondsSinceLastRenew";
        internal const string XmlStartTime = "StartTime";
        internal const string XmlDataStorage = "DataStorage";
        /// <summary>
        /// Same text as the SessionID property of IRouteEngine.
        /// </summary>
        internal const string XmlSessionID = "SessionID";
        internal const string XmlUsage = "Usage";
        /// <summary>
        /// Distinct from the "LockTimeOut" and "SessionTimeOut" texts of xmlLockTimeOut and
        /// xmlSessionTimeOut above.
        /// </summary>
        internal const string XmlTimeOutSeconds = "TimeOutSeconds";

        // Fill parameters
        internal const string XmlAddQuestionText = "AddQuestionText";
        internal const string XmlGetDisplayText = "GetDisplayText";

        // Fill and check option parameters
        internal const string XmlIncludeAuxFields = "IncludeAuxFields";
        /// <summary>
        /// Together with the other option names around it, each text here is distinct from every
        /// other constant in the class.
        /// </summary>
        internal const string XmlIncludeEmptyFields = "IncludeEmptyFields";
        internal const string XmlKeyFieldsOnly = "KeyFieldsOnly";
        internal const string XmlCheckPrimaryKey = "CheckPrimaryKey";
        #endregion

        #region Responses
        internal const string XmlExpressions = "Expressions";
        internal const string XmlExpression = "Expression";
        internal const string XmlFields = "Fields";
        internal const string XmlField = "Field";
        internal const string XmlTable = "Table";
        internal const string XmlColumnTitles = "ColumnTitles";
        internal const string XmlRowTitles = "RowTitles";
        internal const string XmlTitle = "Title";
        internal const string XmlImputation = "Imputation";
        internal const string XmlInvolvedFields = "InvolvedFields";
        /// <summary>
        /// Holds "FieldName", not "InvolvedField", so it equals XmlFieldName and is
        /// indistinguishable from it by text.
        /// </summary>
        internal const string XmlInvolvedField = "FieldName";
        internal const string XmlText = "Text";
        internal const string XmlValue = "Value";
        internal const string XmlName = "Name";
        internal const string XmlStatus = "Status";
        internal const string XmlRemarkText = "RemarkText";
        internal const string XmlDescriptionText = "DescriptionText";
        internal const string XmlDetails = "Details";
        internal const string XmlHelpText = "HelpText";
        internal const string XmlQuestionText = "QuestionText";
        /// <summary>
        /// Same text as the RouteStatus property of IValidatedFieldData and IValidatedRouteItem.
        /// </summary>
        internal const string XmlRouteStatus = "RouteStatus";
        internal const string XmlEditable = "Editable";
        /// <summary>
        /// Same text as the EditMode property of IValidatedFieldData.
        /// </summary>
        internal const string XmlEditMode = "EditMode";
        internal const string XmlEditInformation = "EditInformation";
        internal const string XmlCategoryText = "CategoryText";
        /// <summary>
        /// Same text as the CategoryTexts property of IValidatedFieldData.
        /// </summary>
        internal const string XmlCategoryTexts = "CategoryTexts";
        internal const string XmlCode = "Code";
        /// <summary>
        /// Text is "Unprocessed" with a lowercase p, while XmlUnprocessedFields holds
        /// "UnProcessedFields" with a capital P; keep the exact casing when matching.
        /// </summary>
        internal const string XmlUnprocesed = "Unprocessed";
        internal const string XmlResponse = "Response";
        internal const string XmlDontKnow = "DontKnow";
        internal const string XmlRefusal = "Refusal";
        internal const string XmlAskField = "AskField";
        internal const string XmlShowField = "ShowField";
        internal const string XmlKeepField = "KeepField";
        internal const string XmlOffRoute = "OffRoute";
        internal const string XmlRoute = "Route";
        internal const string XmlHard = "Hard";
        internal const string XmlSoft = "Soft";
        /// <summary>
        /// "Default" is also the text of XmlCTDefault under call management.
        /// </summary>
        internal const string XmlDefault = "Default";
        internal const string XmlLookup = "Lookup";
        internal const string XmlClassify = "Classify";
        internal const string XmlAlien = "Alien";
        /// <summary>
        /// Identifiers here end in Form, but the texts are just "Clean", "Dirty" and "Suspect".
        /// </summary>
        internal const string XmlCleanForm = "Clean";
        internal const string XmlDirtyForm = "Dirty";
        internal const string XmlSuspectForm = "Suspect";
        internal const string XmlNotChecked = "NotChecked";
        internal const string XmlCompleteRecord = "CompleteRecord";
        internal const string XmlPageRecord = "PageRecord";

        // Data capture only settings
        internal const string XmlStreamOnly = "StreamOnly";
        internal const string XmlBoth = "Both";
        internal const string XmlStreamAtParallelEnd = "StreamAtParallelEnd";
        internal const string XmlDataFields = "DataFields";
        /// <summary>
        /// Same text as the DataAndAuxFields format named in the IRouteEngine.GetValidatedRecord
        /// comments.
        /// </summary>
        internal const string XmlDataAndAuxFields = "DataAndAuxFields";

        // File action
        internal const string XmlUpdate = "Update";
        internal const string XmlInit = "Init";
        internal const string XmlRelease = "Release";
        internal const string XmlEmpty = "Empty";
        internal const string XmlResult = "Result";
        internal const string XmlErrorNumber = "ErrorNumber";
        internal const string XmlErrorMessage = "ErrorMessage";
        internal const string XmlDescription = "Description";
        internal const string XmlBOF = "BOF";
        internal const string XmlEOF = "EOF";
        internal const string XmlNew = "New";
        internal const string XmlExisting = "Existing";
        internal const string XmlAlways = "Always";
        internal const string XmlProgress = "Progress";
        internal const string XmlProcessedFields = "ProcessedFields";
        /// <summary>
        /// Capital P in "UnProcessedFields" sets it apart from XmlUnprocesed's "Unprocessed" under
        /// ordinal comparison.
        /// </summary>
        internal const string XmlUnprocessedFields = "UnProcessedFields";

        // Parallels
        internal const string XmlParallels = "Parallels";
        internal const string XmlParallel = "Parallel";
        /// <summary>
        /// Text is "Active", not the "IsActive" of the IParallel and IValidatedParallel properties.
        /// </summary>
        internal const string XmlActive = "Active";
        internal const string XmlShortDescription = "ShortDescription";
        internal const string XmlIndex = "Index";
        internal const string XmlParallelStatus = "ParallelStatus";

        // Lookup
        internal const string XmlLookupDataFileName = "LookupDataFileName";
        internal const string XmlLookupFieldName = "LookupFieldName";
        internal const string XmlLookupKey = "LookupKey";
        internal const string XmlLookupStartValue = "LookupStartValue";
        internal const string XmlLookupAction = "LookupAction";
        /// <summary>
        /// Same text as the StartIndex property of ILookupResults.
        /// </summary>
        internal const string XmlStartIndex = "StartIndex";
        internal const string XmlKeyName = "KeyName";
        internal const string XmlMaxResults = "MaxResults";
        internal const string XmlTrigramThreshold = "TrigramThreshold";

        // Lookup Actions
        internal const string XmlSearch = "Search";
        /// <summary>
        /// "Select" and "Search" above are the only two lookup action texts declared here.
        /// </summary>
        internal const string XmlSelect = "Select";

        // Lookup Fields
        internal const string XmlFieldNames = "FieldNames";
        internal const string XmlLookupResults = "LookupResults";
        /// <summary>
        /// Holds "Records", the same text as XmlRecords in the Format region.
        /// </summary>
        internal const string XmlLookupRecords = "Records";
        /// <summary>
        /// Holds "Record", the same text as XmlRecord in the Format region.
        /// </summary>
        internal const string XmlLookupRecord = "Record";
        internal const string XmlFieldText = "FieldText";
        /// <summary>
        /// Same text as the NumberOfResults property of ILookupResults.
        /// </summary>
        internal const string XmlNumberOfResults = "NumberOfResults";

        // Call management
        internal const string XmlCATIAction = "CATIAction";
        internal const string XmlScheduleForm = "ScheduleForm";
        internal const string XmlProcessCallResult = "ProcessCallResult";
        internal const string XmlSetAppointmentInfo = "SetAppointmentInfo";
        internal const string XmlUpdateCallManaFiles = "UpdateCallManaFiles";
        internal const string XmlScheduleResult = "ScheduleResult";
        internal const string XmlInterviewerID = "InterviewerID";
        internal const string XmlTimeDifference = "TimeDifference";
        /// <summary>
        /// Identifier uses a lowercase xml prefix; the text is "StatusCode".
        /// </summary>
        internal const string xmlStatusCode = "StatusCode";
        internal const string XmlBeingTreated = "BeingTreated";
        internal const string XmlBusy = "Busy";
        internal const string XmlNoAnswer = "NoAnswer";
        internal const string XmlNewAppointForToday = "NewAppointForToday";
        internal const string XmlNoNeedToDay = "NoNeedToDay";
        internal const string XmlNotActive = "NotActive"; // Parallel
        /// <summary>
        /// Holds "Default", the same text as XmlDefault in the responses region.
        /// </summary>
        internal const string XmlCTDefault = "Default";
        /// <summary>
        /// Appointment texts come in plain and Busy-prefixed pairs for Default, Soft, Medium and
        /// Hard, while SuperAppoint has no Busy form.
        /// </summary>
        internal const string XmlSoftAppoint = "SoftAppoint";
        internal const string XmlMediumAppoint = "MediumAppoint";
        internal const string XmlBusyDefault = "BusyDefault";
        internal const string XmlBusySoftAppoint = "BusySoftAppoint";
        internal const string XmlBusyMediumAppoint = "BusyMediumAppoint";
        internal const string XmlHardAppoint = "HardAppoint";
        internal const string XmlBusyHardAppoint = "BusyHardAppoint";
        internal const string XmlSuperAppoint = "SuperAppoint";

        // Management agent
        internal const string XmlManagementAction = "ManagementAction";
        internal const string XmlGetOverview = "GetOverview";
        internal const string XmlThread = "Thread";
        internal const string XmlThreads = "Threads";

        // Trace
        internal const string XmlTrace = "Trace";
        internal const string XmlLine = "Line";

        /// <summary>
        /// Lowercase, so bool.ToString(), which yields "True" and "False", does not equal these
        /// under ordinal comparison; for example "True" == XmlTrue is false.
        /// </summary>
        internal const string XmlTrue = "true";
        internal const string XmlFalse = "false";

        internal const string XmlUseRecordStream = "UseRecordStream";
        internal const string XmlDataEntryBehaviour = "DataEntryBehaviour";
        /// <summary>
        /// "UncheckedEditing"/"CheckedEditing" and "StrictInterviewing"/"FreeInterviewing" form two
        /// pairs; "CheckedEditing" is a suffix of "UncheckedEditing", so a suffix test would match
        /// both.
        /// </summary>
        internal const string XmlUncheckedEditing = "UncheckedEditing";
        internal const string XmlCheckedEditing = "CheckedEditing";
        internal const string XmlStrictInterviewing = "StrictInterviewing";
        internal const string XmlFreeInterviewing = "FreeInterviewing";
        internal const string XmlSmallErrorStack = "SmallErrorStack";
        internal const string XmlSmarterFill = "SmarterFill";
        internal const string XmlCopyRemarks = "CopyRemarks";
        internal const string XmlExactMatchForKeyValue = "ExactMatchForKeyValue";
        internal const string XmlLogMessages = "LogMessages";
        /// <summary>
        /// Singular "LogMessage" differs from "LogMessages" only by the trailing s.
        /// </summary>
        internal const string XmlLogMessage = "LogMessage";
        internal const string XmlUserName = "UserName";
        internal const string XmlClientName = "ClientName";
        internal const string XmlAddToLogFile = "AddToLogFile";
        internal const string XmlDisconnectDictionary = "DisconnectDictionary";

        // Session management actions
        internal const string XmlStartSession = "StartSession";
        internal const string XmlContinueSession = "ContinueSession";
        /// <summary>
        /// Same text as the IRouteEngine.EndSession method name.
        /// </summary>
        internal const string XmlEndSession = "EndSession";
        internal const string XmlComputerName = "ComputerName";
        internal const string XmlGetSessionInfo = "GetSessionInfo";
        /// <summary>
        /// "SessionInfoList", "DatabaseSessionInfo" and "SessionInfo" all end in "SessionInfo", so
        /// only exact comparison separates them.
        /// </summary>
        internal const string XmlSessionInfoList = "SessionInfoList";
        internal const string XmlDatabaseSessionInfo = "DatabaseSessionInfo";
        internal const string XmlSessionInfo = "SessionInfo";

        // Database Session Management actions
        internal const string XmlRenewOriginal = "RenewOriginal";
        internal const string XmlRemoveOriginal = "RemoveOriginal";
        internal const string XmlDeleteEmptyDataFile = "DeleteEmptyDataFile";
        internal const string XmlDisconnectDataFile = "DisconnectDataFile";
        internal const string XmlFailIfTargetExists = "FailIfTargetExists";
        internal const string XmlDatabaseCopied = "DatabaseCopied";

        /// <summary>
        /// The century names start here; "CenturySettings" and "CenturyRule" share a prefix but are
        /// distinct texts.
        /// </summary>
        internal const string XmlCenturySettings = "CenturySettings";
        internal const string XmlCenturyRule = "CenturyRule";
        internal const string XmlDateTimeFormat = "DateTimeFormat";
        internal const string XmlEpoch = "Epoch";
        internal const string XmlForceCentury = "ForceCentury";
        internal const string XmlFixedCentury = "FixedCentury";
        internal const string XmlDateTimeOutputFormat = "DateTimeOutputFormat";
        internal const string XmlLocalDateOutputFormat = "LocalDateOutputFormat";
        internal const string XmlLocalTimeOutputFormat = "LocalTimeOutputFormat";

        /// <summary>
        /// These three texts appear nowhere else in the class.
        /// </summary>
        internal const string XmlAlwaysInThePast = "AlwaysInThePast";
        internal const string XmlAlwaysInTheFuture = "AlwaysInTheFuture";
        internal const string XmlSlidingWindow = "SlidingWindow";
        #endregion

        #region Common names
        /// <summary>
        /// The Common names region, the last region nested in Global, holds these two texts.
        /// </summary>
        internal const string XmlInternalBlaise = "InternalBlaise";
        internal const string XmlDataModel = "DataModel";
        #endregion
        #endregion
    }
}
