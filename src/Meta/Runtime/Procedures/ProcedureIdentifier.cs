using PritaNor.Blaise.Meta.Runtime.Expressions;

namespace PritaNor.Blaise.Meta.Runtime.Procedures
{
    #region enum ProcedureIdentifier
    /// <summary>
    /// Represents the identifier of the system procedures.
    /// </summary>
    public enum ProcedureIdentifier
    {
        // Category 3: Procedures
        Check                           = 0,
        /// <summary>
        /// Every member is given an explicit number, so the numbers stay fixed when members are
        /// reordered or added; a new member needs a new, unused number.
        /// </summary>
        Signal                          = 1,
        /// <summary>
        /// Changes the active language of the instrument.
        /// </summary>
        SetLanguage                     = 2,

        // Category 4: Routing Control -> Data consistency checking and record operation
        Open                            = 3,
        Read                            = 4,
        Exchange                        = 5,
        Delete                          = 6,
        Insert                          = 7,
        Write                           = 8,
        /// <summary>
        /// The last record operation in this run; later record operations follow from 25.
        /// </summary>
        ReadNext                        = 9,

        // Category 5: Message and Service Functions
        Message                         = 10,

        // Category 6: Route Control
        ExitFor                         = 11,
        ExitWhile                       = 12,
        ExitRepeat                      = 13,
        /// <summary>
        /// Sets the current record back to its initial state.
        /// </summary>
        InitRecord                      = 14,

        // Category 7: Miscellaneous Functions
        CheckRules                      = 15,
        DayFile                         = 16,
        Display                         = 17,
        Halt                            = 18,
        Ready                           = 19,
        Reset                           = 20,
        Erase                           = 21,
        Copy                            = 22,
        Release                         = 23,
        Close                           = 24,

        // DEP/2
        SetReadKey                      = 25,
        ReadKey                         = 26,
        RecordCount                     = 27,
        FileName                        = 28,
        ReadPrev                        = 29,

        // DEP
        // Category 23: Metadata Control
        Get                             = 30,

        // Category 30: Database Search Procedures
        Search                          = 31,
        SearchPartial                   = 32,

        // Category 31: Metadata Operation Procedures Procedures
        GetValue                        = 33,
        PutValue                        = 34,

        /// <summary>
        /// Numbers 35 to 39 are given one at a time, with no grouping.
        /// </summary>
        GetEx                           = 35,

        /// <summary>
        /// Seeds the random number generators; FunctionIdentifier has a SetRandomSeed member of its
        /// own with a different number.
        /// </summary>
        SetRandomSeed                   = 36,

        GetForm                         = 37,

        /// <summary>
        /// Pause and Delay are separate procedures with their own numbers.
        /// </summary>
        Pause                           = 38,

        Delay                           = 39,

        /// <summary>
        /// Compacts one or more files (or folders with files in it) to a zip file 
        /// </summary>
        ZipFiles                        = 40,

        /// <summary>
        /// Unzips a zip file to one or more files (or folders with files in it) 
        /// </summary>
        UnzipFiles                      = 41,

        /// <summary>
        /// Clears the (non Windows Form) display completely.
        /// </summary>
        ClearDisplay                    = 42,

        /// <summary>
        /// Chance instrument-wide DE settings such as navigation keys and datetime control settings.
        /// </summary>
        SetDataEntrySettings            = 43
    }
    #endregion

    #region enum ProcedureName
    /// <summary>
    /// Kind of scope.
    /// </summary>
    public enum ProcedureNameStructure
    {
        /// <summary>
        /// System means an identifier from ProcedureIdentifier, Datamodel means a procedure named
        /// in the datamodel.
        /// </summary>
        System,
        Datamodel
    }
    #endregion
}
