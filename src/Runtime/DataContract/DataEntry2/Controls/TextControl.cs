using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// Control that displays a single block of text with styled content.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2013/03")]
    public class TextControl : BaseControl, ITextControlExplicit, IHasRichText
    {
        #region Implementation of ITextControlExplicit

        /// <summary>
        /// RichText document displayed by the control.
        /// </summary>
        [DataMember]
        public RichText Text { get; set; }

        /// <summary>
        /// Horizontal alignment of the text in this text control.
        /// </summary>
        [DataMember]
        public HorizontalAlignment? HorizontalTextAlignment { get; set; }

        /// <summary>
        /// Control kind.
        /// </summary>
        [DataMember]
        public override ControlKind Kind
        {
            // The kind is fixed by the class, and the empty setter exists only so the serializer
            // can write and read this member; incoming values are ignored.
            get => ControlKind.Text;
            // Dropping the setter would stop this member from being read back during
            // deserialization.
            set { }
        }
        #endregion

        #region Implementation of IHasGetHorizontalTextAlignment

        /// <inheritdoc/>
        public HorizontalAlignment? GetHorizontalTextAlignment() => HorizontalTextAlignment;

        /// <inheritdoc/>
        public void SetHorizontalTextAlignment(HorizontalAlignment value) => HorizontalTextAlignment = value;

        #endregion

        #region Implementation of IHasGetText

        /// <inheritdoc/>
        public IRichText GetText() => Text;
        #endregion
    }
}
