/*
 * Defines a serializable error-text control. Its data members hold rich text, an optional
 * horizontal alignment, error-kind filters, a field reference, a font, two plain strings and a
 * screen-reader string. The getter methods return the stored properties directly, typed as the
 * interfaces callers expect. Kind is computed rather than stored.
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
    /// match with instances already serialized under it.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2013/09")]
    public class ErrorTextControl2 : BaseControl2, IErrorTextControlExplicit, IErrorTextControl, IErrorControl, IBaseControl, IHasBackgroundDefined, IHasGetText, IHasGetDataValueReference, IHasFont, IHasGetHorizontalTextAlignment, IErrorControlExplicit, IBaseControlExplicit, IHasGetBackground, IHasHorizontalTextAlignmentBase, IHasRichText2, IHasScreenReaderText, IHasNullableHorizontalTextAlignment, IHasBaseFieldReference
    {
        #region IHasText Members

        [DataMember]
        public RichText2 Text { get; set; }

        #endregion IHasText Members

        #region IHasNullableHorizontalTextAlignment Members

        [DataMember]
        public HorizontalAlignment? HorizontalTextAlignment { get; set; }

        #endregion IHasNullableHorizontalTextAlignment Members

        #region IErrorControl Members

        /// <summary>
        /// This property is getter-only, so no stored value can change it, and it always reports
        /// ControlKind2.ErrorText.
        /// </summary>
        public override ControlKind2 Kind
        {
            get { return ControlKind2.ErrorText; }
        }

        /// <summary>
        /// The type name is fully qualified because, within this class, the bare name
        /// ErrorKindFilter means this property.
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

        /// <summary>
        /// Hands back the RichText2 instance itself, typed as IRichText, or null when Text is
        /// unset.
        /// </summary>
        public IRichText GetText()
        {
            return Text;
        }

        /// <summary>
        /// Yields null while no alignment has been set or deserialized. Once
        /// SetHorizontalTextAlignment has run, it yields that value.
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
    }
}
