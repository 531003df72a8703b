/*
 * Void-response action under the 201606 namespace that carries a SetTimeZoneSettings payload and
 * reports its Kind as SetTimeZoneSettings.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    [DataContract(Namespace = DataContractNamespaces.Cati201606)]
    public class SetCatiSpecificationTimeZoneSettingsAction : VoidResponseAction201606
    {
        #region Overrides of VoidResponseAction

        public override VoidResponseActionKind Kind
        {
            get { return VoidResponseActionKind.SetTimeZoneSettings; }
        }

        #endregion

        /// <summary>
        /// No default is assigned, so TimeZoneSettings is null when the sender omits it.
        /// </summary>
        [DataMember]
        public SetTimeZoneSettings TimeZoneSettings { get; set; }
    }
}
