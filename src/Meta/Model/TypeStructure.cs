using System;
namespace PritaNor.Blaise.Meta.Model
{
    /// <summary>
    /// Values up to DeltaTime are single bits; File (4097) and Datamodel (4098) are not.
    /// </summary>
    public enum TypeStructure
    {
        String = 1,
        Number = 2,
        Date = 4,
        Time = 8,
        Enumeration = 16,
        Classification = 32,
        Array = 64,
        Set = 128,
        Name = 256,
        Boolean = 512,
        Void = 1024,
        DeltaDate = 2048,
        DeltaTime = 4096,
        /// <summary>
        /// 4097 is 4096 | 1, so a bitwise test would also see DeltaTime and String here; compare
        /// with equality.
        /// </summary>
        File = 4097,
        /// <summary>
        /// 4098 is 4096 | 2, so a bitwise test would also see DeltaTime and Number here.
        /// </summary>
        Datamodel = 4098,
        // Names the prepared (runtime) model converts from.
        Block = 8192,
        Open = 16384,
        Unknown = 32768,
        // Structures the data interface factory (Data.Interface) maps to column types besides the ones above
        AbstractString = 65536,
        AbstractDate = 131072,
        DateTime = 262144,
        Table = 524288
    }
}
