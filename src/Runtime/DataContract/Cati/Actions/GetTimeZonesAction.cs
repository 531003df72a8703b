/*
 * Version-3 request answered with a string response. It carries one time-zone data string and has
 * a fixed GetTimeZones kind.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

    using System.Runtime.Serialization;

    [DataContract(Namespace = Constants.CatiNamespaceVersion3)]
    public class GetTimeZonesAction : StringResponseAction
    {
        /// <summary>
        /// This is null when absent from the message.
        /// </summary>
        [DataMember]
        public string TimeZoneData { get; set; }

        public override StringResponseActionKind Kind
        {
            get
            {
                return StringResponseActionKind.GetTimeZones;
            }
        }
    }
}
