namespace PritaNor.Blaise.Constants
{
  /// <summary>
  /// Defines string that are used to format data.
  /// </summary>
  public static class FormatStrings
  {
    /// <summary>
    /// Defined the default for the RUlesManager dateformat to be used with the libblax library.
    /// </summary>
    public const string DefaultRulesDateFormat = "d-M-yyyy";

    /// <summary>
    ///  Used as the default culture independent time format for ToString and parsings.
    /// </summary>
    public const string DefaultRulesTimeFormat = "H:mm";

    /// <summary>
    /// Format used in the database for dates.
    /// T may be added to the front!!!
    /// </summary>
    public const string DefaultDateFormat = "ddMMyyyy";

    /// <summary>
    /// Format used in the database for time.
    /// T may be added to the front!!!
    /// </summary>
    public const string DefaultTimeFormat = "HH:mm:ss";

    /// <summary>
    /// The default decimal symbol that is used when serializing a real.
    /// </summary>
    public const string DefaultDecimalSymbol = ".";

    /// <summary>
    /// Separator for sets.
    /// </summary>
    public const string DefaultSetSeparator = "-";
  }
}
