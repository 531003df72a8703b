/*
 * Lookup input control contract in the DataEntryXml.N201303 namespace, with a serialized Kind
 * fixed at LookupControl.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    [DataContract(Namespace = DataEntryXml.N201303)]
    public class LookupControl : InputControl, ILookupControlExplicit
    {
        [DataMember]
        public override ControlKind Kind
        {
            get
            {
                return ControlKind.LookupControl;
            }

            // Incoming values are dropped, so deserialization cannot change Kind.
            set
            {
            }
        }
    }
}
