using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using System.Runtime.Serialization;
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// <see cref="IIndexControlExplicit"/>
    /// </summary>
    [DataContract(Namespace = "http://www.surveyforms.example/dataentry/2014/12")]
    public class IndexControl7 : BaseControl7, IIndexControlExplicit, IHasFont, IHasGetRichTextItems, IHasScreenReaderTextItems, IHasGetToolTipItems, IHasHorizontalTextAlignment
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
        public RichTextItem7[] RichTextItems { get; set; }
        /// <see cref="IBaseControl.Kind"/>
        public override ControlKind5 Kind
        {
            // First index version on ControlKind5, the version that also adds horizontal text
            // alignment.
            get { return ControlKind5.IndexControl; }
        }
        /// <see cref="IHasScreenReaderTextItems.ScreenReaderTextItems"/>
        [DataMember]
        public StringItem[] ScreenReaderTextItems { get; set; }
        /// <see cref="IHasToolTipItems.ToolTipItems"/>
        [DataMember]
        public RichTextItem7[] ToolTipItems { get; set; }
        /// <see cref="IHasHorizontalTextAlignment.HorizontalTextAlignment"/>
        [DataMember]
        public HorizontalAlignment HorizontalTextAlignment { get; set; }
        #endregion

        #region IIndexControlExplicit
        /// <summary>
        /// Both getters return the stored arrays without copying; null means the member was
        /// missing.
        /// </summary>
        public IRichTextItem[] GetRichTextItems() { return RichTextItems; }
        public IRichTextItem[] GetToolTipItems() { return ToolTipItems; }
        #endregion IIndexControlExplicit

        #region Explicit Implementations
        /// <see cref="BaseControl7.Maximize"/>
        public override void Maximize()
        {
            // The base fields are maximized first, then the nested text items, so the whole
            // control is expanded in one call.
            base.Maximize();
            // Null arrays are skipped because absent collections deserialize as null. Null entries
            // inside an array are not guarded.
            if (RichTextItems != null) foreach (var item in RichTextItems) item.Maximize();
            // Tooltip items are maximized the same way as the label items so both collections end
            // up in the same state.
            if (ToolTipItems != null) foreach (var item in ToolTipItems) item.Maximize();
        }
        #region IHasGetHorizontalTextAlignment Members
        /// <summary>
        /// Wraps the non-nullable stored value, so this never returns null. An unset field reports
        /// the enum default.
        /// </summary>
        public HorizontalAlignment? GetHorizontalTextAlignment() { return HorizontalTextAlignment; }
        public void SetHorizontalTextAlignment(HorizontalAlignment value) { HorizontalTextAlignment = value; }
        #endregion IHasGetHorizontalTextAlignment Members
        #endregion Explicit Implementations
    }
}
