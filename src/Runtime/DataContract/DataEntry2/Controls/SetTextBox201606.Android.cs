using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// Unlike earlier generations, this one does not implement the explicit interface and adds a
    /// watermark font name.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2016/06")]
    public class SetTextBox201606 : BorderInputControl201606, ISetTextBox, IHasWatermark, IHasWaterMarkFontName
    {
        /// <summary>
        /// Serialized so the kind appears in stored data, but the empty setter discards the read
        /// value, so the class always decides the kind.
        /// </summary>
        [DataMember]
        public override ControlKind201606 Kind { get { return ControlKind201606.SetTextBox; } set{} }

        /// <summary>
        /// Provides the watermark to display in control when it does not have focus and there is no value.
        /// </summary>
        [DataMember]
        public string Watermark { get; set; }

        /// <summary>
        /// Colour, size and style for the watermark; the font name is held separately in
        /// WatermarkFontName.
        /// </summary>
        [DataMember]
        public FontInfo WatermarkFont { get; set; }

        /// <summary>
        /// WatermarkFont name on resultLayout.
        /// </summary>
        [DataMember]
        public string WatermarkFontName { get; set; }
    }
}
