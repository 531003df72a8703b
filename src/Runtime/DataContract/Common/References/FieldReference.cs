/*
 * Data contract that refers to a single field by its name.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.References
{
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class FieldReference : ObjectReference
    {
        [DataMember]
        public string FieldName { get; set; }

        /// <summary>
        /// Kind is computed and not a data member, so only FieldName is serialized.
        /// </summary>
        public override ObjectKind Kind
        {
            get { return ObjectKind.Field; }
        }
    }
}
