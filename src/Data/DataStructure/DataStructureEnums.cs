/*
 * Declares the enumerations shared across the data structure: check and record state, route
 * statuses, object kinds, XML write modes and similar options. Every member has an explicit value,
 * so the numbers stay fixed if members are reordered.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Data.DataStructure
{
  public enum CheckMode
  {
    None = 0,
    Checking = 1,
    Checked = 2
  }

  public enum CheckStatus
  {
    Relevant = 0,
    Incomputable = 1,
    Irrelevant = 2,
    Unspecified = 3
  }

  public enum ChildStatus
  {
    None = 0,
    FieldsChecks = 1,
    All = 2,
    NonGroup = 3
  }

  public enum DataObjectKind
  {
    Field = 0,
    Check = 1
  }

  /// <summary>
  /// DataSource is the only internal enumeration here; all the others are public.
  /// </summary>
  internal enum DataSource
  {
    None = 0,
    Read = 1,
    Lookup = 2
  }

  public enum FieldChangedProperty
  {
    Unknown = 0,
    Value = 1,
    RouteStatus = 2,
    Child = 3,
    FieldProperty = 4
  }

  public enum KeepUsage
  {
    None = 0,
    Once = 1,
    Recursively = 2
  }

  /// <summary>
  /// These values are distinct powers of two from 4 upward, with Dummy at 0. The enum has no Flags
  /// attribute, so a bitwise combination of them matches no named member.
  /// </summary>
  public enum NamedDataObjectKind
  {
    Dummy = 0,
    Field = 4,
    Check = 8,
    Local = 16,
    Parameter = 32,
    External = 64,
    Procedure = 128,
    Collection = 256,
    Group = 512,
    File = 1024,
    FieldProperty = 2048,
    FunctionResult = 4096,
    Datamodel = 8192
  }

  public enum ParallelKind
  {
    Main = 0,
    PrimaryKey = 1,
    Block = 2
  }

  public enum ProcedureID
  {
    Check = 0,
    Signal = 1,
    SetLanguage = 2
  }

  public enum RecordStatus
  {
    NotChecked = 0,
    ChangedAfterCheck = 1,
    Checked = 2
  }

  public enum RouteErrorCause
  {
    EmptyButRequired = 0,
    AnsweredButOffRoute = 1
  }

  /// <summary>
  /// DataContract and EnumMember let DataContractSerializer write this enum. A value without an
  /// EnumMember attribute cannot be serialized by it.
  /// </summary>
  [DataContract]
  public enum RouteStatus
  {
    [EnumMember]
    Ask = 0,
    [EnumMember]
    Show = 1,
    [EnumMember]
    Keep = 2,
    [EnumMember]
    OffRoute = 3,
    [EnumMember]
    Unspecified = 4
  }

  public enum TracePart
  {
    None = 0,
    Attributes = 1,
    Section = 2
  }

  public enum XmlRecordWriteMode
  {
    AllData = 0,
    RelevantData = 1,
    HierarchicalRecord = 2,
    OnRouteData = 3
  }
}
