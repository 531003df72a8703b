/*
 * Number slider contract in the DataEntryXml.N201312 namespace that adds only a fixed, read-only
 * Kind to InputControl3.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    [DataContract(Namespace = DataEntryXml.N201312)]
    public class NumberSlider3 : InputControl3
    {
        public override ControlKind3 Kind
        {
            get { return ControlKind3.NumberSlider; }
        }
    }
}
