using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine
{
    /// <summary>
    /// How a field looks up its answer in an external file: which datamodel and data file, which
    /// field to return, and the keys to search with.
    /// </summary>
    public interface ILookupInformation
    {
        string UsedDatamodelFileName { get; set; }
        string ExternalDataFileName { get; set; }
        string ReturnField { get; set; }
        IEnumerable<KeyAssignment> KeyAssignments { get; set; }
    }

    /// <summary>
    /// Lookup information that also names the fields to read from the found records.
    /// </summary>
    public interface IHasFieldFilter
    {
        IEnumerable<string> FieldFilter { get; }
    }

    public interface IHasGetLookupInformation
    {
        ILookupInformation GetLookupInformation();
    }

    public interface IHasLookupInformation
    {
        LookupInformation LookupInformation { get; set; }
    }

    public interface IHasLookupInformation201606
    {
        LookupInformation201606 LookupInformation { get; set; }
    }

    /// <summary>
    /// A key of the external file and the fields whose values start the search.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class KeyAssignment
    {
        [DataMember]
        public string KeyName { get; set; }

        [DataMember]
        public IEnumerable<FieldData> StartValueFields { get; set; }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class LookupInformation : ILookupInformation
    {
        [DataMember]
        public string UsedDatamodelFileName { get; set; }

        [DataMember]
        public string ExternalDataFileName { get; set; }

        [DataMember]
        public string ReturnField { get; set; }

        [DataMember]
        public IEnumerable<KeyAssignment> KeyAssignments { get; set; }
    }

    /// <summary>
    /// Adds the fields a lookup may filter on.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2016/06")]
    public class LookupInformation201606 : ILookupInformation, IHasFieldFilter
    {
        [DataMember]
        public string UsedDatamodelFileName { get; set; }

        [DataMember]
        public string ExternalDataFileName { get; set; }

        [DataMember]
        public string ReturnField { get; set; }

        [DataMember]
        public IEnumerable<KeyAssignment> KeyAssignments { get; set; }

        [DataMember]
        public IEnumerable<string> FieldFilter { get; set; }
    }
}
