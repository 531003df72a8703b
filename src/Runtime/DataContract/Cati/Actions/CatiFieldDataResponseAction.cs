namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

    using System.Runtime.Serialization;

    /// <summary>
    /// Represents an action that should return data for specified fields. Can be used for any instrument field in any block, even those not defined in questionnaire source files (.bfd)
    /// </summary>
    [DataContract(Namespace = Constants.CatiNamespaceVersion4)]
    [KnownType(typeof(GetCatiFieldDataResponseAction))]
    public abstract class CatiFieldDataResponseAction : ICatiFieldDataResponseAction
    {
        /// <summary>
        /// Computed by the subclass and not serialized.
        /// </summary>
        public abstract CatiFieldDataResponseActionKind Kind { get; }

        /// <summary>
        /// The unique identifier for the instrument.
        /// </summary>
        [DataMember]
        public System.Guid MainInstrumentId { get; set; }

        /// <summary>
        /// The server park from which to access the instrument. Optional, empty will result in the current active serve park being used.
        /// </summary>
        [DataMember]
        public string ServerPark { get; set; }

        /// <summary>
        /// Optional. If assigned, only *.fld files for cases with the specified primary keys will be processed. If null, *.fld files for ALL cases will be processed.
        /// </summary>
        [DataMember]
        public string[] PrimaryKeys { get; set; }

        /// <summary>
        /// List of instrument fields to return in <see cref="ICatiFieldDataResponse"/>
        /// </summary>
        [DataMember]
        public string[] FieldNames { get; set; }
    }
}
