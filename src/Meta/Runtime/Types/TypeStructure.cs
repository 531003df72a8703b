using System;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
  /// <summary>
  /// Each member is a distinct bit, so several structures combine with bitwise OR, for example
  /// String | Integer is 0x101.
  /// </summary>
  [Flags]
  public enum TypeStructure
  {
    String = 0x01,
    Real = 0x02,
    Date = 0x04,
    Time = 0x08,
    Enumeration = 0x10,
    Classification = 0x20,
    Array = 0x40,
    Set = 0x80,
    Integer = 0x100,
    Boolean = 0x200,
    DeltaDate = 0x400,
    DeltaTime = 0x800,
    BlockName = 0x1000,
    DatamodelName = 0x2000,

    // Kinds the data record (Data.DataStructure) handles apart from the ones above
    ExternalFunction = 0x4000,
    Table = 0x8000
  }
}
