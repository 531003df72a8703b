/*
 * Lists the kinds of column a ColumnInfo can carry, as a data contract enum that can cross a
 * serialization boundary. No member sets an explicit number, so values follow declaration order:
 * Unknown is 0 and RowNumber is 50. Every member carries EnumMember, so the serializer writes each
 * one by its name.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.ColumnInfo
{
  /// <summary>
  /// Renaming a member changes its serialized name, and a name the receiver does not list fails
  /// deserialization. Reordering members shifts the numbers behind them.
  /// </summary>
  [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
  public enum ColumnType
  {
    /// <summary>
    /// As value 0, this is what a ColumnInfo's ColumnType holds when it is never set.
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
    /// <summary>
    /// The last member, 50. New kinds appended after it keep every earlier number unchanged.
    /// </summary>
    [EnumMember]
    RowNumber

  }
} //namespace
