/*
 * Number slider contract in the DataEntryXml.N201403 namespace that adds only a fixed, read-only
 * Kind to InputControl4.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    [DataContract(Namespace = DataEntryXml.N201403)]
    public class NumberSlider4 : InputControl4
    {
        public override ControlKind4 Kind
        {
            get { return ControlKind4.NumberSlider; }
        }
    }
}
