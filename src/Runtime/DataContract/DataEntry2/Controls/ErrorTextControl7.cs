/*
 * Defines a serializable error-text control that stores rich text, horizontal and vertical
 * alignments, error-kind filters, a field reference, a font and two plain strings. Interface
 * getters return the properties directly. Both alignments are non-nullable, so the horizontal
 * getter always carries a value and the vertical check always succeeds. Maximize applies the
 * base-class step first and then forwards the call to Text when Text exists.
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
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/12")]
    public class ErrorTextControl7 : BaseControl7, IErrorTextControlExplicit, IErrorTextControl, IErrorControl, IBaseControl, IHasBackgroundDefined, IHasGetText, IHasGetDataValueReference, IHasFont, IHasGetHorizontalTextAlignment, IErrorControlExplicit, IBaseControlExplicit, IHasGetBackground, IHasHorizontalTextAlignmentBase, IHasVerticalTextAlignment, IHasVerticalTextAlignmentDefined, IHasHorizontalTextAlignment, IHasBaseFieldReference
    {
        #region IHasRichText Members

        [DataMember]
        public RichText7 Text { get; set; }

        #endregion IHasRichText Members

        #region IHasHorizontalTextAlignment Members

        [DataMember]
        public HorizontalAlignment HorizontalTextAlignment { get; set; }

        #endregion IHasHorizontalTextAlignment Members

        #region IVerticalTextAlignment Members

        [DataMember]
        public VerticalAlignment VerticalTextAlignment { get; set; }

        #endregion IVerticalTextAlignment Members

        #region IErrorControl Members

        /// <summary>
        /// This property is getter-only and cannot be overwritten, so it always reports
        /// ControlKind5.ErrorText.
        /// </summary>
        public override ControlKind5 Kind
        {
            get { return ControlKind5.ErrorText; }
        }

        /// <summary>
        /// The type name is fully qualified because the bare name ErrorKindFilter would mean this
        /// property within the class.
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

        #endregion Implementation of IHasBaseFieldReference

        #region IHasTextMarkup Members

        /// <summary>
        /// Base state is handled before the text. The null check covers a control without Text,
        /// such as one deserialized with that member missing, where the call would otherwise throw
        /// a NullReferenceException.
        /// </summary>
        public override void Maximize()
        {
            base.Maximize();

            if (null != Text)
                Text.Maximize();
        }

        #endregion IHasTextMarkup Members

        #region Implementation of IHasGetHorizontalTextAlignment

        /// <summary>
        /// HorizontalTextAlignment is non-nullable, so the wrapped result always has a value. An
        /// alignment never set comes back as the enum's default value.
        /// </summary>
        public HorizontalAlignment? GetHorizontalTextAlignment()
        {
            return HorizontalTextAlignment;
        }

        public void SetHorizontalTextAlignment(HorizontalAlignment value)
        {
            HorizontalTextAlignment = value;
        }

        #endregion Implementation of IHasGetHorizontalTextAlignment

        #region Implementation of IHasBaseFieldReference

        public IDataValueReference GetDataValueReference()
        {
            return Reference;
        }

        #endregion Implementation of IHasBaseFieldReference

        #region IVerticalTextAlignment Members

        /// <summary>
        /// Always returns true because the stored alignment has no unset state. A never-assigned
        /// value yields default(VerticalAlignment).
        /// </summary>
        public bool VerticalTextAlignmentDefined(out VerticalAlignment alignment)
        {
            alignment = VerticalTextAlignment;
            return true;
        }

        #endregion IVerticalTextAlignment Members
    }
}
