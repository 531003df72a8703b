using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// Control that displays a single block of text with styled content.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2013/09")]
    public class TextControl2 : BaseControl2, ITextControl4, IHasRichText2, IHasScreenReaderText
    {
        #region Implementation of ITextControlExplicit

        /// <summary>
        /// RichText document displayed by the control.
        /// </summary>
        [DataMember]
        public RichText2 Text { get; set; }

        /// <summary>
        /// Horizontal alignment of the text in this text control.
        /// </summary>
        [DataMember]
        public HorizontalAlignment? HorizontalTextAlignment { get; set; }

        /// <summary>
        /// Control kind.
        /// </summary>
        public override ControlKind2 Kind => ControlKind2.Text;

        #endregion

        /// <summary>
        /// Sets a human readable value that can be used to verbally convey the meaning and purpose of the instance.
        /// </summary>
        [DataMember]
        public string ScreenReaderText { get; set; }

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
