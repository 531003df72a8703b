using System;

namespace PritaNor.Blaise.Meta.Runtime.StandardFunctions
{
    #region enum FunctionIdentifier
    /// <summary>
    /// Represents the identifiers for all standard functions (of the System Context).
    /// </summary>
    public enum FunctionIdentifier
    {
        /// <summary>
        /// Equal
        /// </summary>
        Equal,
        /// <summary>
        /// NotEqual
        /// </summary>
        NotEqual,
        /// <summary>
        /// EqualBlock
        /// </summary>
        EqualBlock,
        /// <summary>
        /// NotEqualBlock
        /// </summary>
        NotEqualBlock,
        /// <summary>
        /// And
        /// </summary>
        And,
        /// <summary>
        /// Or
        /// </summary>
        Or,
        /// <summary>
        /// Not
        /// </summary>
        Not,
        /// <summary>
        /// Less
        /// </summary>
        Less,
        /// <summary>
        /// LessEqual
        /// </summary>
        LessEqual,
        /// <summary>
        /// Greater
        /// </summary>
        Greater,
        /// <summary>
        /// GreaterEqual
        /// </summary>
        GreaterEqual,

        /// <summary>
        /// PlusInt
        /// </summary>
        PlusInt,
        /// <summary>
        /// PlusReal
        /// </summary>
        PlusReal,
        /// <summary>
        /// PlusString
        /// </summary>
        PlusString,
        /// <summary>
        /// PlusDeltaDate
        /// </summary>
        PlusDeltaDate,
        /// <summary>
        /// PlusDateInt
        /// </summary>
        PlusDateInt,
        /// <summary>
        /// PlusDeltaTime
        /// </summary>
        PlusDeltaTime,
        /// <summary>
        /// PlusTimeInt
        /// </summary>
        PlusTimeInt,
        /// <summary>
        /// PlusTime
        /// </summary>
        PlusTime,
        /// <summary>
        /// UnaryPlusInt
        /// </summary>
        UnaryPlusInt,
        /// <summary>
        /// UnaryPlusReal
        /// </summary>
        UnaryPlusReal,

        /// <summary>
        /// MinusInt
        /// </summary>
        MinusInt,
        /// <summary>
        /// MinusReal
        /// </summary>
        MinusReal,
        /// <summary>
        /// MinusDeltaTime
        /// </summary>
        MinusDeltaTime,
        /// <summary>
        /// MinusTimeInt
        /// </summary>
        MinusTimeInt,
        /// <summary>
        /// MinusDeltaDate
        /// </summary>
        MinusDeltaDate,
        /// <summary>
        /// MinusDateInt
        /// </summary>
        MinusDateInt,
        /// <summary>
        /// MinusDate
        /// </summary>
        MinusDate,
        /// <summary>
        /// MinusTime
        /// </summary>
        MinusTime,
        /// <summary>
        /// NegateInt
        /// </summary>
        NegateInt,
        /// <summary>
        /// NegateReal
        /// </summary>
        NegateReal,

        /// <summary>
        /// MultInt
        /// </summary>
        MultInt,
        /// <summary>
        /// MultReal
        /// </summary>
        MultReal,
        /// <summary>
        /// DivisionReal
        /// </summary>
        DivisionReal,
        /// <summary>
        /// Round
        /// </summary>
        Round,

        /// <summary>
        /// InNumberRange
        /// </summary>
        InNumberRange,

        // Datatypes
        // Date


        /// <summary>
        /// Year
        /// </summary>
        Year,
        /// <summary>
        /// Month
        /// </summary>
        Month,
        /// <summary>
        /// Day
        /// </summary>
        Day,
        /// <summary>
        /// SysDate
        /// </summary>
        SysDate,
        /// <summary>
        /// ToDate
        /// </summary>
        ToDate,
        /// <summary>
        /// Age
        /// </summary>
        Age,

        // Time
        /// <summary>
        /// Hour
        /// </summary>
        Hour,
        /// <summary>
        /// Minute
        /// </summary>
        Minute,
        /// <summary>
        /// Second
        /// </summary>
        Second,
        /// <summary>
        /// SysTime
        /// </summary>
        SysTime,
        /// <summary>
        /// ToTime
        /// </summary>
        ToTime,

