using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using System.Runtime.Serialization;
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// <see cref="IIndexControlExplicit"/>
    /// </summary>
    [DataContract(Namespace = "http://www.surveyforms.example/dataentry/2015/06")]
    public class IndexControl8 : BaseControl8, IIndexControlExplicit, IHasFont, IHasGetRichTextItems, IHasScreenReaderTextItems, IHasGetToolTipItems, IHasHorizontalTextAlignment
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
        public RichTextItem8[] RichTextItems { get; set; }
        /// <see cref="IBaseControl.Kind"/>
        public override ControlKind8 Kind
        {
            // Kind switches to ControlKind8 in this version; it is computed and not serialized.
            get { return ControlKind8.IndexControl; }
        }
        /// <see cref="IHasScreenReaderTextItems.ScreenReaderTextItems"/>
        [DataMember]
        public StringItem[] ScreenReaderTextItems { get; set; }
        /// <see cref="IHasToolTipItems.ToolTipItems"/>
        [DataMember]
        public RichTextItem8[] ToolTipItems { get; set; }
        /// <see cref="IHasHorizontalTextAlignment.HorizontalTextAlignment"/>
        [DataMember]
        public HorizontalAlignment HorizontalTextAlignment { get; set; }
        #endregion

        #region IIndexControlExplicit
        /// <summary>
        /// Returns the stored RichTextItem8[] arrays directly through covariance, or null when they
        /// are absent.
        /// </summary>
        public IRichTextItem[] GetRichTextItems() { return RichTextItems; }
        public IRichTextItem[] GetToolTipItems() { return ToolTipItems; }
        #endregion IIndexControlExplicit

        #region Explicit Implementations
        /// <see cref="BaseControl8.Maximize"/>
        public override void Maximize()
        {
            // Base maximize runs first, then each text collection is expanded.
            base.Maximize();
            // Guards only against a null array; a null element would throw inside the loop.
            if (RichTextItems != null) foreach (var item in RichTextItems) item.Maximize();
            // Tooltip items are maximized the same way so both collections stay consistent.
            if (ToolTipItems != null) foreach (var item in ToolTipItems) item.Maximize();
        }
        #region IHasGetHorizontalTextAlignment Members
        /// <summary>
        /// Always returns a value, because the backing property is non-nullable.
        /// </summary>
        public HorizontalAlignment? GetHorizontalTextAlignment() { return HorizontalTextAlignment; }
        public void SetHorizontalTextAlignment(HorizontalAlignment value) { HorizontalTextAlignment = value; }
        #endregion IHasGetHorizontalTextAlignment Members
        #endregion Explicit Implementations
    }
}
