/*
 * Builds, on first use, a case-insensitive table that maps text keys to default English interface
 * strings, and chooses which answer-info key and format arguments fit a given value type. Instance
 * fills the dictionary once under a lock and then hands the same dictionary to every caller.
 * GetAnswerInfoSystemText returns a SystemText holding one of the table's "txtAnswer…Info" keys
 * plus the parameters for that entry's {0}/{1} placeholders. GetRangeText turns a range limit into
 * the text used for those parameters.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace PritaNor.Blaise.Layout.Controls
{
    public static class SystemTexts
    {
        /// <summary>
        /// Null until Instance is first read; from then on it holds the filled table, since only
        /// the getter assigns it.
        /// </summary>
        private static Dictionary<string, string> _systemTexts = null;

        /// <summary>
        /// Private lock object, so no code outside this class can take the same lock and interfere
        /// with the lazy fill.
        /// </summary>
        private static readonly object _systemTextsLock = new object();

        /// <summary>
        /// Hands back the shared dictionary itself, so an entry a caller adds or changes is seen by
        /// every later caller. Each read takes the lock, even after the table is built.
        /// </summary>
        public static Dictionary<string, string> Instance
        {
            get
            {
                lock (_systemTextsLock)
                {
                // The null check and the fill are locked, so only one thread builds the table
                // and no reader sees it before it is filled.
                if (_systemTexts == null)
                {
                    // OrdinalIgnoreCase lets "txtnext" and "TXTNEXT" both find "Next". Add throws
                    // on a key that is already present, ignoring case, so each new key must differ
                    // from all others in more than letter case.
                    _systemTexts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

                    _systemTexts.Add("txtNext", "Next");
                    _systemTexts.Add("txtPrevious", "Previous");
                    _systemTexts.Add("txtSave", "Save");
                    _systemTexts.Add("txtPage", "Page");
                    _systemTexts.Add("txtQuit", "Quit");
                    _systemTexts.Add("txtDontKnow", "Don't know");
                    _systemTexts.Add("txtRefusal", "Rather not answer");
                    _systemTexts.Add("txtAnswerRequired", "Answer required");
                    _systemTexts.Add("txtSuppress", "Suppress");
                    _systemTexts.Add("txtDontSuppress", "Don't suppress");
                    //AnswerControl
                    _systemTexts.Add("txtIncompleteDate", "Incomplete date value");
                    _systemTexts.Add("txtIncompleteTime", "Incomplete time value");

                    //ConsistencyCheckControl
                    _systemTexts.Add("txtCurrentResults", "Current results: {0}-{1}");
                    _systemTexts.Add("txtEnterSearchTerm", "Please enter a search term and click on the Search button");
                    _systemTexts.Add("txtSearchReturned", "The search returned {0} results.");

                    //SimpleClassification
                    _systemTexts.Add("txtSelectRow", "Select a row");

                    //Responsevalidator
                    _systemTexts.Add("txtTooManyValuesInSet", "You can specify at most {0} values");
                    _systemTexts.Add("txtValueAboveMaximum", "Value above maximum {0}");
                    _systemTexts.Add("txtValueBelowMinimum", "Value below minimum {0}");

                    _systemTexts.Add("txtOk", "OK");
                    _systemTexts.Add("txtSearch", "Search");
                    _systemTexts.Add("txtCancel", "Cancel");
                    _systemTexts.Add("txtSearchTerm", "Search argument:");

                    // Takes one argument in {0}.
                    _systemTexts.Add("txtTextElementNotFound", "[TextNotFound]: {0}]");
                    // Answer info
                    //Do Not change these resource key names. They
                    //are used in the control library and in the interview software
                    _systemTexts.Add("txtAnswerStringInfo", "Enter a text");
                    // GetAnswerInfoSystemText supplies the minimum as {0} and the maximum as {1}.
                    _systemTexts.Add("txtAnswerRangeInfo", "Enter a numeric value between {0} and {1}");
                    _systemTexts.Add("txtAnswerNumberInfo", "Enter a numeric value");
                    _systemTexts.Add("txtAnswerDateInfo", "Enter a valid date");
                    _systemTexts.Add("txtAnswerTimeInfo", "Enter a valid time");
                    _systemTexts.Add("txtAnswerEnumerationInfo", "Select a value");
                    _systemTexts.Add("txtAnswerClassificationInfo", "Select a value");
                    // GetAnswerInfoSystemText supplies the set cardinality as {0}.
                    _systemTexts.Add("txtAnswerSetCardinalInfo", "Select at most {0} values");
                    _systemTexts.Add("txtAnswerSetInvalidValue", "Invalid value(s): {0}");
                    _systemTexts.Add("txtAnswerSetDuplicateValue", "Duplicate value(s): {0}");
                    _systemTexts.Add("txtAnswerSetInfo", "Select values");
                    //Interview Flow
                    _systemTexts.Add("txtStart", "Start");
                    _systemTexts.Add("txtIntroPageTitle", "Welcome to our survey. Press the Start button to begin");
                    _systemTexts.Add("txtResumeInterview", "Resume Interview");
                    _systemTexts.Add("txtErrorPageTitle", "There was an error with this survey");
                    _systemTexts.Add("txtReceiptPageTitle", "Thank you for filling out our survey.");
                    _systemTexts.Add("txtSelect", "Select");
                    _systemTexts.Add("txtAbortPageTitle", "You have aborted the interview.");

                    // Starts at -1 because it is pre-incremented before each use, so the first
                    // month name pairs with element 0 of AbbreviatedMonthNames. The pairing is by
                    // position, so that array needs at least as many entries as MonthNames, or the
                    // indexer throws.
                    int index = -1;
                    foreach (string s in PritaNor.Blaise.Constants.DateTimeNames.MonthNames)
                    {
                        // The key is the prefix joined to the name itself: a month name X gives
                        // "txtMonthX" mapped to X and "txtAbbrMonthX" mapped to the abbreviation
                        // at the same position.
                        _systemTexts.Add(string.Format("{0}{1}", "txtMonth", s), s);
                        _systemTexts.Add(string.Format("{0}{1}", "txtAbbrMonth", s), Constants.DateTimeNames.AbbreviatedMonthNames[++index]);
                    }
                    // Reset so the day loop also starts ShortestDayNames at element 0, using the
                    // same pairing by position as the months.
                    index = -1;
                    foreach (string s in PritaNor.Blaise.Constants.DateTimeNames.DayNames)
                    {
                        _systemTexts.Add(string.Format("{0}{1}", "txtDay", s), s);
                        _systemTexts.Add(string.Format("{0}{1}", "txtShortestDay", s), Constants.DateTimeNames.ShortestDayNames[++index]);
                    }
                    //From Cati control
                    _systemTexts.Add("txtBrowserNotSupported", "Browser not supported.");
                    _systemTexts.Add("txtSurveyNotActive", "Survey is not active.");

                   _systemTexts.Add("errSessionExpired", "Survey session has expired.");
                   _systemTexts.Add("errRecordLocked", "Record locked.");
                   _systemTexts.Add("errKeyExists", "Key already present.");
                   _systemTexts.Add("errKeyNotFound", "Key not found.");
                   _systemTexts.Add("errReadRecord", "Error while reading record.");
                   _systemTexts.Add("errWriteRecord", "Error while writing record.");
                   _systemTexts.Add("errInvalidSurveyId", "Invalid survey id.");
                   _systemTexts.Add("errSurveyAccessDenied", "Survey access denied.");
                   // {0} takes the name of the server park in which the survey is installed.
                   _systemTexts.Add("errServerParkNameIncorrect", "Survey is not installed in specified ServerPark, but in {0}");
                   _systemTexts.Add("errNonWebSurvey", "Cannot start a non-web survey");
                   _systemTexts.Add("errServerAccessDenied", "(Data) server access denied.");
                   _systemTexts.Add("errNonCatiServer", "Can only run Cati Survey in client-server RunMode.");
                   _systemTexts.Add("errCatiNoSuitableCase", "No suitable case found.");
                   _systemTexts.Add("errCatiInvalidConfiguration", "Invalid CATI configuration. Check if all treatments are installed and active.");
                   _systemTexts.Add("errCatiInvalidFieldMapping", "Cannot select case because the start fields could not be initialized. Please check the field mappings.");
                   _systemTexts.Add("errCatiKeyAlreadyBeingTreated", "Key is already being treated.");
                   _systemTexts.Add("errCatiNotASurveyDay", "Today is not a survey day for this instrument.");
                   _systemTexts.Add("errCatiNoValidDaybatch", "There is no valid daybatch for this instrument.");
                }
                // Returned while the lock is still held, so a caller never receives the table
                // while another thread is part-way through filling it.
                return _systemTexts;
                }
            }
        }
        /// <summary>
        /// Only a Number limit produces text; any other kind yields an empty string, which leaves
        /// an empty slot in the range message. With no culture the value's parameterless ToString
        /// is used; otherwise the value is formatted with ci. The limit is dereferenced at once, so
        /// it must not be null.
        /// </summary>
        private static string GetRangeText(PritaNor.Blaise.Meta.ValueTypes.IRangeLimit limit, CultureInfo ci)
        {
            switch (limit.Kind)
            {
                case PritaNor.Blaise.Meta.ValueTypes.RangeLimitKind.Number:
                    return ci == null ? limit.Value.ToString() : limit.Value.ToString(ci);
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// A null value type, or a DataType without a case below, returns null rather than a
        /// SystemText with no key. The optional culture only affects how the range bounds are
        /// formatted.
        /// </summary>
        public static PritaNor.Blaise.Layout.TextMarkup.SystemText GetAnswerInfoSystemText(PritaNor.Blaise.Meta.ValueTypes.ValueType valuetype, CultureInfo ci = null)
        {
            if (valuetype != null)
            {
                PritaNor.Blaise.Layout.TextMarkup.SystemText systemText = new PritaNor.Blaise.Layout.TextMarkup.SystemText();
                switch (valuetype.DataType)
                {
                    case PritaNor.Blaise.Meta.ValueTypes.DataType.Classification:
                        systemText.Key = "txtAnswerClassificationInfo";
                        break;
                    case PritaNor.Blaise.Meta.ValueTypes.DataType.Date:
                        systemText.Key = "txtAnswerDateInfo";
                        break;
                    case PritaNor.Blaise.Meta.ValueTypes.DataType.Enumeration:
                        systemText.Key = "txtAnswerEnumerationInfo";
                        break;
                    // Integer and Real share one branch and produce the same texts.
                    case PritaNor.Blaise.Meta.ValueTypes.DataType.Integer:
                    case PritaNor.Blaise.Meta.ValueTypes.DataType.Real:
                        // as gives null for a value type that does not implement INumberType,
                        // which falls through to the plain number text instead of throwing.
                        PritaNor.Blaise.Meta.ValueTypes.INumberType numberType = valuetype as PritaNor.Blaise.Meta.ValueTypes.INumberType;
                        // Any range at all selects the range text, but the two bounds come from
                        // MinValue and MaxValue rather than from the Ranges entries. Example: with
                        // MinValue 1 and MaxValue 10, the key is txtAnswerRangeInfo with
                        // parameters "1" and "10", giving "Enter a numeric value between 1 and
                        // 10".
                        if (numberType != null && numberType.Ranges.Count > 0)
                        {
                            systemText.Key = "txtAnswerRangeInfo";
                            systemText.Parameters.Add(GetRangeText(numberType.MinValue, ci));
                            systemText.Parameters.Add(GetRangeText(numberType.MaxValue, ci));
                        }
                        else
                        {
                            systemText.Key = "txtAnswerNumberInfo";
                        }
                        break;
                    case PritaNor.Blaise.Meta.ValueTypes.DataType.Set:
                        PritaNor.Blaise.Meta.ValueTypes.ISetType setType = valuetype as PritaNor.Blaise.Meta.ValueTypes.ISetType;
                        // Example: a cardinality of 3 gives txtAnswerSetCardinalInfo with
                        // parameter "3", i.e. "Select at most 3 values"; with no cardinality the
                        // plain "Select values" key is used.
                        if (setType.Cardinality.HasValue)
                        {
                            systemText.Key = "txtAnswerSetCardinalInfo";
                            // Formatted without the ci argument, unlike the numeric range bounds.
                            systemText.Parameters.Add(setType.Cardinality.Value.ToString());
                        }
                        else
                        {
                            systemText.Key = "txtAnswerSetInfo";
                        }
                        break;
                    case PritaNor.Blaise.Meta.ValueTypes.DataType.Text:
                        systemText.Key = "txtAnswerStringInfo";
                        break;
                    case PritaNor.Blaise.Meta.ValueTypes.DataType.Time:
                        systemText.Key = "txtAnswerTimeInfo";
                        break;
                    default:
                        return null;
                }
                return systemText;
            }
            return null;
        }

    }
}