        // String
        /// <summary>
        /// Len
        /// </summary>
        Len,

        // Enumerated
        /// <summary>
        /// Cardinal
        /// </summary>
        Cardinal,
        /// <summary>
        /// InSet
        /// </summary>
        InSet,
        /// <summary>
        /// InEnumRange
        /// </summary>
        InEnumRange,
        /// <summary>
        /// SetElement
        /// </summary>
        SetElement,

        /// <summary>
        /// OrdEnum
        /// </summary>
        OrdEnum,
        /// <summary>
        /// OrdString
        /// </summary>
        OrdString,

        // Category Functions
        /// <summary>
        /// ClassToStr
        /// </summary>
        ClassToStr,
        /// <summary>
        /// ClassSubLevel
        /// </summary>
        ClassSubLevel,

        // CASES
        /// <summary>
        /// IsIncomplete
        /// </summary>
        IsIncomplete,
        /// <summary>
        /// Search
        /// </summary>
        Search,
        /// <summary>
        /// Result
        /// </summary>
        Result,
        /// <summary>
        /// FormStatus
        /// </summary>
        FormStatus,
        /// <summary>
        /// Cadi
        /// </summary>
        Cadi,
        /// <summary>
        /// Capi
        /// </summary>
        Capi,
        /// <summary>
        /// Cati
        /// </summary>
        Cati,
        /// <summary>
        /// Cawi
        /// </summary>
        Cawi,
        /// <summary>
        /// ReserveCheck
        /// </summary>
        ReserveCheck,
        /// <summary>
        /// ActiveLanguage
        /// </summary>
        ActiveLanguage,

        // DateTime Conversion
        /// <summary>
        /// Trunc
        /// </summary>
        Trunc,
        /// <summary>
        /// WeekDay
        /// </summary>
        WeekDay,
        /// <summary>
        /// Week
        /// </summary>
        Week,
        /// <summary>
        /// Julian
        /// </summary>
        Julian,
        /// <summary>
        /// AbsTime
        /// </summary>
        AbsTime,

        // Math
        /// <summary>
        /// Exp
        /// </summary>
        Exp,
        /// <summary>
        /// Int
        /// </summary>
        Int,
        /// <summary>
        /// Ln
        /// </summary>
        Ln,

        // String
        /// <summary>
        /// UpperCase
        /// </summary>
        UpperCase,

        /// <summary>
        /// LowerCase
        /// </summary>
        LowerCase,

        // foreign language strings
        /// <summary>
        /// TimeToStr
        /// </summary>
        TimeToStr,
        /// <summary>
        /// DateToStr
        /// </summary>
        DateToStr,

        /// <summary>
        /// StrToDate
        /// </summary>
        StrToDate,
        /// <summary>
        /// StrToTime
        /// </summary>
        StrToTime,
        /// <summary>
        /// Str
        /// </summary>
        Str,


        /// <summary>
        /// Depth
        /// </summary>
        Depth,
        /// <summary>
        /// Modulo11
        /// </summary>
        Modulo11,
        /// <summary>
        /// Modulo11S
        /// </summary>
        Modulo11S,

        /// <summary>
        /// Char
        /// </summary>
        Char,
        /// <summary>
        /// Position
        /// </summary>
        Position,
        /// <summary>
        /// SubString
        /// </summary>
        SubString,

        /// <summary>
        /// Mod
        /// </summary>
        Mod,

        /// <summary>
        /// Val
        /// </summary>
        Val,

        /// <summary>
        /// Frac
        /// </summary>
        Frac,

        /// <summary>
        /// Sqrt
        /// </summary>
        Sqrt,
        /// <summary>
        /// SqrInt
        /// </summary>
        SqrInt,
        /// <summary>
        /// SqrReal
        /// </summary>
        SqrReal,
        /// <summary>
        /// AbsInt
        /// </summary>
        AbsInt,
        /// <summary>
        /// AbsReal
        /// </summary>
        AbsReal,
        /// <summary>
        /// PowerInt
        /// </summary>
        PowerInt,
        /// <summary>
        /// PowerReal
        /// </summary>
        PowerReal,

