/*
 * Number slider contract in the DataEntryXml.N201309 namespace with a fixed, read-only Kind and
 * nothing else of its own.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    [DataContract(Namespace=DataEntryXml.N201309)]
    public class NumberSlider : InputControl2
    {
        public override ControlKind2 Kind
        {
            get { return ControlKind2.NumberSlider; }
        }
    }
}
