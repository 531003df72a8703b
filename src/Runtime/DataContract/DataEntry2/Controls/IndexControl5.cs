using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using System.Runtime.Serialization;
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// <see cref="IIndexControlExplicit"/>
    /// </summary>
    [DataContract(Namespace = "http://www.surveyforms.example/dataentry/2014/06")]
    public class IndexControl5 : BaseControl5, IIndexControlExplicit, IHasFont, IHasGetRichTextItems, IHasScreenReaderTextItems, IHasGetToolTipItems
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
        public RichTextItem5[] RichTextItems { get; set; }
        /// <see cref="IBaseControl.Kind"/>
        public override ControlKind4 Kind
        {
            // This version still reports ControlKind4 even though it has its own base class and
            // item types.
            get { return ControlKind4.IndexControl; }
        }
        /// <see cref="IHasScreenReaderTextItems.ScreenReaderTextItems"/>
        [DataMember]
        public StringItem[] ScreenReaderTextItems { get; set; }
        /// <see cref="IHasToolTipItems.ToolTipItems"/>
        [DataMember]
        public RichTextItem5[] ToolTipItems { get; set; }
        #endregion

        #region IIndexControlExplicit
        /// <summary>
        /// Returns RichTextItem5[] through array covariance. Callers must not store other
        /// IRichTextItem implementations in the array.
        /// </summary>
        public IRichTextItem[] GetRichTextItems() { return RichTextItems; }
        /// <summary>
        /// Null when no tooltips were sent; callers must check before enumerating.
        /// </summary>
        public IRichTextItem[] GetToolTipItems() { return ToolTipItems; }
        #endregion IIndexControlExplicit
    }
}
