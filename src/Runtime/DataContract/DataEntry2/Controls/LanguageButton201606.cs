/*
 * Language-button contract in the DataEntryXml.N201606 namespace that extends the bindable button
 * with a serialized language reference.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using PritaNor.Blaise.Runtime.DataContract.DataEntry;

    [DataContract(Namespace = DataEntryXml.N201606)]
    public class LanguageButton201606 : BindableButton201606, ILanguageButton
    {
        [DataMember]
        public override ControlKind201606 Kind
        {
            get
            {
                return ControlKind201606.LanguageButton;
            }

            // The empty setter lets the serializer assign Kind on read, while the getter still
            // always returns LanguageButton.
            set
            {
            }
        }

        [DataMember]
        public LanguageReference2 Reference { get; set; }
    }
}
