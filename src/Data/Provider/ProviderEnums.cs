namespace PritaNor.Blaise.Data.Provider
{
    /// <summary>
    /// Determines how keyvalues are represented.
    /// </summary>
    public enum KeyValueFormatEnum
    {
        /// <summary>
        /// Delimited : keyvalues are (optionally) delimited by a delimiter. The caller of a method is responsible to indicate which delimiter, if any, will be used.
        /// </summary>
        Delimited,

        /// <summary>
        /// Internal : keyvalues are rendered in Blaise Internal Format.
        /// </summary>
        Internal
    }

    /// <summary>
    /// Indicates a navigation option.
    /// </summary>
    public enum NavigationTypeEnum
    {
        /// <summary>
        /// Navigate to next record.
        /// </summary>
        Next,

        /// <summary>
        /// Navigate to the previous record.
        /// </summary>
        Previous,

        /// <summary>
        /// Navigate to the first record.
        /// </summary>
        First,

        /// <summary>
        /// Navigate to the last record.
        /// </summary>
        Last,

        /// <summary>
        /// Navigate to the record on the keyvalues specified in the fieldvalues.
        /// </summary>
        KeyValue,

        /// <summary>
        /// Navigate to the current known position.
        /// </summary>
        Current
    }

    /// <summary>
    /// Indicates the type of join to be used.
    /// </summary>
    // ReSharper disable InconsistentNaming
    internal enum JoinTypeEnum
    // ReSharper restore InconsistentNaming
    {
        /// <summary>
        /// Left and right tables have a one-to-one relationship with the same key values.
        /// </summary>
        Inner,

        /// <summary>
        /// All keys of the left table are included.
        /// </summary>
        Left,

        /// <summary>
        /// All keys of the right table are included.
        /// </summary>
        Right,

        /// <summary>
        /// All keys of both tables are included as one combined table.
        /// </summary>
        Full
    }

    /// <summary>
    /// Represents the types of companion objects.
    /// </summary>
    public enum InvolvedItemType
    {
        /// <summary>
        /// The type of the object does not match any of the other types.
        /// </summary>
        Unknown,

        /// <summary>
        /// A <see cref="PritaNor.Blaise.Data.Interface.DataInterface"/> object
        /// </summary>
        DataInterface,

        /// <summary>
        /// A <see cref="PritaNor.Blaise.Meta.Runtime.IPreparedDatamodel"/> object
        /// </summary>
        DataModel,

        /// <summary>
        /// An active ODBC connection.
        /// </summary>
        Connection,

        /// <summary>
        /// Data stored in a buffer in memory.
        /// </summary>
        Checksum,

        /// <summary>
        /// A IDatabase defined in the ODBC data source manager.
        /// </summary>
        Catalag,

        /// <summary>
        /// A schema as defined by the underlying database.
        /// </summary>
        Schema,

        /// <summary>
        /// A table in the underlying database.
        /// </summary>
        Table,

        /// <summary>
        /// A column in a (temporary) table in the underlying database.
        /// </summary>
        Column,

        /// <summary>
        /// An SQL file containing direct SQL statements to be executed against the database.
        /// </summary>
        Sequence,

        /// <summary>
        /// A mapping from source to target fields
        /// </summary>
        FieldMapping
    }
}
