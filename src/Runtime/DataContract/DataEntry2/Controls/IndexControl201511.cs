using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using System.Runtime.Serialization;
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// <see cref="IIndexControlExplicit"/>
    /// </summary>
    [DataContract(Namespace = "http://www.surveyforms.example/dataentry/2015/11")]
    public class IndexControl201511 : BaseControl201511, IIndexControlExplicit, IHasFont, IHasGetRichTextItems, IHasScreenReaderTextItems, IHasGetToolTipItems, IHasHorizontalTextAlignment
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
        public RichTextItem201511[] RichTextItems { get; set; }
        /// <see cref="IBaseControl.Kind"/>
        public override ControlKind201511 Kind
        {
            // Uses ControlKind201511; the kind is computed, not serialized.
            get { return ControlKind201511.IndexControl; }
        }
        /// <see cref="IHasScreenReaderTextItems.ScreenReaderTextItems"/>
        [DataMember]
        public StringItem[] ScreenReaderTextItems { get; set; }
        /// <see cref="IHasToolTipItems.ToolTipItems"/>
        [DataMember]
        public RichTextItem201511[] ToolTipItems { get; set; }
        /// <see cref="IHasHorizontalTextAlignment.HorizontalTextAlignment"/>
        [DataMember]
        public HorizontalAlignment HorizontalTextAlignment { get; set; }
        #endregion

        #region IIndexControlExplicit
        /// <summary>
        /// Returns the live RichTextItem201511[] arrays through array covariance, or null when they
        /// are absent.
        /// </summary>
        public IRichTextItem[] GetRichTextItems() { return RichTextItems; }
        public IRichTextItem[] GetToolTipItems() { return ToolTipItems; }
        #endregion IIndexControlExplicit

        #region Explicit Implementations
        /// <see cref="BaseControl201511.Maximize"/>
        public override void Maximize()
        {
            // The base state is maximized before the nested items.
            base.Maximize();
            // Skips a null collection; element nulls are not checked.
            if (RichTextItems != null) foreach (var item in RichTextItems) item.Maximize();
            // Tooltip items are maximized the same way as the label items.
            if (ToolTipItems != null) foreach (var item in ToolTipItems) item.Maximize();
        }
        #region IHasGetHorizontalTextAlignment Members
        /// <summary>
        /// Never null; an unset field yields the default HorizontalAlignment value.
        /// </summary>
        public HorizontalAlignment? GetHorizontalTextAlignment() { return HorizontalTextAlignment; }
        public void SetHorizontalTextAlignment(HorizontalAlignment value) { HorizontalTextAlignment = value; }
        #endregion IHasGetHorizontalTextAlignment Members
        #endregion Explicit Implementations
    }
}
