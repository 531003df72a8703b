/*
 * Maps standard function names and operator symbols to their FunctionIdentifier values, so a
 * caller can ask whether a name is handled directly and which identifier it resolves to. The
 * constructor fills one case-insensitive Hashtable once. After that the table is only read,
 * through IsMapped and GetIdentifier. Call IsMapped before GetIdentifier, because the lookup has
 * no fallback for an unknown name.
 */
using System;
using System.Collections;

namespace PritaNor.Blaise.Meta.Runtime.StandardFunctions
{
    internal class DirectMappedFunctionInformationCollection
    {
        /// <summary>
        /// Keys are function names and values are boxed FunctionIdentifier values. The table is
        /// built in the constructor and never changed afterwards.
        /// </summary>
        private Hashtable _directFunctions;

        internal DirectMappedFunctionInformationCollection()
        {
            // The comparer applies to lookups and to duplicate checks alike, and it compares
            // character by character without culture rules. So "Round", "round" and "ROUND" all
            // reach the same entry.
            _directFunctions = new Hashtable(StringComparer.OrdinalIgnoreCase);

            // Keys hold operator symbols such as "<" and "/" as well as word names, so one lookup
            // serves both; IsMapped("<=") and IsMapped("len") are both true.
            Add("AND", FunctionIdentifier.And);
            Add("OR", FunctionIdentifier.Or);
            Add("NOT", FunctionIdentifier.Not);
            Add("<", FunctionIdentifier.Less);
            Add("<=", FunctionIdentifier.LessEqual);
            Add(">", FunctionIdentifier.Greater);
            Add(">=", FunctionIdentifier.GreaterEqual);
            Add("ROUND", FunctionIdentifier.Round);
            // The symbol "/" maps to DivisionReal, while the words DIV and MOD further down map to
            // their own identifiers, Div and Mod. Division by symbol and by word therefore resolve
            // differently.
            Add("/", FunctionIdentifier.DivisionReal);
            Add("YEAR", FunctionIdentifier.Year);
            Add("MONTH", FunctionIdentifier.Month);
            Add("DAY", FunctionIdentifier.Day);
            Add("AGE", FunctionIdentifier.Age);
            Add("SYSDATE", FunctionIdentifier.SysDate);
            Add("HOUR", FunctionIdentifier.Hour);
            Add("MINUTE", FunctionIdentifier.Minute);
            Add("SECOND", FunctionIdentifier.Second);
            Add("SYSTIME", FunctionIdentifier.SysTime);
            Add("CARDINAL", FunctionIdentifier.Cardinal);
            Add("LEN", FunctionIdentifier.Len);
            Add("TODATE", FunctionIdentifier.ToDate);
            Add("TOTIME", FunctionIdentifier.ToTime);
            Add("CLASSTOSTR", FunctionIdentifier.ClassToStr);
            Add("SEARCH", FunctionIdentifier.Search);
            Add("RESULT", FunctionIdentifier.Result);
            Add("FORMSTATUS", FunctionIdentifier.FormStatus);
            Add("CADI", FunctionIdentifier.Cadi);
            Add("CAPI", FunctionIdentifier.Capi);
            Add("CATI", FunctionIdentifier.Cati);
            Add("CAWI", FunctionIdentifier.Cawi);
            Add("RESERVECHECK", FunctionIdentifier.ReserveCheck);
            Add("ACTIVELANGUAGE", FunctionIdentifier.ActiveLanguage);
            Add("TRUNC", FunctionIdentifier.Trunc);
            Add("WEEKDAY", FunctionIdentifier.WeekDay);
            Add("WEEK", FunctionIdentifier.Week);
            Add("JULIAN", FunctionIdentifier.Julian);
            Add("ABSTIME", FunctionIdentifier.AbsTime);
            Add("EXP", FunctionIdentifier.Exp);
            Add("INT", FunctionIdentifier.Int);
            Add("LN", FunctionIdentifier.Ln);
            Add("UPPERCASE", FunctionIdentifier.UpperCase);
            Add("LOWERCASE", FunctionIdentifier.LowerCase);
            Add("POSITION", FunctionIdentifier.Position);
            Add("SUBSTRING", FunctionIdentifier.SubString);
            Add("TIMETOSTR", FunctionIdentifier.TimeToStr);
            Add("DATETOSTR", FunctionIdentifier.DateToStr);
            Add("STRTODATE", FunctionIdentifier.StrToDate);
            Add("STRTOTIME", FunctionIdentifier.StrToTime);
            Add("STR", FunctionIdentifier.Str);
            Add("TOSTRING", FunctionIdentifier.ToString);
            Add("DEPTH", FunctionIdentifier.Depth);
            Add("MODULO11", FunctionIdentifier.Modulo11);
            Add("MODULO11S", FunctionIdentifier.Modulo11S);
            Add("CHAR", FunctionIdentifier.Char);
            Add("MOD", FunctionIdentifier.Mod);
            Add("VAL", FunctionIdentifier.Val);
            Add("FRAC", FunctionIdentifier.Frac);
            Add("SQRT", FunctionIdentifier.Sqrt);
            Add("ERROR", FunctionIdentifier.Error);
            Add("DELTADATE", FunctionIdentifier.DeltaDate);
            Add("DELTATIME", FunctionIdentifier.DeltaTime);
            Add("DIV", FunctionIdentifier.Div);
            Add("TOEXPRESSION", FunctionIdentifier.ToExpression);
            Add("ENDSWITH", FunctionIdentifier.EndsWith);
            Add("STARTSWITH", FunctionIdentifier.StartsWith);
            Add("PARAMETER", FunctionIdentifier.Parameter);
            Add("LASTRECORD", FunctionIdentifier.LastRecord);
            Add("EOF", FunctionIdentifier.Eof);
            Add("FILL", FunctionIdentifier.Fill);
            Add("TRIM", FunctionIdentifier.Trim);
            Add("REPLACE", FunctionIdentifier.Replace);
            Add("FORMAT", FunctionIdentifier.Format);
            Add("IORESULTCODE", FunctionIdentifier.IOResultCode);
            Add("RESULTOK", FunctionIdentifier.ResultOK);
            Add("CONFIRM", FunctionIdentifier.Confirm);
            Add("VALIDATIONSTATUS", FunctionIdentifier.ValidationStatus);
            Add("READKEY", FunctionIdentifier.ReadKey);
            Add("READKEYNAME", FunctionIdentifier.ReadKeyName);
            Add("RECORDCOUNT", FunctionIdentifier.RecordCount);
            Add("RECORDNUMBER", FunctionIdentifier.RecordNumber);
            Add("OPEN", FunctionIdentifier.Open); 
            Add("FILENAME", FunctionIdentifier.FileName);
            Add("GETVALUE", FunctionIdentifier.GetValue);
            Add("PUTVALUE", FunctionIdentifier.PutValue);
            Add("SEARCHEX", FunctionIdentifier.SearchEx);
            Add("GETMETA", FunctionIdentifier.GetMeta);
            Add("ISNUMERIC", FunctionIdentifier.IsNumeric);
            Add("ISOFFROUTE", FunctionIdentifier.IsOffRoute);
            Add("ISUNPROCESSED", FunctionIdentifier.IsUnprocessed);
            Add("INPUTPATH", FunctionIdentifier.Inputpath);
            Add("OUTPUTPATH", FunctionIdentifier.Outputpath);
            Add("METASEARCHPATH", FunctionIdentifier.Metasearchpath);
            Add("SETUPNAME", FunctionIdentifier.Setupname);
            Add("USERNAME", FunctionIdentifier.Username);
            Add("SORTNUMBER", FunctionIdentifier.Sortnumber);
            Add("UNCNAME", FunctionIdentifier.UNCName);
            Add("FILEEXISTS", FunctionIdentifier.FileExists);
            Add("FOLDEREXISTS", FunctionIdentifier.FolderExists);
            Add("GETFILEDATETIME", FunctionIdentifier.GetFileDateTime);
            Add("PATHNAME", FunctionIdentifier.PathName); 
            // FORMCOUNT reuses RecordCount, so it and RECORDCOUNT resolve to the same identifier.
            // Several names may share one identifier, but each name may be added only once.
            Add("FORMCOUNT", FunctionIdentifier.RecordCount);
            Add("KEY", FunctionIdentifier.Key);
            Add("KEYUNFORMATTED", FunctionIdentifier.KeyUnformatted);
            Add("FORMNUMBER", FunctionIdentifier.FormNumber); 
            Add("RUN", FunctionIdentifier.Run);
            Add("CALL", FunctionIdentifier.Call);
            Add("RUNSCRIPT", FunctionIdentifier.RunScript);
            Add("SEARCHPARTIAL", FunctionIdentifier.SearchPartial);
            Add("REGEXSTRING", FunctionIdentifier.RegexString);
            Add("REGEXPOSITION", FunctionIdentifier.RegexPosition);
            Add("REGEXREPLACE", FunctionIdentifier.RegexReplace);
            Add("ZIPFILES", FunctionIdentifier.ZipFiles);
            Add("UNZIPFILES", FunctionIdentifier.UnzipFiles);
            Add("SELECTFILE", FunctionIdentifier.SelectFile);
            Add("SELECTFOLDER", FunctionIdentifier.SelectFolder);
        }
        
        /// <summary>
        /// Hashtable.Add throws ArgumentException when the key is already present, and under this
        /// comparer that includes a name that differs only in case. A repeated name in the
        /// constructor therefore makes construction fail instead of overwriting the earlier entry.
        /// </summary>
        private void Add(string functionName, FunctionIdentifier identifier)
        {
            _directFunctions.Add(functionName, identifier);
        }

        /// <summary>
        /// Matching ignores case. A null name makes Hashtable.ContainsKey throw
        /// ArgumentNullException, so it does not return false.
        /// </summary>
        public bool IsMapped(string functionName)
        {
            return _directFunctions.ContainsKey(functionName);
        }

        /// <summary>
        /// For an unknown name the Hashtable indexer returns null, and unboxing null to the enum
        /// throws NullReferenceException, so check IsMapped first. For example,
        /// GetIdentifier("sqrt") returns FunctionIdentifier.Sqrt.
        /// </summary>
        public FunctionIdentifier GetIdentifier(string functionName)
        {
            return (FunctionIdentifier)_directFunctions[functionName];
        }
    }
}
