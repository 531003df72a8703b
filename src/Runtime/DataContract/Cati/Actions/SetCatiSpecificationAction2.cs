/*
 * Carries a CATI specification as a void-response action based on VoidResponseAction2 under the
 * 201603 namespace. The setter and getter share the serialized Specification property.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    [DataContract(Namespace = DataContractNamespaces.Cati201603)]
    [KnownType(typeof(CatiSpecification201603))]
    public class SetCatiSpecificationAction2 : VoidResponseAction2, ISetCatiSpecificationAction
    {
        #region Overrides of VoidResponseAction

        public override VoidResponseActionKind Kind
        {
            get { return VoidResponseActionKind.SetCatiSpecification; }
        }

        #endregion

        [DataMember]
        public ICatiSpecification Specification { get; set; }

        public ICatiSpecification GetSpecification()
        {
            return Specification;
        }

        /// <summary>
        /// The as-cast keeps only CatiSpecification201603 instances; any other implementation, or
        /// null, leaves Specification null without an exception.
        /// </summary>
        public void SetSpecification(ICatiSpecification catiSpecification)
        {
            Specification = catiSpecification as CatiSpecification201603;
        }
    }
}
