using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

    /// <summary>
    /// Shares the N201403 namespace with LookupTextBox4 but derives from InputControl5.
    /// </summary>
    [DataContract(Namespace = DataEntryXml.N201403)]
    public class LookupTextBox5 : InputControl5, ILookupTextBoxExplicit, IHasWatermark, IHasMaximumResultCount, IHasShowHeaders
    {
        public override ControlKind4 Kind
        {
            get { return ControlKind4.LookupTextBox; }
        }

        [DataMember]
        public string Watermark { get; set; }

        [DataMember]
        public FontInfo WatermarkFont { get; set; }

        /// <summary>
        /// Upper bound on lookup results shown; this class applies no range check.
        /// </summary>
        [DataMember]
        public int MaximumResultCount { get; set; }

        [DataMember]
        public bool ShowHeaders { get; set; }
    }
}
