using System;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Meta.ValueTypes
{
    /// <summary>
    /// Represents a data type available in the Blaise system.
    /// </summary>
    [DataContract]
    [Flags]
    public enum DataType
    {
        /// <summary>
        /// The data type is the STRING data type.
        /// </summary>
        [EnumMember]
        String = 1,

        /// <summary>
        /// The data type is the REAL data type.
        /// </summary>
        [EnumMember]
        Real = 2,

        /// <summary>
        /// The data type is the DATE data type.
        /// </summary>
        [EnumMember]
        Date = 4,

        /// <summary>
        /// The data type is the TIME data type.
        /// </summary>
        [EnumMember]
        Time = 8,

        /// <summary>
        /// The data type is the ENUMERATION data type.
        /// </summary>
        [EnumMember]
        Enumeration = 16,

        /// <summary>
        /// The data type is the CLASSIFICATION data type.
        /// </summary>
        [EnumMember]
        Classification = 32,

        /// <summary>
        /// The data type is the SET data type.
        /// </summary>
        [EnumMember]
        Set = 128,

        /// <summary>
        /// The data type is the INTEGER data type.
        /// </summary>
        [EnumMember]
        Integer = 256,

        /// <summary>
        /// The data type is the TEXT data type.
        /// </summary>
        [EnumMember]
        Text = 64,

        /// <summary>
        /// No data type is assigned yet.
        /// </summary>
        [EnumMember]
        Undefined = 0,

        // The types Runtime.Services.Shared converts besides the ones above
        Status = 512,
        Percentage = 1024,
        ExternalObject = 2048,

        // Types the rules engine (Runtime.RulesEngine) and the data provider (Data.Provider) tell apart from the ones
        // above; no value class is made for them
        Datetime = 4096,
        Money = 8192,
        Boolean = 16384,
        // The fixed-point type the Layout.ControlsAndroid text box keeps apart from the ones above (no value type of this
        // model has it)
        Fixed = 32768,
        // The unsigned long type Runtime.InstrumentDefinition.BusinessLogic maps to FieldDefinitionType.ULong by itself
        @ulong = 65536,
        // Kinds the data interface's in-depth tables (Data.Interface) store apart from the ones above
        Blob = 131072,
        Ipaddress = 262144
    }
}
