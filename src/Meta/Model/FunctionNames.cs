/*
 * Holds the textual names of built-in functions and operators as compile-time string constants, so
 * code can compare or build function names without repeating literals. Keyword names are upper
 * case and operators keep their symbols. Because they are const, each value is copied into any
 * calling assembly at compile time, so changing a value requires recompiling those callers. The
 * member name usually matches its value, with exceptions noted below.
 */
namespace PritaNor.Blaise.Meta.Model
{
    public static class FunctionNames
    {
        /// <summary>
        /// Logical operators are spelled as words, unlike the comparison and arithmetic operators
        /// below, which use symbols.
        /// </summary>
        public const string Not = "NOT";
        public const string And = "AND";
        public const string Or = "OR";
        /// <summary>
        /// Relational operators as their symbol strings; inequality is written &lt;&gt; rather than
        /// !=.
        /// </summary>
        public const string Equal = "=";
        public const string NotEqual = "<>";
        public const string Less = "<";
        public const string LessEqual = "<=";
        public const string Greater = ">";
        public const string GreaterEqual = ">=";
        public const string Check = "CHECK";
        public const string Signal = "SIGNAL";
        public const string ReserveCheck = "RESERVECHECK";
        public const string Error = "ERROR";
        public const string In = "IN";
        public const string Cardinal = "CARDINAL";
        public const string Depth = "DEPTH";
        /// <summary>
        /// Arithmetic operators as symbols; Division (/) and Div (DIV) below are distinct strings,
        /// so a lookup by one never matches the other.
        /// </summary>
        public const string Plus = "+";
        public const string Minus = "-";
        public const string Mult = "*";
        public const string Division = "/";
        /// <summary>
        /// Power (**) and Pow (POW) are two separate names with different values; code matching one
        /// spelling does not match the other.
        /// </summary>
        public const string Power = "**";
        public const string Pow = "POW";
        public const string Abs = "ABS";
        public const string Div = "DIV";
        public const string Exp = "EXP";
        public const string Frac = "FRAC";
        public const string Int = "INT";
        public const string Ln = "LN";
        public const string Max = "MAX";
        public const string Min = "MIN";
        public const string Mod = "MOD";
        /// <summary>
        /// Modulo11 and Modulo11S differ only by the trailing S, so a StartsWith test on MODULO11
        /// matches both; compare the whole string.
        /// </summary>
        public const string Modulo11 = "MODULO11";
        public const string Modulo11S = "MODULO11S";
        public const string Random = "RANDOM";
        public const string Round = "ROUND";
        public const string Sqr = "SQR";
        public const string Sqrt = "SQRT";
        public const string Trunc = "TRUNC";
        public const string Char = "CHAR";
        public const string Len = "LEN";
        public const string LowerCase = "LOWERCASE";
        public const string Ord = "ORD";
        public const string Position = "POSITION";
        public const string UpperCase = "UPPERCASE";
        public const string SubString = "SUBSTRING";
        public const string Val = "VAL";
        public const string Age = "AGE";
        public const string Day = "DAY";
        public const string DateToStr = "DATETOSTR";
        public const string Julian = "JULIAN";
        public const string Month = "MONTH";
        public const string SysDate = "SYSDATE";
        public const string StrToDate = "STRTODATE";
        public const string ToDate = "TODATE";
        public const string Week = "WEEK";
        public const string WeekDay = "WEEKDAY";
        public const string Year = "YEAR";
        /// <summary>
        /// DELTADATE here and FunctionType.DeltaDate share a word but are different things: this is
        /// a string constant, the other an enumeration member with value 11.
        /// </summary>
        public const string DeltaDate = "DELTADATE";
        public const string AbsTime = "ABSTIME";
        public const string Hour = "HOUR";
        public const string Minute = "MINUTE";
        public const string Second = "SECOND";
        public const string SysTime = "SYSTIME";
        public const string StrToTime = "STRTOTIME";
        public const string TimeToStr = "TIMETOSTR";
        public const string ToTime = "TOTIME";
        public const string DeltaTime = "DELTATIME";
        /// <summary>
        /// The member is named ToStringFunction while its value is TOSTRING; a member called
        /// ToString would hide the inherited object.ToString.
        /// </summary>
        public const string Str = "STR";
        public const string ClassToStr = "CLASSTOSTR";
        public const string ToStringFunction = "TOSTRING";
        /// <summary>
        /// CADI, CAPI, CATI and CAWI differ only in the fourth letter, so each must be compared in
        /// full.
        /// </summary>
        public const string Cadi = "CADI";
        public const string Capi = "CAPI";
        public const string Cati = "CATI";
        public const string Cawi = "CAWI";
        public const string Open = "OPEN";
        /// <summary>
        /// READ, READNEXT and READPREV further down are distinct values sharing a prefix, as are
        /// SEARCH, SEARCHEX and SEARCHPARTIAL.
        /// </summary>
        public const string Read = "READ";
        public const string Result = "RESULT";
        public const string Search = "SEARCH";
        public const string Delete = "DELETE";
        public const string Exchange = "EXCHANGE";
        public const string Insert = "INSERT";
        /// <summary>
        /// SETLANGUAGE, ACTIVELANGUAGE and FORMSTATUS below share words with FunctionType's
        /// Language and FormStatus members.
        /// </summary>
        public const string SetLanguage = "SETLANGUAGE";
        public const string ActiveLanguage = "ACTIVELANGUAGE";
        public const string FormStatus = "FORMSTATUS";
        public const string ToExpression = "TOEXPRESSION";
        public const string EndsWith = "ENDSWITH";
        public const string StartsWith = "STARTSWITH";
        public const string ToRichText = "TORICHTEXT";
        public const string Write = "WRITE";
        public const string ReadNext = "READNEXT";
        public const string ReadPrev = "READPREV";
        public const string Message = "MESSAGE";
        public const string DayFile = "DAYFILE";
        /// <summary>
        /// Three exit names, one per loop keyword FOR, WHILE and REPEAT, each a single unbroken
        /// word.
        /// </summary>
        public const string ExitFor = "EXITFOR";
        public const string ExitWhile = "EXITWHILE";
        public const string ExitRepeat = "EXITREPEAT";
        public const string Parameter = "PARAMETER";
        public const string LastRecord = "LASTRECORD";
        public const string Fill = "FILL";
        public const string Trim = "TRIM";
        public const string Replace = "REPLACE";
        public const string Format = "FORMAT";
        public const string Eof = "EOF";
        public const string CheckRules = "CHECKRULES";
        public const string InitRecord = "INITRECORD";
        public const string Display = "DISPLAY";
        /// <summary>
        /// RESULTOK is distinct from RESULT above; a prefix match on RESULT would also hit it.
        /// </summary>
        public const string ResultOK = "RESULTOK";
        public const string Confirm = "CONFIRM";
        public const string ValidationStatus = "VALIDATIONSTATUS";
        public const string IOResultCode = "IORESULTCODE";
        public const string Halt = "HALT";
        public const string Ready = "READY";
        public const string Pause = "PAUSE";
        public const string Delay = "DELAY";
        public const string ClearDisplay = "CLEARDISPLAY";
        public const string SetDataEntrySettings = "SETDATAENTRYSETTINGS";
        /// <summary>
        /// SETREADKEY, READKEY and READKEYNAME are three separate values with a common core.
        /// </summary>
        public const string SetReadKey = "SETREADKEY";
        public const string Reset = "RESET";
        public const string ReadKey = "READKEY";
        public const string ReadKeyName = "READKEYNAME";
        public const string RecordCount = "RECORDCOUNT";
        public const string RecordNumber = "RECORDNUMBER";
        public const string FileName = "FILENAME";
        public const string Erase = "ERASE";
        public const string Copy = "COPY";
        public const string Release = "RELEASE";
        public const string Close = "CLOSE";
        /// <summary>
        /// GET and GETEX, like GETVALUE, GETMETA and GETFORM, share a prefix; match whole strings.
        /// </summary>
        public const string GetValue = "GETVALUE";
        public const string PutValue = "PUTVALUE";
        public const string Get = "GET";
        public const string GetEx = "GETEX";
        public const string SearchEx = "SEARCHEX";
        public const string GetMeta = "GETMETA";
        public const string SetRandomSeed = "SETRANDOMSEED";
        public const string IsNumeric = "ISNUMERIC";
        public const string IsOffRoute = "ISOFFROUTE";
        public const string IsUnprocessed = "ISUNPROCESSED";
        /// <summary>
        /// Member names from here differ in casing style (Inputpath, Setupname, UNCName), but the
        /// values stay all upper case.
        /// </summary>
        public const string Inputpath = "INPUTPATH";
        public const string Outputpath = "OUTPUTPATH";
        public const string Metasearchpath = "METASEARCHPATH";
        public const string Setupname = "SETUPNAME";
        public const string Username = "USERNAME";
        public const string Sortnumber = "SORTNUMBER";
        public const string UNCName = "UNCNAME";
        /// <summary>
        /// FILEEXISTS and FOLDEREXISTS mirror each other, as do SELECTFILE and SELECTFOLDER at the
        /// end.
        /// </summary>
        public const string FileExists = "FILEEXISTS";
        public const string FolderExists = "FOLDEREXISTS";
        public const string GetFileDateTime = "GETFILEDATETIME";
        public const string PathName = "PATHNAME";
        public const string GetForm = "GETFORM";
        public const string FormCount = "FORMCOUNT";
        public const string Key = "KEY";
        public const string KeyUnformatted = "KEYUNFORMATTED";
        public const string FormNumber = "FORMNUMBER";
        /// <summary>
        /// RUN and RUNSCRIPT share a prefix; CALL stands alone.
        /// </summary>
        public const string Run = "RUN";
        public const string Call = "CALL";
        public const string RunScript = "RUNSCRIPT";
        public const string SearchPartial = "SEARCHPARTIAL";
        /// <summary>
        /// Three names share the REGEX prefix and differ only in their suffix.
        /// </summary>
        public const string RegexString = "REGEXSTRING";
        public const string RegexPosition = "REGEXPOSITION";
        public const string RegexReplace = "REGEXREPLACE";
        /// <summary>
        /// UNZIPFILES contains ZIPFILES as a substring, so Contains or EndsWith tests on ZIPFILES
        /// match both.
        /// </summary>
        public const string ZipFiles = "ZIPFILES";
        public const string UnzipFiles = "UNZIPFILES";
        public const string SelectFile = "SELECTFILE";
        public const string SelectFolder = "SELECTFOLDER";
    }
}
