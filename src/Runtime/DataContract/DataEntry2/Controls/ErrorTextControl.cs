/*
 * Defines a serializable error-text control. Its data members hold rich text, an optional
 * horizontal alignment, error-kind filters, a field reference, a font and two plain strings. Each
 * interface getter hands back the matching stored property unchanged, so the object keeps no state
 * beyond those members. Kind is fixed at ErrorText whatever is assigned to it.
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
    /// The contract namespace is part of the serialized identity of this type, so changing it stops
    /// existing serialized instances from matching on deserialization.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2013/03")]
    public class ErrorTextControl : BaseControl, IErrorTextControlExplicit, IErrorTextControl, IErrorControl, IBaseControl, IHasBackgroundDefined, IHasGetText, IHasGetDataValueReference, IHasFont, IHasGetHorizontalTextAlignment, IErrorControlExplicit, IBaseControlExplicit, IHasGetBackground, IHasHorizontalTextAlignmentBase, IHasRichText, IHasNullableHorizontalTextAlignment, IHasBaseFieldReference
    {
        #region IHasRichText Members

        [DataMember]
        public RichText Text { get; set; }

        #endregion IHasRichText Members

        #region IHasNullableHorizontalTextAlignment Members

        [DataMember]
        public HorizontalAlignment? HorizontalTextAlignment { get; set; }

        #endregion IHasNullableHorizontalTextAlignment Members

        #region IErrorControl Members

        /// <summary>
        /// DataContractSerializer needs a setter on a data member. The empty setter lets Kind be
        /// written out, while any value read back is thrown away and the getter keeps returning
        /// ErrorText.
        /// </summary>
        [DataMember]
        public override ControlKind Kind
        {
            get { return ControlKind.ErrorText; }
            set { }
        }

        /// <summary>
        /// The type name is fully qualified because, inside this class, the bare name
        /// ErrorKindFilter resolves to this property rather than to the type.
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

        #region Implementation of IHasBaseFieldReference

        public IRichText GetText()
        {
            return Text;
        }

        /// <summary>
        /// Returns null until an alignment is set or deserialized. After
        /// SetHorizontalTextAlignment, it returns the value passed there.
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

        public IDataValueReference GetDataValueReference()
        {
            return Reference;
        }

        #endregion Implementation of IHasBaseFieldReference
    }
}
