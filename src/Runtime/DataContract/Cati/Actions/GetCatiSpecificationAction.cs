/*
 * Two concrete specification requests, unversioned and version 3. Each adds nothing to its base
 * but a Kind of GetCatiSpecification. Each is listed as a KnownType on its own base, which lets it
 * pass where the base is declared.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

    using System.Runtime.Serialization;

    [DataContract(Namespace = Constants.CatiNamespace)]
    public class GetCatiSpecificationAction : CatiSpecificationResponseAction
    {
        public override CatiSpecificationActionKind Kind
        {
            get
            {
                return CatiSpecificationActionKind.GetCatiSpecification;
            }
        }
    }

    /// <summary>
    /// Mirrors the class above in the version-3 namespace. It returns the same kind, so only the
    /// namespace tells the two apart on the wire.
    /// </summary>
    [DataContract(Namespace = Constants.CatiNamespaceVersion3)]
    public class GetCatiSpecificationAction201603 : CatiSpecificationResponseAction201603
    {
        public override CatiSpecificationActionKind Kind
        {
            get
            {
                return CatiSpecificationActionKind.GetCatiSpecification;
            }
        }
    }
}
