/*
 * Wire form of one field-selection entry, the read-side counterpart of SetFieldSelectionItem.
 * Every member here is a plain value rather than nullable, so a member absent from a payload
 * deserializes as false, 0 or null.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://www.cati-suite.example/cati/2015/11")]
    public class FieldSelectionItem
    {
        [DataMember] public bool EditAllowed { get; set; }

        [DataMember] public bool EditPossible { get; set; }

        [DataMember] public string Name { get; set; }

        [DataMember] public string Function { get; set; }

        [DataMember] public bool ShowInMore { get; set; }

        [DataMember] public bool ShowInViewer { get; set; }

        [DataMember] public bool WriteToHist { get; set; }

        [DataMember] public int FieldType { get; set; }
    }
}
