using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using System.Runtime.Serialization;
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// <see cref="IIndexControlExplicit"/>
    /// </summary>
    [DataContract(Namespace = "http://www.surveyforms.example/dataentry/2014/09")]
    public class IndexControl6 : BaseControl6, IIndexControlExplicit, IHasFont, IHasGetRichTextItems, IHasScreenReaderTextItems, IHasGetToolTipItems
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
        public RichTextItem6[] RichTextItems { get; set; }
        /// <see cref="IBaseControl.Kind"/>
        public override ControlKind4 Kind
        {
            // Still uses ControlKind4 like version 5; only the base class and the RichTextItem6
            // types differ.
            get { return ControlKind4.IndexControl; }
        }
        /// <see cref="IHasScreenReaderTextItems.ScreenReaderTextItems"/>
        [DataMember]
        public StringItem[] ScreenReaderTextItems { get; set; }
        /// <see cref="IHasToolTipItems.ToolTipItems"/>
        [DataMember]
        public RichTextItem6[] ToolTipItems { get; set; }
        #endregion

        #region IIndexControlExplicit
        /// <summary>
        /// Returns the live arrays, so edits through the interface change this control's serialized
        /// state.
        /// </summary>
        public IRichTextItem[] GetRichTextItems() { return RichTextItems; }
        public IRichTextItem[] GetToolTipItems() { return ToolTipItems; }
        #endregion IIndexControlExplicit
    }
}
