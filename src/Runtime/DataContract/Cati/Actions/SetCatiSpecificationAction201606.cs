/*
 * Carries a CatiSpecification201606 together with a Changes string under the 201606 namespace. The
 * getters expose them through ISetCatiSpecificationAction and IHasGetChanges, and SetSpecification
 * writes the same Specification property that is serialized.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    [DataContract(Namespace = DataContractNamespaces.Cati201606)]
    public class SetCatiSpecificationAction201606 : VoidResponseAction201606, ISetCatiSpecificationAction, IHasGetChanges
    {
        #region Overrides of VoidResponseAction

        public override VoidResponseActionKind Kind
        {
            get { return VoidResponseActionKind.SetCatiSpecification; }
        }

        #endregion

        #region Implementation of ISetCatiSpecificationAction

        /// <summary>
        /// Declared with the concrete class, so the serializer learns the type from the
        /// declaration, and this class lists no KnownType.
        /// </summary>
        [DataMember]
        public CatiSpecification201606 Specification { get; set; }

        public ICatiSpecification GetSpecification()
        {
            return Specification;
        }

        /// <summary>
        /// GetChanges returns this string untouched; its content is not parsed or checked here.
        /// </summary>
        [DataMember]
        public string Changes { get; set; }
        
        public string GetChanges()
        {
            return Changes;
        }

        /// <summary>
        /// As in the older versions, an argument of another ICatiSpecification type, or null,
        /// leaves Specification null.
        /// </summary>
        public void SetSpecification(ICatiSpecification catiSpecification)
        {
            Specification = catiSpecification as CatiSpecification201606;
        }

        #endregion
    }
}
