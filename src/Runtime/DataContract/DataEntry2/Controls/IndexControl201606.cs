using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using System.Runtime.Serialization;
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// <see cref="IIndexControl"/>
    /// </summary>
    [DataContract(Namespace = "http://www.surveyforms.example/dataentry/2016/06")]
    public class IndexControl201606 : BaseControl201606, IIndexControl, IHasFont, IHasGetRichTextItems, IHasScreenReaderTextItems, IHasGetToolTipItems, IHasTabIndex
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
        public RichTextItem201606[] RichTextItems { get; set; }
        /// <see cref="IBaseControl.Kind"/>
        [DataMember]
        public override ControlKind201606 Kind
        { get { return ControlKind201606.IndexControl; } set { } }
        /// <see cref="IHasScreenReaderTextItems.ScreenReaderTextItems"/>
        [DataMember]
        public StringItem[] ScreenReaderTextItems { get; set; }
        /// <see cref="IHasToolTipItems.ToolTipItems"/>
        [DataMember]
        public RichTextItem201606[] ToolTipItems { get; set; }
        /// <see cref="IHasTabIndex.TabIndex"/>
        [DataMember]
        public int TabIndex { get; set; }
        #endregion

        #region IHasGetRichTextItems
        /// <summary>
        /// Returns the stored arrays through array covariance, with no copy and null when unset.
        /// </summary>
        public IRichTextItem[] GetRichTextItems() { return RichTextItems; }
        public IRichTextItem[] GetToolTipItems() { return ToolTipItems; }
        #endregion IHasGetRichTextItems

        #region Explicit Implementations
        /// <see cref="BaseControl201606.Maximize"/>
        public override void Maximize()
        {
            // Base maximize runs first, then both text collections. This version drops horizontal
            // alignment and adds TabIndex.
            base.Maximize();
            // Null arrays are skipped; a null element would still throw.
            if (RichTextItems != null) foreach (var item in RichTextItems) item.Maximize();
            // Tooltip items are maximized the same way.
            if (ToolTipItems != null) foreach (var item in ToolTipItems) item.Maximize();
        }
        #endregion Explicit Implementations
    }
}
