/*
 * Lookup text box contract in the DataEntryXml.N201606 namespace that implements ILookupTextBox.
 * It serializes watermark text, font and font name, a result limit and a header flag; Kind is a
 * DataMember with an empty setter.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

    [DataContract(Namespace = DataEntryXml.N201606)]
    public class LookupTextBox201606 : BorderInputControl201606, ILookupTextBox, IHasWatermark, IHasWaterMarkFontName, IHasMaximumResultCount, IHasShowHeaders
    {
        [DataMember]
        public override ControlKind201606 Kind
        {
            get { return ControlKind201606.LookupTextBox; }
            // The setter does nothing, so a deserialized value never changes Kind.
            set { }
        }

        [DataMember]
        public string Watermark { get; set; }

        [DataMember]
        public FontInfo WatermarkFont { get; set; }

        [DataMember]
        public int MaximumResultCount { get; set; }

        [DataMember]
        public bool ShowHeaders { get; set; }

        /// <summary>
        /// The font by name, stored alongside WatermarkFont instead of replacing it.
        /// </summary>
        [DataMember]
        public string WatermarkFontName { get; set; }
    }
}
