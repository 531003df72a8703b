/*
 * Lookup text box contract in the DataEntryXml.N201309 namespace that adds serialized watermark
 * text and font to InputControl2.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

    [DataContract(Namespace = DataEntryXml.N201309)]
    public class LookupTextBox : InputControl2, ILookupTextBoxExplicit, IHasWatermark
    {
        /// <summary>
        /// Get-only, so it always returns LookupTextBox and no setter is needed for
        /// deserialization.
        /// </summary>
        public override ControlKind2 Kind
        {
            get { return ControlKind2.LookupTextBox; }
        }

        [DataMember]
        public string Watermark { get; set; }

        [DataMember]
        public FontInfo WatermarkFont { get; set; }
    }
}
