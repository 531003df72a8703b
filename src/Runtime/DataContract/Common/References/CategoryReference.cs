/*
 * Data contract that points at one category of a field by its field name plus an integer code.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.References
{
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class CategoryReference : ObjectReference
    {
        /// <summary>
        /// Fixed at Category and not a data member, so it is not written out.
        /// </summary>
        public override ObjectKind Kind
        {
            get { return ObjectKind.Category; }
        }

        [DataMember]
        public string FieldName { get; set; }
        [DataMember]
        public int Code { get; set; }
    }
}
