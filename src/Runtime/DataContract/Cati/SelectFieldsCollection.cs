/*
 * Read-side data contract for a selection query: flags for when it applies, a free
 * SelectExpression, and its SelectField entries, mirroring SetSelectFieldsSettings without
 * nullable members.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://www.cati-suite.example/cati/2015/11")]
    public class SelectFieldsCollection
    {
        [DataMember] public bool Active { get; set; }

        [DataMember] public bool ApplyAfterDial { get; set; }

        [DataMember] public bool ApplyDuringAutoGet { get; set; }

        [DataMember] public bool ApplyDuringGet { get; set; }

        [DataMember] public string SelectExpression { get; set; }

        /// <summary>
        /// No constructor initializes this list, so it is null when a payload omits it.
        /// </summary>
        [DataMember] public List<SelectField> Fields { get; set; }
    }
}