        /// <summary>
        /// RandomInt
        /// </summary>
        RandomInt,
        /// <summary>
        /// RandomReal
        /// </summary>
        RandomReal,

        /// <summary>
        /// MaxInt
        /// </summary>
        MaxInt,
        /// <summary>
        /// MaxReal
        /// </summary>
        MaxReal,
        /// <summary>
        /// MinInt
        /// </summary>
        MinInt,
        /// <summary>
        /// MinReal
        /// </summary>
        MinReal,

        // IOResult
        /// <summary>
        /// Error
        /// </summary>
        Error,

        /// <summary>
        /// DeltaDate
        /// </summary>
        DeltaDate,
        /// <summary>
        /// DeltaTime
        /// </summary>
        DeltaTime,
        /// <summary>
        /// Div
        /// </summary>
        Div,

        // Functions for access to the meta database
        /// <summary>
        /// ToExpression
        /// </summary>
        ToExpression,

        /// <summary>
        /// ExtractBlockChild
        /// </summary>
        ExtractBlockChild,
        /// <summary>
        /// ExtractArrayMember
        /// </summary>
        ExtractArrayMember,

        /// <summary>
        /// PlusSet
        /// </summary>
        PlusSet,
        /// <summary>
        /// MinusSet
        /// </summary>
        MinusSet,

        /// <summary>
        /// EndsWith
        /// </summary>
        EndsWith,
        /// <summary>
        /// StartsWith
        /// </summary>
        StartsWith,

        /// <summary>
        /// Parameter
        /// </summary>
        Parameter,

        /// <summary>
        /// Returns the last record of the data set.
        /// </summary>
        LastRecord,

        /// <summary>
        /// Returns if the current record's read action is aborted.
        /// </summary>
        Eof,

        /// <summary>
        /// Used for padding a string with blanks from the right side.
        /// </summary>
        Fill,

        /// <summary>
        /// Return the string trimmed from the specified side.
        /// </summary>
        Trim,

        /// <summary>
        /// Replace string.
        /// </summary>
        Replace,

        /// <summary>
        /// Format value.
        /// </summary>
        Format,

        /// <summary>
        /// Returns whether the last database operation completed successfully.
        /// </summary>
        ResultOK,

        /// <summary>
        /// Returns the validation status of the current working record.
        /// </summary>
        ValidationStatus,

        /// <summary>
        /// Executes a confirm dialog, blocks the instrument until the operator responds.
        /// </summary>
        Confirm,

        /// <summary>
        /// Returns the result code of the last in- or output operation.
        /// </summary>
        IOResultCode,

        /// <summary>
        /// Reads the key (keys) of the current record.
        /// </summary>
        ReadKey,
        /// <summary>
        /// FunctionIdentifier members have no explicit numbers, so each one gets the number after
        /// the one before it; inserting or removing a member moves the numbers of all later
        /// members, and stored or compared numbers then mean other functions. New members belong at
        /// the end.
        /// </summary>
        ReadKeyName,
        /// <summary>
        /// Returns the number of records in the data set.
        /// </summary>
        RecordCount,
        /// <summary>
        /// Returns the number of the current record.
        /// </summary>
        RecordNumber,
        /// <summary>
        /// Returns the file name of the data set.
        /// </summary>
        FileName,

        /// <summary>
        /// Returns a string representation of the value.
        /// </summary>
        ToString,

        /// <summary>
        /// Gets the value of the specified field.
        /// </summary>
        GetValue,
        /// <summary>
        /// Sets the value of the specified field.
        /// </summary>
        PutValue,

        /// <summary>
        /// Returns the result of a search action.
        /// </summary>
        SearchEx,
        /// <summary>
        /// Returns if the text of a string expression is inside of numeric ranges.
        /// </summary>
        InStringRange,
        /// <summary>
        /// Number of forms of a datamodel.
        /// </summary>
        GetMeta,

