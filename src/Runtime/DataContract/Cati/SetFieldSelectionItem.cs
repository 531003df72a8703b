namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Runtime.Serialization;
    using PritaNor.Blaise.Security.Shared;

    /// <summary>
    /// Contains all the data needed to set an <see cref="PritaNor.Blaise.Runtime.BusinessObject.Cati.Engine.FieldSelection.SelectItem"/> object.
    /// </summary>
    [DataContract(Namespace = "http://www.cati-suite.example/cati/2016/06")]
    [ObjectAuthorize(ActionPrefix = "CATI.setfieldselection")]
    public class SetFieldSelectionItem
    {
        /// <summary>
        /// Whether this label array value is allowed to be edited in the more dialog.
        /// </summary>
        [DataMember]
        public bool? EditAllowed { get; set; }

        /// <summary>
        /// Whether this label array value is allowed to edited in the more dialog depending on the interviewer
        /// from which the value for this label array value can be accepted.
        /// </summary>
        [DataMember]
        public bool? EditPossible { get; set; }

        /// <summary>
        /// The name of this label array value.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// The display function used for fields of type <see cref="C:IntType"/> in the datamodel. The display function determines
        /// how to display values or labels in the labelfield array to the interviewer.
        /// </summary>
        [DataMember]
        public string Function { get; set; }

        /// <summary>
        /// Whether to show this field in the more dialog as an additional field.
        /// </summary>
        [DataMember]
        public bool? ShowInMore { get; set; }

        /// <summary>
        /// Whether to show this field in the data viewer.
        /// </summary>
        [DataMember]
        public bool? ShowInViewer { get; set; }

        /// <summary>
        /// Whether to write this field to the call history.
        /// </summary>
        [DataMember]
        public bool? WriteToHist { get; set; }

        /// <summary>
        /// The field type.
        /// </summary>
        [DataMember]
        public int? FieldType { get; set; }
    }
}
