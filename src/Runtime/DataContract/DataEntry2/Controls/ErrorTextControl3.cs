/*
 * Defines a serializable error-text control. It holds rich text, an optional horizontal alignment,
 * a non-nullable vertical alignment, error-kind filters, a field reference, a font, two plain
 * strings and a screen-reader string. The getters return the stored properties unchanged. The
 * horizontal getter can yield null, while the vertical check always reports a value.
 */
using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// The contract namespace identifies this type to the serializer, so changing it breaks the
    /// match with data serialized under it.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2013/12")]
    public class ErrorTextControl3 : BaseControl3, IErrorTextControlExplicit, IErrorTextControl, IErrorControl, IBaseControl, IHasBackgroundDefined, IHasGetText, IHasGetDataValueReference, IHasFont, IHasGetHorizontalTextAlignment, IErrorControlExplicit, IBaseControlExplicit, IHasGetBackground, IHasHorizontalTextAlignmentBase, IHasRichText3, IHasScreenReaderText, IHasVerticalTextAlignment, IHasVerticalTextAlignmentDefined, IHasNullableHorizontalTextAlignment, IHasBaseFieldReference
    {
        #region IHasRichText Members

        [DataMember]
        public RichText3 Text { get; set; }

        #endregion IHasRichText Members

        #region IHasNullableHorizontalTextAlignment Members

        [DataMember]
        public HorizontalAlignment? HorizontalTextAlignment { get; set; }

        #endregion IHasNullableHorizontalTextAlignment Members

        #region IVerticalTextAlignment Members

        [DataMember]
        public VerticalAlignment VerticalTextAlignment { get; set; }

        #endregion IVerticalTextAlignment Members

        #region IErrorControl Members

        /// <summary>
        /// This property is getter-only and cannot be overwritten, so it always reports
        /// ControlKind3.ErrorText.
        /// </summary>
        public override ControlKind3 Kind
        {
            get { return ControlKind3.ErrorText; }
        }

        /// <summary>
        /// The type name is fully qualified because the bare name ErrorKindFilter would resolve to
        /// this property within the class.
        /// </summary>
        [DataMember]
        public PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement.ErrorKindFilter[] ErrorKindFilter { get; set; }

        #endregion IErrorControl Members

        #region IHasBaseFieldReference Members

        [DataMember]
        public BaseFieldReference Reference { get; set; }

        #endregion IHasBaseFieldReference Members

        #region IHasFont Members

        [DataMember]
        public FontInfo Font { get; set; }

        #endregion IHasFont Members

        #region IErrorTextControl Members

        [DataMember]
        public string AnswerInfoText { get; set; }

        [DataMember]
        public string RouteErrorText { get; set; }

        #endregion IErrorTextControl Members

        #region IHasScreenReaderText Members

        [DataMember]
        public string ScreenReaderText { get; set; }

        #endregion IHasScreenReaderText Members

        #region Implementation of IHasBaseFieldReference

        public IRichText GetText()
        {
            return Text;
        }

        /// <summary>
        /// Null means no horizontal alignment has been set or deserialized. After
        /// SetHorizontalTextAlignment, the result is the value passed there.
        /// </summary>
        public HorizontalAlignment? GetHorizontalTextAlignment()
        {
            return HorizontalTextAlignment;
        }

        /// <summary>
        /// Задает горизонтальное выравнивание текста.
        /// </summary>
        public void SetHorizontalTextAlignment(HorizontalAlignment value)
        {
            HorizontalTextAlignment = value;
        }

        /// <summary>
        /// Returns Reference typed as IDataValueReference, or null when no field reference is set.
        /// </summary>
        public IDataValueReference GetDataValueReference()
        {
            return Reference;
        }

        #endregion Implementation of IHasBaseFieldReference

        #region IVerticalTextAlignment Members

        /// <summary>
        /// Always returns true because VerticalTextAlignment has no unset state. A never-assigned
        /// value comes out as default(VerticalAlignment).
        /// </summary>
        public bool VerticalTextAlignmentDefined(out VerticalAlignment alignment)
        {
            alignment = VerticalTextAlignment;
            return true;
        }

        #endregion IVerticalTextAlignment Members
    }
}
