/*
 * Data contract that refers to a special answer of a field, given by the field name and the answer
 * as a string.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.References
{
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class SpecialAnswerReference : ObjectReference
    {
        /// <summary>
        /// Fixed and not serialized; only the two string members travel.
        /// </summary>
        public override ObjectKind Kind
        {
            get { return ObjectKind.SpecialAnswer; }
        }

        [DataMember]
        public string FieldName { get; set; }
        [DataMember]
        public string SpecialAnswer { get; set; }
    }
}
