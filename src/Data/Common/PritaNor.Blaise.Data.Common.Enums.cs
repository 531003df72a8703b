namespace PritaNor.Blaise.Data.Common
{
    public enum FieldFormat
    {
        VariField,
        FixedField
    }

    public enum BlaiseDateFormatEnum
    {
        Ticks,
        ISO8601,
        JulianDay
    }

    public enum SynchronizationModes
    {
        Normal,
        Full,
        Off
    };

    public enum AccessModeEnum
    {
        Exclusive,
        Shared,
    }

    public enum BlaiseJournalModeEnum
    {
        Delete,
        Persist,
        Off,
    }

    /// <summary>
    /// Explicit values keep each number fixed if members are reordered; an unset field is
    /// Separated.
    /// </summary>
    public enum TextFileFormat : int
    {
        Separated = 0,                  //Values are separated by separator character (e.g. TAB, ',', ';' or '|')
        FixedColumnWidths = 1           //Values are not separated but use a fixed number of columns
    }
}
