using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using System.Runtime.Serialization;
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// <see cref="IIndexControlExplicit"/>
    /// </summary>
    [DataContract(Namespace = "http://www.surveyforms.example/dataentry/2013/12")]
    public class IndexControl3 : BaseControl3, IIndexControlExplicit, IHasFont, IHasRichTextItems3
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
        public RichTextItem3[] RichTextItems { get; set; }
        /// <see cref="IBaseControl.Kind"/>
        public override ControlKind3 Kind
        {
            // Kind is not serialized; the IndexControl kind comes from the class, so the contract
            // namespace alone must identify this version.
            get { return ControlKind3.IndexControl; }
        }
        #endregion

        #region IIndexControlExplicit
        /// <summary>
        /// Exposes RichTextItem3[] as IRichTextItem[] through array covariance. Writing a different
        /// IRichTextItem type into the returned array throws ArrayTypeMismatchException.
        /// </summary>
        public IRichTextItem[] GetRichTextItems() { return RichTextItems; }
        #endregion IIndexControlExplicit
    }
}
