/*
 * Lookup text box contract in the DataEntryXml.N201412 namespace, built on BorderInputControl7. It
 * adds watermark text and font, a result limit and a header flag.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

    [DataContract(Namespace = DataEntryXml.N201412)]
    public class LookupTextBox7 : BorderInputControl7, ILookupTextBoxExplicit, IHasWatermark, IHasMaximumResultCount, IHasShowHeaders
    {
        /// <summary>
        /// Kind comes from ControlKind5, and this read-only override carries no DataMember.
        /// </summary>
        public override ControlKind5 Kind
        {
            get { return ControlKind5.LookupTextBox; }
        }

        [DataMember]
        public string Watermark { get; set; }

        [DataMember]
        public FontInfo WatermarkFont { get; set; }

        [DataMember]
        public int MaximumResultCount { get; set; }

        [DataMember]
        public bool ShowHeaders { get; set; }
    }
}
