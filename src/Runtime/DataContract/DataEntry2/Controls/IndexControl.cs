using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using System.Runtime.Serialization;
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// <see cref="IIndexControlExplicit"/>
    /// </summary>
    [DataContract(Namespace = "http://www.surveyforms.example/dataentry/2013/09")]
    public class IndexControl : BaseControl2, IIndexControlExplicit, IHasFont, IHasRichTextItems
    {
        #region IIndexControl
        /// <summary>
        /// Font info related to the label.
        /// </summary>
        [DataMember]
        public FontInfo Font { get; set; }
        /// <summary>
        /// Text of the index. <b>Note</b>: IRichTextItem or Rich text items with system texts don't support all properties of focusable rich text items and
        /// dynamic control. Non system text items should be processed before sending dataentry object to the server.
        /// So that system texts can be substituted with actual text(s) from the language file. System text are specified in this way $SystemName.
        /// </summary>
        [DataMember]
        public RichTextItem[] RichTextItems { get; set; }
        /// <see cref="IBaseControl.Kind"/>
        public override ControlKind2 Kind
        {
            // Kind has no DataMember and no setter, so it is never written to the payload. The
            // type is fixed by the class itself.
            get { return ControlKind2.IndexControl; }
        }
        #endregion

        #region IIndexControlExplicit
        /// <summary>
        /// Returns the stored array itself, typed as the interface array through array covariance,
        /// so callers share it and get null when no items were set.
        /// </summary>
        public IRichTextItem[] GetRichTextItems() { return RichTextItems; }
        #endregion IIndexControlExplicit
    }
}
