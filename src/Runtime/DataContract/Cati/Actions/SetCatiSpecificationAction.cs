/*
 * Carries a whole CATI specification as a void-response action in the base Cati namespace.
 * GetSpecification and SetSpecification read and write the same Specification property that the
 * serializer fills.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    [DataContract(Namespace = DataContractNamespaces.Cati)]
    [KnownType(typeof(CatiSpecification))]
    public class SetCatiSpecificationAction : VoidResponseAction, ISetCatiSpecificationAction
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
        /// The as-cast stores null for a null argument or any implementation other than
        /// CatiSpecification, instead of throwing.
        /// </summary>
        public void SetSpecification(ICatiSpecification catiSpecification)
        {
            Specification = catiSpecification as CatiSpecification;
        }
    }
}
