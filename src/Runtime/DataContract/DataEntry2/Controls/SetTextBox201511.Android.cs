using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// The namespace ties this class to one stored schema generation; changing it would stop
    /// layouts saved in that format from loading.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2015/11")]
    public class SetTextBox201511 : BorderInputControl201511, ISetTextBoxExplicit, ISetTextBox
    {
        /// <summary>
        /// Fixed per type and not serialized, so the kind always follows from the class rather than
        /// from stored data.
        /// </summary>
        public override ControlKind201511 Kind { get { return ControlKind201511.SetTextBox; } }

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
