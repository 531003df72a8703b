using System;
using System.IO;
using System.Reflection;

using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
  /// <summary>
  /// Provides System information. 
  /// System information consists of known Temp Model reserved words and System types and functions. 
  /// </summary>
  public static class SystemContext
  {
    private const string inheritSourcePath = "InheritSource";
    public const string PreparedDataModelExt = ".bmix";
    public const string PreparedLibraryExt = ".blix";
    public const string FormStatusFunctionName = "FORMSTATUS";

    #region Public static methods

    // ** Datamodel Information

    /// <summary>
    /// Determines if the specified <c>extension</c> is a prepared meta extension.
    /// The prepared extensions are: <see cref="F:PritaNor.Blaise.Meta.Model.SystemContext.PreparedDataModelExt"/> and <see cref="F:PritaNor.Blaise.Meta.Model.SystemContext.PreparedLibraryExt"/>.
    /// </summary>
    /// <param name="extension">The extension to test.</param>
    /// <returns><c>true</c> if the specified extension is a prepared meta extnsion; otherwise <c>false</c>.</returns>
    public static bool IsPreparedMetaExtension(string extension)
    {
      // Ordinal comparison ignoring case, so ".BMIX" matches as well; a null extension gives
      // false.
      return StringComparer.OrdinalIgnoreCase.Equals(extension, PreparedDataModelExt) ||
        StringComparer.OrdinalIgnoreCase.Equals(extension, PreparedLibraryExt);
    }

    /// <summary>
    /// Determines whether a name is reserved for Temp Model use.
    /// A name is reserved if it is the name of 
    /// <list type="table">
    ///   <listheader>
    ///     <term>
    ///       Meta language keyword
    ///     </term>
    ///   </listheader>
    ///   <item>
    ///     <term>
    ///     <c>AFTER</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>ASK</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>AT</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>BEFORE</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>BLOCK</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>CLASSIFY</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>DATAMODEL</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>DATETYPE</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>DO</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>ELSE</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>ELSEIF</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>END</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>ENDBLOCK</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>ENDDO</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>ENDIF</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>ENDMODEL</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>ENDPROC</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>ENDPROCEDURE</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>ENDQUESTIONNAIRE</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>ENDTABLE</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>EXTERNALS</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>FIELDPANE</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>FIELDS</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>FOR</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>FROM</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>IF</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>INCLUDE</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>INFOPANE</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>INVOLVING</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>KEEP</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>LANGUAGES</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>LAYOUT</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>LOCALS</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>LOOKUP</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>NEWLINE</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>NEWPAGE</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>OF</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>PARAMETERS</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>PROCEDURE</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>RESPONSE</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>RULES</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>SET</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>SHOW</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>TABLE</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>THEN</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>TO</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>TYPE</c>
    ///     </term>
    ///   </item>
    ///   <item>
    ///     <term>
    ///     <c>USES</c>
    ///     </term>
    ///   </item>
    /// </list>
    /// or <see cref="M:PritaNor.Blaise.Meta.Model.SystemContext.IsStandardSpecialAnswerName(System.String)">a special answer name</see>.
    /// The test is case insensitive.
    /// </summary>
    /// <param name="name">Name to test.</param>
    /// <returns><c>true</c> if <paramref name="name"> is a reserved name; otherwise <c>false</c>.</paramref></returns>
    public static bool IsReservedName(String name)
    {
      // Special answer names count as reserved alongside the keywords, so "Refusal" cannot be used
      // as an identifier.
      return SystemContext.IsStandardSpecialAnswerName(name) ||
        SystemContext.IsNameInArray(datamodelKeywords, name);
    }

    /// <summary>
    /// Determines whether a name is the name of a special answer.
    /// Special answers are <c>Empty</c>, <c>DontKnow</c> and <c>Refusal</c>.
    /// The test is case insensitive.
    /// </summary>
    /// <param name="name">Name to test.</param>
    /// <returns><c>true</c> if <paramref name="name"> is the name of a special answer; otherwise <c>false</c>.</paramref></returns>
    public static bool IsStandardSpecialAnswerName(String name)
    {
      return SystemContext.IsNameInArray(attributeNames, name);
    }

    /// <summary>
    /// Determines whether a name is the name of a standard form status.
    /// The standard form statuses are <c>NEW</c>, <c>OLD</c>, <c>CHANGED</c> and <c>GETKEY</c>.
    /// The test is case insensitive.
    /// </summary>
    /// <param name="name">Name to test.</param>
    /// <returns><c>true</c> if <paramref name="name"> is a standard form status; otherwise <c>false</c>.</paramref></returns>
    public static bool IsFormStatus(String name)
    {
      return SystemContext.IsNameInArray(formStatuses, name);
    }

    /// <summary>
    /// Determines whether a name is the name of a standard field status.
    /// The standard field statuses are <see cref="M:PritaNor.Blaise.Meta.Model.SystemContext.IsStandardSpecialAnswerName(System.String)">standard special answers</see>
    /// and <c>Response</c> and <c>NONRESPONSE</c>.
    /// The test is case insensitive.
    /// </summary>
    /// <param name="name">Name to test.</param>
    /// <returns><c>true</c> if <paramref name="name"> is a standard field status; otherwise <c>false</c>.</paramref></returns>
    public static bool IsFieldStatus(String name)
    {
      // "Response" and "NONRESPONSE" are compared directly, so they count as field statuses
      // without being in the special answer list.
      return SystemContext.IsStandardSpecialAnswerName(name) ||
        StringComparer.InvariantCultureIgnoreCase.Equals(name, "Response") ||
        StringComparer.InvariantCultureIgnoreCase.Equals(name, "NONRESPONSE");
    }

    /// <summary>
    /// Determines whether a name is the name of a standard field property status.
    /// The standard field property statuses are <c>Empty</c> and <c>Response</c>.
    /// The test is case insensitive.
    /// </summary>
    /// <param name="name">Name to test.</param>
    /// <returns><c>true</c> if <paramref name="name"> is a field property status; otherwise <c>false</c>.</paramref></returns>
    public static bool IsFieldPropertyStatus(String name)
    {
      return StringComparer.InvariantCultureIgnoreCase.Equals(name, "Response") ||
        StringComparer.InvariantCultureIgnoreCase.Equals(name, "Empty");
    }

    /// <summary>
    /// Determines whether a character is a valid identifier symbol.
    /// This is the case if it is not a whitespace character or one of: 
    /// <code>
    /// ~`!@#$%^&amp;*()-+={[}]|\:;"'\&lt;,&gt;.?/
    /// </code>
    /// </summary>
    /// <param name="symbol">Value to test.</param>
    /// <returns><c>true</c> if <paramref name="symbol"> is a valid identifier symbol; otherwise <c>false</c>.</paramref></returns>
    public static bool IsValidIdentifierSymbol(char symbol)
    {
      return !SystemContext.IsCharInArray(whitespaceSymbols, symbol) &&
        !SystemContext.IsCharInArray(forbiddenIdentifierSymbols, symbol);
    }

    /// <summary>
    /// Determines whether a string is a valid Temp Model identifier.
    /// </summary>
    /// <param name="name">Identifier to verify.</param>
    /// <returns>
    /// <c>true</c> if <paramref name="name">the value</paramref> is a valid identifier; otherwise <c>false</c>.
    /// </returns>
    public static bool IsValidIdentifier(string name)
    {
      // Null and empty names are rejected here, before Substring, which would throw on an empty
      // string.
      Boolean result = name != null && name.Length > 0;
      int dummy;
      // A leading digit makes the name invalid; only the first character is parsed, so "1abc"
      // fails while "a1" passes. A leading '+' or '-' is already rejected by the symbol check
      // below.
      result = result && !Int32.TryParse(name.Substring(0, 1), out dummy);
      // The loop body is empty: each step tests the current character and stops at the first
      // invalid one, leaving result false.
      for (int i = 0; result && i < name.Length; result = IsValidIdentifierSymbol(name[i]), i++) ;
      // The reserved-name check runs last, so a name that is well formed but equal to a keyword or
      // special answer, in any case, is still rejected.
      return result && !SystemContext.IsReservedName(name);
    }

    /// <summary>
    /// Determines whether a string is one of the standard role names.
    /// The standard role names are <c>Question</c>, <c>Description</c>, <c>ShortDescription</c>, <c>Category</c>, 
    /// <c>Title</c>, <c>Message</c>, <c>SpecialAnswer</c> and <c>Mode</c>. The test is case insensitive.
    /// </summary>
    /// <param name="name">Name to verify.</param>
    /// <returns>
    /// <c>true</c> if <paramref name="name">the value</paramref> is a standard role name; otherwise <c>false</c>.
    /// </returns>
    public static bool IsStandardRoleName(String name)
    {
      StringComparer comparer = StringComparer.InvariantCultureIgnoreCase;
      Boolean result = false;
      for (int i = SystemContext.roleNames.GetLowerBound(0); !result && i <= SystemContext.roleNames.GetUpperBound(0); i++)
      {
        result = comparer.Equals(name, SystemContext.roleNames[i]);
      }

      return result;
    }


    /// <summary>
    /// Gets the path of the InheritSource folder.
    /// </summary>
    public static string InheritSourcePath
    {
      // Resolves relative to the folder of the executing assembly, not the current directory.
      get { return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), inheritSourcePath); }
    }

    /// <summary>
    /// Determines whether the specified name represents a relational operator.
    /// </summary>
    /// <param name="name">The name to test.</param>
    /// <returns><c>true</c> if <c>name</c> represents a relational operator; otherwise <c>false</c>.</returns>
    public static bool IsRelationalOperator(string name)
    {
      return IsNameInArray(relationalOperatorNames, name);
    }

    /// <summary>
    /// Determines whether the specified name represents an operator defined in the Meta language.
    /// </summary>
    /// <param name="name">The name to test.</param>
    /// <returns><c>true</c> if <c>name</c> represents a language operator; otherwise <c>false</c>.</returns>
    public static bool IsStandardOperatorName(string name)
    {
      return IsRelationalOperator(name) ||
        IsNameInArray(mathematicalOperatorNames, name);
    }

    #endregion

    #region Private static methods

    private static bool IsCharInArray(char[] chars, char ch)
    {
      bool result = false;
      // The loop body is empty; the comparison is made in the iterator, and the loop stops as soon
      // as result becomes true.
      for (int i = chars.GetLowerBound(0); !result && i <= chars.GetUpperBound(0);   result = ch.Equals(chars[i]), i++)
      {
      }

      return result;
    }

    /// <summary>
    /// Determines whether an array contains a name. The test is case insensitive.
    /// </summary>
    /// <param name="names">The array to search.</param>
    /// <param name="name">The name to search.</param>
    /// <returns><c>true</c> if <paramref name="name">the name</paramref> is found in the set of <paramref name="names">names</paramref>; otherwise <c>false</c>.</returns>
    private static bool IsNameInArray(string[] names, string name)
    {
      bool ret = false;
      StringComparer comparer = StringComparer.InvariantCultureIgnoreCase;
      // Linear search with culture-invariant, case-insensitive comparison; the arrays are small. A
      // null name matches no entry.
      for (int i = names.GetLowerBound(0); !ret && i <= names.GetUpperBound(0); i++)
      {
        ret = comparer.Equals(name, names[i]);
      }

      return ret;
    }

    #endregion

    #region Functions

    /// <summary>
    /// Get information about the specified Meta language function or operator.
    /// </summary>
    /// <param name="name">The name of the function or operator.</param>
    /// <returns>The function information or <c>null</c> if the <param name="name">function</param> does not exist.</returns>
    public static IFunctionInformation GetFunctionInformation(string name)
    {
      // Looked up by name in the shared collection; the summary promises null for an unknown name.
      return SystemContext.standardfunctionInformationCollection[name];
    }

    /// <summary>
    /// Determines whether the specified name identifies a standard function.
    /// </summary>
    /// <param name="name">The name to test.</param>
    /// <param name="minArgumentCount">An <c>out</c> Integer that specifies the minimum required amount of arguments.</param>
    /// <param name="maxArgumentCount">An <c>out</c> Integer that specifies the maximum required amount of arguments.</param>
    /// <returns><c>true</c> if the function exists; otherwise <c>false</c>.</returns>
    public static bool IsStandardFunction(string name, out int minArgumentCount, out int maxArgumentCount)
    {
      return IsStandardFunction(name, out minArgumentCount, out maxArgumentCount, out FunctionKind kind);
    }

    public static bool IsStandardFunction(string name, out int minArgumentCount, out int maxArgumentCount, out FunctionKind kind)
    {
      // -1 is returned for both counts when the function is unknown.
      minArgumentCount = -1;
      maxArgumentCount = -1;
      kind = FunctionKind.Function;

      IFunctionInformation functionInfo = SystemContext.GetFunctionInformation(name);
      if (functionInfo != null)
      {
        kind = functionInfo.Kind;

        // With a fixed arity the count comes from HasFixedArity and min equals max; otherwise both
        // are taken from the argument counts of the signatures.
        if (functionInfo.HasFixedArity(out minArgumentCount))
        {
          maxArgumentCount = minArgumentCount;
        }
        else
        {
          // This expects at least one signature. Example: signatures with 1, 3 and 2 arguments
          // give min 1 and max 3.
          minArgumentCount = functionInfo.Signatures[0].ArgumentTypes.Count;
          maxArgumentCount = functionInfo.Signatures[0].ArgumentTypes.Count;
          for (Int32 i = 1; i < functionInfo.Signatures.Count; i++)
          {
            Int32 count = functionInfo.Signatures[i].ArgumentTypes.Count;
            // An else-if is used because a count cannot be both above the max and below the min
            // once both start at the first signature.
            if (maxArgumentCount < count)
            {
              maxArgumentCount = count;
            }
            else if (minArgumentCount > count)
            {
              minArgumentCount = count;
            }
          }
        }
      }

      return functionInfo != null;
    }

    #endregion

    #region TypeContext

    /// <summary>
    /// Converts an Temp Model <see cref="FunctionType"/> to a BlaiseType.
    /// </summary>
    /// <param name="value">The type to convert.</param>
    /// <returns>A <c>blaise type</c> object or <c>null</c> if the type does not exist.</returns>
    public static IBlaiseType ToBlaiseType(FunctionType value)
    {
      return SystemContext.ToBlaiseType(value, null, false);
    }

    internal static BlaiseType ToBlaiseType(FunctionType value, IDataModelContext context, bool isMemberOfEntity)
    {
      switch (value)
      {
        case FunctionType.Bool:
          return MetaFactory.CreateBlaiseType(TypeStructure.Boolean) as BlaiseType;
        case FunctionType.String:
          return MetaFactory.CreateBlaiseType(TypeStructure.String) as BlaiseType;
        case FunctionType.Number:
        case FunctionType.Integer:
          INumberType numTpe = MetaFactory.CreateBlaiseType(TypeStructure.Number) as INumberType;
          // Number and Integer share one number type; Integer is fixed to 0 decimals, while Number
          // leaves Decimals null, with no fixed count.
          if (value == FunctionType.Number)
          {
            numTpe.Decimals = null;
          }
          else
          {
            numTpe.Decimals = 0;
          }
          return numTpe as BlaiseType;
        case FunctionType.Date:
          return MetaFactory.CreateBlaiseType(TypeStructure.Date) as BlaiseType;
        case FunctionType.Time:
          return MetaFactory.CreateBlaiseType(TypeStructure.Time) as BlaiseType;
        case FunctionType.Void:
          return MetaFactory.CreateBlaiseType(TypeStructure.Void) as BlaiseType;
        case FunctionType.DeltaDate:
          return MetaFactory.CreateBlaiseType(TypeStructure.DeltaDate) as BlaiseType;
        case FunctionType.DeltaTime:
          return MetaFactory.CreateBlaiseType(TypeStructure.DeltaTime) as BlaiseType;
        case FunctionType.Language:
          // A language type can only be built against a data model context; without one the result
          // is null, as it is for the public overload.
          if (context != null)
          {
            NameType langType = MetaFactory.CreateBlaiseType(TypeStructure.Name) as NameType;
            langType.Name = "TLanguage";
            langType.SetDataModelContext((IMainContext)context, isMemberOfEntity);
            return langType;
          }
          return null;
        case FunctionType.FormStatus:
          // FormStatus does not build a new type; it returns the shared system type registered as
          // FORMSTATUS.
          return SystemContext.SystemTypes[FormStatusFunctionName] as BlaiseType;
        default:
          return null;
      }
    }
    #endregion

    #region System names and types

    public static readonly string[] roleNames = new string[] { "Question", "Description", "ShortDescription", "Category", "Title", "Message", "SpecialAnswer", "Mode" };
    public static readonly string[] specialAnswerNames = new string[] { "DontKnow", "Refusal" };
    /// <summary>
    /// Unlike specialAnswerNames, this list also holds "Empty", and it is the one the special
    /// answer checks use.
    /// </summary>
    public static readonly string[] attributeNames = new string[] { "Empty", "DontKnow", "Refusal" };
    internal static readonly string[] relationalOperatorNames = new string[] { "<", "<=", ">", ">=", "=", "<>", "IN" };
    internal static readonly string[] mathematicalOperatorNames = new string[] { "+", "-", "*", "/", "**" };
    internal static readonly string[] datamodelKeywords = new string[] {
      "AFTER", "ASK", "AT", "BEFORE", "BLOCK", "CLASSIFY", "DATAMODEL", "DATETYPE", "DO", "ELSE", "ELSEIF", "END",
      "ENDBLOCK", "ENDDO", "ENDIF", "ENDMODEL", "ENDPROC", "ENDPROCEDURE", "ENDQUESTIONNAIRE", "ENDTABLE", "EXTERNALS",
      "FIELDPANE", "FIELDS", "FOR", "FROM", "IF", "INCLUDE", "INFOPANE", "INVOLVING", "KEEP", "LANGUAGES", "LAYOUT",
      "LOCALS", "LOOKUP", "NEWLINE", "NEWPAGE", "OF", "PARAMETERS", "PROCEDURE", "RESPONSE", "RULES", "SET", "SHOW",
      "TABLE", "THEN", "TO", "TYPE", "USES" };
    internal static readonly char[] forbiddenIdentifierSymbols = new char[] {
      '~', '`', '!', '@', '#', '$', '%', '^', '&', '*', '(', ')', '-', '+', '=', '{', '[', '}', ']', '|', '\\',
      ':', ';', '"', '\'', '<', ',', '>', '.', '?', '/' };
    /// <summary>
    /// Tab, line feed, vertical tab, form feed, carriage return and space; other Unicode whitespace
    /// is not listed.
    /// </summary>
    internal static readonly char[] whitespaceSymbols = new char[] { '\t', '\n', '\u000B', '\u000C', '\r', ' ' };
    public static readonly string[] formStatuses = new string[] { "NEW", "OLD", "CHANGED", "GETKEY" };
    public static readonly string[] editTypeValues = new string[] { "Passed", "Hard", "Soft", "Suppressed" };
    public static readonly string[] booleanTypeValues = new string[] { "false", "true" };
    public static readonly ISystemTypeCollection SystemTypes = new SystemTypeCollection();
    internal static readonly FunctionInformationCollection standardfunctionInformationCollection = new FunctionInformationCollection();

    #endregion
  }
}
