using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// The namespace ties this class to one stored schema generation; changing it would stop older
    /// layouts from loading.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2013/09")]
    public class SetTextBox : InputControl2, ISetTextBoxExplicit, ISetTextBox
    {
        /// <summary>
        /// Fixed per type and not serialized, so the kind always follows from the class rather than
        /// from stored data.
        /// </summary>
        public override ControlKind2 Kind { get { return ControlKind2.SetTextBox; } }

        /// <summary>
        /// Provides the watermark to display in control when it does not have focus and there is no value.
        /// </summary>
        [DataMember]
        public string Watermark { get; set; }

        /// <summary>
        /// Font used for the watermark text; may be null when the layout does not set one.
        /// </summary>
        [DataMember]
        public FontInfo WatermarkFont { get; set; }
    }
}
