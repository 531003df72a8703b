using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using System.Runtime.Serialization;
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// <see cref="IIndexControlExplicit"/>
    /// </summary>
    [DataContract(Namespace = "http://www.surveyforms.example/dataentry/2014/03")]
    public class IndexControl4 : BaseControl4, IIndexControlExplicit, IHasFont, IHasRichTextItems4, IHasScreenReaderTextItems, IHasToolTipItems4
    {
        #region IIndexControl
        /// <summary>
        /// Font info related to the label.
        /// </summary>
        [DataMember]
        public FontInfo Font { get; set; }
        /// <see cref="IHasRichTextItems"/>
        /// <remarks>
        /// <b>Note</b>: IRichTextItem or Rich text items with system texts don't support all properties of focusable rich text items and
        /// dynamic control. Non system text items should be processed before sending dataentry object to the server.
        /// So that system texts can be substituted with actual text(s) from the language file. System text are specified in this way $SystemName.
        /// </remarks>
        [DataMember]
        public RichTextItem4[] RichTextItems { get; set; }
        /// <see cref="IBaseControl.Kind"/>
        public override ControlKind4 Kind
        {
            // Kind is computed and not serialized. This version uses ControlKind4, while the rich
            // text items stay version-specific.
            get { return ControlKind4.IndexControl; }
        }
        /// <see cref="IHasScreenReaderTextItems.ScreenReaderTextItems"/>
        [DataMember]
        public StringItem[] ScreenReaderTextItems { get; set; }
        /// <see cref="IHasToolTipItems.ToolTipItems"/>
        [DataMember]
        public RichTextItem4[] ToolTipItems { get; set; }
        #endregion

        #region IIndexControlExplicit
        /// <summary>
        /// Both getters return the live arrays, not copies, and return null when the member was
        /// absent from the payload.
        /// </summary>
        public IRichTextItem[] GetRichTextItems() { return RichTextItems; }
        /// <summary>
        /// ToolTipItems reuses the RichTextItem4 type, so tooltips and label text share the same
        /// item contract.
        /// </summary>
        public IRichTextItem[] GetToolTipItems() { return ToolTipItems; }
        #endregion IIndexControlExplicit
    }
}
