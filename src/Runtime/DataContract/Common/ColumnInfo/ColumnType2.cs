/*
 * Lists the column kinds that ColumnInfo2 carries, in its own contract namespace. Its first 51
 * members, from Unknown to RowNumber, repeat ColumnType's members in the same order. So each of
 * them matches its ColumnType counterpart in both name and implicit number, for example RowNumber
 * is 50 in both enums. ItemId, SaveStatus, TimeCreated and BlaiseFieldColumn exist only here.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.ColumnInfo
{
    /// <summary>
    /// Every member is marked EnumMember without a Value, so each is serialized by its declared
    /// name. Renaming a member breaks any peer or lookup that matches on the old name.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2015/11")]
    public enum ColumnType2
    {
        /// <summary>
        /// Value 0 is the default for an unset ColumnInfo2.ColumnType.
        /// </summary>
        [EnumMember]
        Unknown,

        [EnumMember]
        DMKey,

        [EnumMember]
        DMName,

        [EnumMember]
        FormID,

        [EnumMember]
        BeginStamp,

        [EnumMember]
        EndStamp,

        [EnumMember]
        CollectMode,

        [EnumMember]
        DataEntryBehaviour,

        [EnumMember]
        ValidationStatus,

        [EnumMember]
        CheckSum,

        [EnumMember]
        DPT,

        [EnumMember]
        DataStream,

        [EnumMember]
        Data,

        [EnumMember]
        FieldStatus,

        [EnumMember]
        KeyValue,

        [EnumMember]
        SpecialAnswer,

        [EnumMember]
        Identifier,

        [EnumMember]
        ContentType,

        [EnumMember]
        AdminKey,

        [EnumMember]
        MetaStream,

        [EnumMember]
        TextType,

        [EnumMember]
        TextData,

        [EnumMember]
        KeyName,

        [EnumMember]
        ErrorCount,

        [EnumMember]
        RemarkCount,

        [EnumMember]
        HardErrorCount,

        [EnumMember]
        SoftErrorCount,

        [EnumMember]
        RouteErrorCount,

        [EnumMember]
        ResponseStatus,

        [EnumMember]
        StringData,

        [EnumMember]
        IntegerData,

        [EnumMember]
        RealData,

        [EnumMember]
        BlobData,

        [EnumMember]
        DateTimeData,

        [EnumMember]
        FieldName,

        [EnumMember]
        BlockID,

        [EnumMember]
        IsDataComplete,

        [EnumMember]
        DataStreamStatus,

        [EnumMember]
        GUID,

        [EnumMember]
        DmlType,

        [EnumMember]
        ItemType,

        [EnumMember]
        ItemName,

        [EnumMember]
        Count,

        [EnumMember]
        Position,

        [EnumMember]
        TrigramValue,

        [EnumMember]
        CheckName,

        [EnumMember]
        CheckStatus,

        [EnumMember]
        CheckKind,

        [EnumMember]
        IsSuppressed,

        [EnumMember]
        ArrayIndex,

        [EnumMember]
        RowNumber,

        /// <summary>
        /// From here on, members have no ColumnType counterpart. ItemId is 51, SaveStatus 52,
        /// TimeCreated 53 and BlaiseFieldColumn 54. Inserting a member above this point would shift
        /// these numbers and break the shared numbering with ColumnType.
        /// </summary>
        [EnumMember]
        ItemId,

        [EnumMember]
        SaveStatus,

        [EnumMember]
        TimeCreated,

        /// <summary>
        /// A field of the datamodel: the kind the data provider (Data.Shared's ColumnTypeEnum) gives a
        /// query's field columns, converted here by name.
        /// </summary>
        [EnumMember]
        BlaiseFieldColumn
    }
}