        /// <summary>
        /// Returns the active interview mode; it sits between GetMeta and Open, so its number
        /// follows from those places.
        /// </summary>
        ActiveMode,

        /// <summary>
        /// Opens a dataset for reading or editing.
        /// </summary>
        Open,

        /// <summary>
        /// Represents a user defined system function.
        /// </summary>
        UserDefined,

        /// <summary>
        /// Initializes the internal random number generators.
        /// </summary>
        SetRandomSeed,

        /// <summary>
        /// Determines if the specified value is a number.
        /// </summary>
        IsNumeric,

        /// <summary>
        /// Determines if the current location is off-route.
        /// </summary>
        IsOffRoute,

        /// <summary>
        /// Determines if the specified location is unprocessed.
        /// </summary>
        IsUnprocessed,

        /// <summary>
        /// Returns the input path.
        /// </summary>
        Inputpath,

        /// <summary>
        /// Returns the output path.
        /// </summary>
        Outputpath,

        /// <summary>
        /// Returns the metasearch path.
        /// </summary>
        Metasearchpath,

        /// <summary>
        /// Returns the setup name of the current instrument session or
        /// the setup name of a specified reserved target.
        /// </summary>
        Setupname,

        /// <summary>
        /// Returns the Windows user (operator) name of the current instrument session or
        /// the user name of a specified reserved target.
        /// </summary>
        Username,

        /// <summary>
        /// Returns the server sortnumber of the current instrument session or
        /// the sortnumber of a specified reserved target.
        /// </summary>
        Sortnumber,

        /// <summary>
        /// Resolves the absolute directory path.
        /// </summary>
        UNCName,

        /// <summary>
        /// Checks if a file with the specified file name exists.
        /// </summary>
        FileExists,

        /// <summary>
        /// Checks if a folder with the specified name exists.
        /// </summary>
        FolderExists,

        /// <summary>
        /// Get the last date modified of a specified file or folder.
        /// </summary>
        GetFileDateTime,

        /// <summary>
        /// Get the name of the instrument editor in path format.
        /// </summary>
        PathName,

        /// <summary>
        /// Gets the number of forms in a datamodel.
        /// </summary>
        FormCount,

        /// <summary>
        /// Returns the Key of the current record with designated format of the keys.
        /// </summary>
        Key,

        /// <summary>
        /// Returns the Key of the current record without format of the keys.
        /// </summary>
        KeyUnformatted,

        /// <summary>
        /// Returns the FormNumber of the current record.
        /// </summary>
        FormNumber,

        /// <summary>
        /// Runs an executable.
        /// </summary>
        Run,

        /// <summary>
        /// Runs the windows command string parameters.
        /// </summary>
        Call,

        /// <summary>
        /// Runs a JavaScript string.
        /// </summary>
        RunScript,

        /// <summary>
        /// Same as Search with as the sixth search key state "Field Partially Known"  
        /// </summary>
        SearchPartial,    

        /// <summary>
        /// returns Boolean: this string corresponds with a given regular expression 
        /// </summary>  
        RegexString,  

        /// <summary>
        /// Returns the position of a match of a regular expression in a string.
        /// </summary>
        RegexPosition,  

        /// <summary>
        /// returns String: a copy of the string with the replaced occurrences of the given regular expression 
        /// </summary>
        RegexReplace,

        /// <summary>
        /// Compacts one or more files (or folders with files in it) to a zip file.
        /// </summary>
        ZipFiles,

        /// <summary>
        /// Unzips a zip file to one or more files (or folders with files in it).
        /// </summary>
        UnzipFiles,

        /// <summary>
        /// Lets the user browse to a file and return the name to Blaise. 
        /// </summary>
        SelectFile,

        /// <summary>
        /// Lets the user browse to a folder and return the name to Blaise. 
        /// </summary>
        SelectFolder
    }
    #endregion

    #region enum FunctionNameStructure
    /// <summary>
    /// Kind of scope.
    /// </summary>
    public enum FunctionNameStructure
    {
        /// <summary>
        /// System
        /// </summary>
        System,
        /// <summary>
        /// Datamodel
        /// </summary>
        Datamodel
    }
    #endregion
}
