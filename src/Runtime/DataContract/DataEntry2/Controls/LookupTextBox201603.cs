/*
 * Lookup text box contract in the DataEntryXml.N201603 namespace, built on
 * BorderInputControl201603. It serializes watermark text and font, a result limit and a header
 * flag, and its Kind is read-only.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
    using PritaNor.Blaise.Runtime.DataContract.DataEntry;

    [DataContract(Namespace = DataEntryXml.N201603)]
    public class LookupTextBox201603 : BorderInputControl201603, ILookupTextBoxExplicit, IHasWatermark, IHasMaximumResultCount, IHasShowHeaders
    {
        public override ControlKind201603 Kind
        {
            get { return ControlKind201603.LookupTextBox; }
        }

        [DataMember]
        public string Watermark { get; set; }

        [DataMember]
        public FontInfo WatermarkFont { get; set; }

        /// <summary>
        /// A plain int with no range check in this class, so any value, including 0 or a negative
        /// one, is kept as given.
        /// </summary>
        [DataMember]
        public int MaximumResultCount { get; set; }

        [DataMember]
        public bool ShowHeaders { get; set; }
    }
}
