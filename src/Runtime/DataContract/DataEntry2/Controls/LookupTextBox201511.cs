/*
 * Lookup text box contract in the DataEntryXml.N201511 namespace, built on the bordered input
 * control. It serializes watermark text and font, a result limit and a header switch, and its Kind
 * is fixed by the type.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
    using PritaNor.Blaise.Runtime.DataContract.DataEntry;
    using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

    [DataContract(Namespace = DataEntryXml.N201511)]
    public class LookupTextBox201511 : BorderInputControl201511, ILookupTextBoxExplicit, IHasWatermark, IHasMaximumResultCount, IHasShowHeaders
    {
        public override ControlKind201511 Kind
        {
            get { return ControlKind201511.LookupTextBox; }
        }

        [DataMember]
        public string Watermark { get; set; }

        [DataMember]
        public FontInfo WatermarkFont { get; set; }

        /// <summary>
        /// A plain int with no range check here, so 0 or negative values pass through unchanged.
        /// </summary>
        [DataMember]
        public int MaximumResultCount { get; set; }

        /// <summary>
        /// Defaults to false when not set.
        /// </summary>
        [DataMember]
        public bool ShowHeaders { get; set; }
    }
}
