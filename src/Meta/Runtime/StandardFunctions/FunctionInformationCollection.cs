/*
 * Builds a lookup table from every registered function identifier to an information object giving
 * its result type and, for operators and overloaded functions, the symbol or name it is written
 * with. The constructor fills the table once, then CheckFunctions compares the entries with the
 * enum's members; after that the table is only read through GetInfo. Most entries go through the
 * small Add overloads, which wrap an identifier, a result type and an optional name in a
 * FunctionInformation. Entries that need their own information class are built by the caller and
 * passed in whole.
 */
using System.Collections;
using PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Meta.Runtime.StandardFunctions
{
  /// <summary>
  /// Identifiers are the keys, so several entries may share one display name such as "+" and still
  /// be told apart; choosing the identifier from source text happens in FunctionsContext, not here.
  /// </summary>
  internal class FunctionInformationCollection
  {
    #region Public methods

    /// <summary>
    /// The Hashtable indexer returns null for a key that was never added, and casting null
    /// succeeds. So an unregistered identifier yields null rather than an exception, and callers
    /// such as FunctionsContext.GetFunctionInfo pass that null on.
    /// </summary>
    public BaseFunctionInformation GetInfo(FunctionIdentifier functionID)
    {
      return (BaseFunctionInformation) _functions[functionID];
    }

    #endregion

    #region Private members

    #region Constructors

    /// <summary>
    /// Hashtable.Add throws ArgumentException on a duplicate key, so listing an identifier twice
    /// below makes construction fail. FunctionsContext builds this object in a static field
    /// initializer, so such a failure would surface as a TypeInitializationException on first use
    /// of FunctionsContext.
    /// </summary>
    internal FunctionInformationCollection()
    {
      // Must be created before the first Add call, because every overload ends in _functions.Add.
      _functions = new Hashtable();

      // "=" and "<>" are registered twice, here and for the block variants below.
      // FunctionsContext.GetCustomFunction picks Equal or EqualBlock from the type of the first
      // argument, so both entries are needed.
      Add(FunctionIdentifier.Equal, TypeStructure.Boolean, "=");
      Add(FunctionIdentifier.NotEqual, TypeStructure.Boolean, "<>");

      Add(FunctionIdentifier.EqualBlock, TypeStructure.Boolean, "=");
      Add(FunctionIdentifier.NotEqualBlock, TypeStructure.Boolean, "<>");

      Add(FunctionIdentifier.And, TypeStructure.Boolean, "AND");
      Add(FunctionIdentifier.Or, TypeStructure.Boolean, "OR");
      Add(FunctionIdentifier.Not, TypeStructure.Boolean, "NOT");
      Add(FunctionIdentifier.Less, TypeStructure.Boolean, "<");
      Add(FunctionIdentifier.LessEqual, TypeStructure.Boolean, "<=");
      Add(FunctionIdentifier.Greater, TypeStructure.Boolean, ">");
      Add(FunctionIdentifier.GreaterEqual, TypeStructure.Boolean, ">=");

      // All these entries share the symbol "+", but the result type comes from the identifier. For
      // example, PlusDateInt gives Date, PlusTime gives Time and PlusString gives String.
      Add(FunctionIdentifier.PlusInt, TypeStructure.Integer, "+");
      Add(FunctionIdentifier.PlusReal, TypeStructure.Real, "+");
      Add(FunctionIdentifier.PlusString, TypeStructure.String, "+");
      Add(FunctionIdentifier.PlusDeltaDate, TypeStructure.Date, "+");
      Add(FunctionIdentifier.PlusDateInt, TypeStructure.Date, "+");
      Add(FunctionIdentifier.PlusDeltaTime, TypeStructure.Time, "+");
      Add(FunctionIdentifier.PlusTimeInt, TypeStructure.Time, "+");
      Add(FunctionIdentifier.PlusTime, TypeStructure.Time, "+");
      Add(FunctionIdentifier.UnaryPlusInt, TypeStructure.Integer, "+");
      Add(FunctionIdentifier.UnaryPlusReal, TypeStructure.Real, "+");
      Add(FunctionIdentifier.MinusInt, TypeStructure.Integer, "-");
      Add(FunctionIdentifier.MinusReal, TypeStructure.Real, "-");
      Add(FunctionIdentifier.MinusDeltaTime, TypeStructure.Time, "-");
      Add(FunctionIdentifier.MinusTimeInt, TypeStructure.Time, "-");
      Add(FunctionIdentifier.MinusDeltaDate, TypeStructure.Date, "-");
      Add(FunctionIdentifier.MinusDateInt, TypeStructure.Date, "-");
      // Unlike the other date subtractions, MinusDate yields Integer, so subtracting two dates
      // produces a number rather than a date.
      Add(FunctionIdentifier.MinusDate, TypeStructure.Integer, "-");
      Add(FunctionIdentifier.MinusTime, TypeStructure.Time, "-");
      Add(FunctionIdentifier.NegateInt, TypeStructure.Integer, "-");
      Add(FunctionIdentifier.NegateReal, TypeStructure.Real, "-");
      Add(FunctionIdentifier.MultInt, TypeStructure.Integer, "*");
      Add(FunctionIdentifier.MultReal, TypeStructure.Real, "*");
      Add(FunctionIdentifier.DivisionReal, TypeStructure.Real, "/");
      // The two-argument overload sets no FunctionName, so Round keeps whatever default
      // FunctionInformation gives it.
      Add(FunctionIdentifier.Round, TypeStructure.Integer);
      // "IN" is also used by InSet and InEnumRange below; FunctionsContext.GetInFunction chooses
      // among them from the argument types. InStringRange, registered later, is chosen the same
      // way but is added without a name.
      Add(FunctionIdentifier.InNumberRange, TypeStructure.Boolean, "IN");
      Add(FunctionIdentifier.Div, TypeStructure.Integer, "DIV");

      // DATE and TIME:
      Add(FunctionIdentifier.Year, TypeStructure.Integer);
      // The date and time functions register only a result type, using the two-argument overload.
      Add(FunctionIdentifier.Month, TypeStructure.Integer);
      Add(FunctionIdentifier.Day, TypeStructure.Integer);
      Add(FunctionIdentifier.SysDate, TypeStructure.Date);
      Add(FunctionIdentifier.ToDate, TypeStructure.Date);
      Add(FunctionIdentifier.Age, TypeStructure.Integer);
      Add(FunctionIdentifier.Hour, TypeStructure.Integer);
      Add(FunctionIdentifier.Minute, TypeStructure.Integer);
      Add(FunctionIdentifier.Second, TypeStructure.Integer);
      Add(FunctionIdentifier.SysTime, TypeStructure.Time);
      Add(FunctionIdentifier.ToTime, TypeStructure.Time);

      // CLASSES and ENUMS:
      Add(FunctionIdentifier.Len, TypeStructure.Integer);
      Add(FunctionIdentifier.Cardinal, TypeStructure.Integer);
      Add(FunctionIdentifier.InSet, TypeStructure.Boolean, "IN");
      Add(FunctionIdentifier.InEnumRange, TypeStructure.Boolean, "IN");
      Add(FunctionIdentifier.OrdEnum, TypeStructure.Integer);
      Add(FunctionIdentifier.OrdString, TypeStructure.Integer);
      Add(FunctionIdentifier.ClassToStr, TypeStructure.String);
      Add(FunctionIdentifier.Search, TypeStructure.Boolean);
      Add(FunctionIdentifier.SearchPartial, TypeStructure.Boolean);
      Add(FunctionIdentifier.Result, TypeStructure.Integer);
      // The TypeName overload is used when the result is an enumeration that must be named. Here
      // it is a system type called FORMSTATUS; ValidationStatus further down gives only
      // TypeStructure.Enumeration and no name.
      Add(FunctionIdentifier.FormStatus, new SystemTypeName(TypeStructure.Enumeration) { Name = "FORMSTATUS" });
      Add(FunctionIdentifier.Error, TypeStructure.Boolean);
      Add(FunctionIdentifier.Cadi, TypeStructure.Boolean);
      Add(FunctionIdentifier.Capi, TypeStructure.Boolean);
      Add(FunctionIdentifier.Cati, TypeStructure.Boolean);
      Add(FunctionIdentifier.Cawi, TypeStructure.Boolean);
      Add(FunctionIdentifier.ReserveCheck, TypeStructure.Boolean);
      // The result names a datamodel enumeration type, TLanguage, rather than a system one, hence
      // DatamodelTypeName.
      Add(FunctionIdentifier.ActiveLanguage, new DatamodelTypeName(TypeStructure.Enumeration) { Name = "TLanguage" });

      // MATH functions:
      Add(FunctionIdentifier.Trunc, TypeStructure.Integer);
      Add(FunctionIdentifier.WeekDay, TypeStructure.Integer);
      Add(FunctionIdentifier.Week, TypeStructure.Integer);
      Add(FunctionIdentifier.Julian, TypeStructure.Integer);
      Add(FunctionIdentifier.AbsTime, TypeStructure.Integer);
      Add(FunctionIdentifier.Exp, TypeStructure.Real);
      Add(FunctionIdentifier.Int, TypeStructure.Real);
      Add(FunctionIdentifier.Ln, TypeStructure.Real);
      Add(FunctionIdentifier.UpperCase, TypeStructure.String);
      Add(FunctionIdentifier.LowerCase, TypeStructure.String);
      Add(FunctionIdentifier.TimeToStr, TypeStructure.String);
      Add(FunctionIdentifier.DateToStr, TypeStructure.String);
      Add(FunctionIdentifier.StrToDate, TypeStructure.Date);
      Add(FunctionIdentifier.StrToTime, TypeStructure.Time);
      Add(FunctionIdentifier.Str, TypeStructure.String);
      Add(FunctionIdentifier.Depth, TypeStructure.Integer);
      Add(FunctionIdentifier.Modulo11, TypeStructure.Boolean);
      Add(FunctionIdentifier.Modulo11S, TypeStructure.Boolean);
      Add(FunctionIdentifier.Char, TypeStructure.String);
      Add(FunctionIdentifier.Position, TypeStructure.Integer);
      Add(FunctionIdentifier.SubString, TypeStructure.String);
      Add(FunctionIdentifier.Mod , TypeStructure.Real);
      Add(FunctionIdentifier.Val , TypeStructure.Real);
      Add(FunctionIdentifier.Frac, TypeStructure.Real);
      Add(FunctionIdentifier.Sqrt, TypeStructure.Real);
      // Integer and Real variants share a display name, as with SQR, MAX, MIN, ABS, RANDOM and
      // "**". The identifier alone decides whether the result type is Integer or Real.
      Add(FunctionIdentifier.SqrInt, TypeStructure.Integer, "SQR");
      Add(FunctionIdentifier.SqrReal, TypeStructure.Real, "SQR");
      Add(FunctionIdentifier.MaxInt, TypeStructure.Integer , "MAX");
      Add(FunctionIdentifier.MaxReal, TypeStructure.Real, "MAX");
      Add(FunctionIdentifier.MinInt, TypeStructure.Integer, "MIN");
      Add(FunctionIdentifier.MinReal, TypeStructure.Real, "MIN");
      Add(FunctionIdentifier.AbsInt, TypeStructure.Integer, "ABS");
      Add(FunctionIdentifier.AbsReal, TypeStructure.Real, "ABS");
      Add(FunctionIdentifier.RandomInt, TypeStructure.Integer , "RANDOM");
      Add(FunctionIdentifier.RandomReal, TypeStructure.Real, "RANDOM");
      Add(FunctionIdentifier.PowerInt, TypeStructure.Integer, "**");
      Add(FunctionIdentifier.PowerReal, TypeStructure.Real, "**");
      Add(FunctionIdentifier.SetRandomSeed, TypeStructure.Integer);

      // DATAMODEL functions:
      Add(FunctionIdentifier.IsNumeric, TypeStructure.Boolean);
      Add(FunctionIdentifier.IsOffRoute, TypeStructure.Boolean);
      Add(FunctionIdentifier.IsUnprocessed, TypeStructure.Boolean);
      // These two have result structures of their own, DeltaDate and DeltaTime, rather than Date
      // or Time.
      Add(FunctionIdentifier.DeltaDate, TypeStructure.DeltaDate);
      Add(FunctionIdentifier.DeltaTime, TypeStructure.DeltaTime);
      Add(FunctionIdentifier.IsIncomplete, TypeStructure.Boolean);

      // Datamodel, type preserving:
      Add(new SetElementFunctionInformation());
      // These entries use their own information classes, so the caller constructs the object and
      // the single-argument Add reads the key from its ID.
      Add(new TypePreservingFunctionInformation(FunctionIdentifier.ClassSubLevel));
      Add(new TypePreservingFunctionInformation(FunctionIdentifier.ToExpression));
      Add(new ExtractNamePartFunctionInformation(FunctionIdentifier.ExtractArrayMember));
      Add(new ExtractNamePartFunctionInformation(FunctionIdentifier.ExtractBlockChild));
      // The object initializer gives the set operators the "+" and "-" symbols, which are also
      // used by the numeric, string, date and time variants above.
      Add(new TypePreservingFunctionInformation(FunctionIdentifier.PlusSet) { FunctionName = "+"});
      Add(new TypePreservingFunctionInformation(FunctionIdentifier.MinusSet) { FunctionName = "-" });

      // STRING
      Add(FunctionIdentifier.EndsWith, TypeStructure.Boolean);
      Add(FunctionIdentifier.StartsWith, TypeStructure.Boolean);

      // DATAMODEL FUNCTIONS MANIPULA and DEP
      Add(FunctionIdentifier.Parameter, TypeStructure.String);
      Add(FunctionIdentifier.LastRecord, TypeStructure.Boolean);
      Add(FunctionIdentifier.Eof, TypeStructure.Boolean);
      Add(FunctionIdentifier.Fill, TypeStructure.String);
      Add(FunctionIdentifier.Trim, TypeStructure.String);
      Add(FunctionIdentifier.Replace, TypeStructure.String);
      Add(FunctionIdentifier.Format, TypeStructure.String);
      Add(FunctionIdentifier.ResultOK, TypeStructure.Boolean);
      Add(FunctionIdentifier.Confirm, TypeStructure.Boolean);
      Add(FunctionIdentifier.ValidationStatus, TypeStructure.Enumeration);
      Add(FunctionIdentifier.IOResultCode, TypeStructure.Integer);
      Add(FunctionIdentifier.ReadKey, TypeStructure.String);
      Add(FunctionIdentifier.ReadKeyName, TypeStructure.String);
      Add(FunctionIdentifier.RecordCount, TypeStructure.Integer);
      Add(FunctionIdentifier.RecordNumber, TypeStructure.Integer);
      Add(FunctionIdentifier.FileName, TypeStructure.String);

      // DATAMODEL FUNCTIONS dep
      Add(FunctionIdentifier.ToString, TypeStructure.String);
      Add(FunctionIdentifier.GetValue, TypeStructure.String);
      Add(FunctionIdentifier.PutValue, TypeStructure.String);
      Add(FunctionIdentifier.SearchEx, TypeStructure.Boolean);
      Add(FunctionIdentifier.InStringRange, TypeStructure.Boolean);
      Add(FunctionIdentifier.ActiveMode, TypeStructure.String);
      Add(FunctionIdentifier.GetMeta, TypeStructure.String);
      Add(FunctionIdentifier.Open, TypeStructure.Integer);

      // DATAMODEL FUNCTIONS MANIPULA
      Add(FunctionIdentifier.UserDefined, TypeStructure.Integer);
      Add(FunctionIdentifier.Inputpath, TypeStructure.String);
      Add(FunctionIdentifier.Outputpath, TypeStructure.String);
      Add(FunctionIdentifier.Metasearchpath, TypeStructure.String);
      Add(FunctionIdentifier.Setupname, TypeStructure.String);
      Add(FunctionIdentifier.Username, TypeStructure.String);
      Add(FunctionIdentifier.Sortnumber, TypeStructure.Integer);
      Add(FunctionIdentifier.UNCName, TypeStructure.String);
      Add(FunctionIdentifier.FileExists, TypeStructure.Boolean);
      Add(FunctionIdentifier.FolderExists, TypeStructure.Boolean);
      Add(FunctionIdentifier.GetFileDateTime, TypeStructure.String);
      Add(FunctionIdentifier.PathName, TypeStructure.String);

      Add(FunctionIdentifier.FormCount, TypeStructure.Integer);
      Add(FunctionIdentifier.Key, TypeStructure.String);
      Add(FunctionIdentifier.KeyUnformatted, TypeStructure.String);
      Add(FunctionIdentifier.FormNumber, TypeStructure.Integer);
      Add(FunctionIdentifier.Run, TypeStructure.String);
      Add(FunctionIdentifier.Call, TypeStructure.String);
      Add(FunctionIdentifier.RunScript, TypeStructure.String);
      Add(FunctionIdentifier.RegexString, TypeStructure.String);
      Add(FunctionIdentifier.RegexPosition, TypeStructure.Integer);
      Add(FunctionIdentifier.RegexReplace, TypeStructure.String);
      Add(FunctionIdentifier.ZipFiles, TypeStructure.Integer);
      Add(FunctionIdentifier.UnzipFiles, TypeStructure.Integer);

      Add(FunctionIdentifier.SelectFile, TypeStructure.String);
      Add(FunctionIdentifier.SelectFolder, TypeStructure.String);

      // Runs only after all registrations, because it compares the final entry count with the
      // number of enum members.
      CheckFunctions();
    }

    #endregion

    /// <summary>
    /// When the counts match, nothing is scanned. Otherwise it walks the enum and collects the name
    /// of each identifier for which GetInfo returns null.
    /// </summary>
    private void CheckFunctions()
    {
      var enumValues = System.Enum.GetValues(typeof (FunctionIdentifier));
      var numberOfValues = enumValues.GetLength(0);
      var result = new System.Collections.Generic.List<string>();
      if ((numberOfValues != _functions.Count))
      {
        foreach (FunctionIdentifier fid in enumValues)
        {
          if (GetInfo(fid) == null)
          {
            result.Add(System.Enum.GetName(typeof (FunctionIdentifier), fid));
            // It stops once the names found plus the registered entries account for every enum
            // value. For example, with 5 enum values and 3 entries, it returns after the second
            // missing name, since 2 + 3 = 5.
            if ((result.Count + _functions.Count == numberOfValues)) return;
          }
        }
      }
    }
    
    #region Helper functions Add

    /// <summary>
    /// The key is taken from info.ID, so the identifier stored in the object and its key cannot
    /// differ.
    /// </summary>
    private void Add(BaseFunctionInformation info)
    {
      _functions.Add(info.ID, info);
    }

    private void Add(FunctionIdentifier id, TypeStructure type)
    {
      Add(new FunctionInformation(id, type));
    }

    /// <summary>
    /// Same as the overload above, but also sets FunctionName, which is the symbol or shared name
    /// used for operators and overloaded functions.
    /// </summary>
    private void Add(FunctionIdentifier id, TypeStructure type, string name)
    {
      Add(new FunctionInformation(id , type) {FunctionName = name});
    }

    /// <summary>
    /// Used when the result type has to carry a type name, for example the FORMSTATUS and TLanguage
    /// enumerations.
    /// </summary>
    private void Add(FunctionIdentifier id, TypeName type)
    {
      Add(new FunctionInformation(id, type));
    }

    #endregion

    #region Member fields

    /// <summary>
    /// Keyed by FunctionIdentifier, with BaseFunctionInformation values. It is written only in the
    /// constructor and read afterwards through GetInfo.
    /// </summary>
    private readonly Hashtable _functions;

    #endregion

    #endregion
  }
}
