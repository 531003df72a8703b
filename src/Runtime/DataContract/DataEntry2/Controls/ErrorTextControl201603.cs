using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Rules;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.Resource;
using PritaNor.Blaise.Runtime.DataContract.Common.Instrument;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// Represents a <see cref="IBaseControl">control</see> that shows error text.
    /// </summary>
    /// <remarks>
    /// This control has been replaced by <see cref="ErrorTextControl201606"/>.
    /// </remarks>
    [DataContract(Namespace = NamespaceUri.Name201603)]
    public class ErrorTextControl201603: BaseControl201603, IErrorTextControlExplicit
    {
        /// <summary>
        /// Get or sets the <c>Text</c> property for this <see cref="IBaseControl">control</see>.
        /// </summary>
        [DataMember]
        public RichText201603 Text { get; set; }

        /// <summary>
        /// Get or sets the <c>HorizontalTextAlignment</c> property for this <see cref="IBaseControl">control</see>.
        /// </summary>
        [DataMember]
        public HorizontalAlignment HorizontalTextAlignment { get; set; }

        /// <summary>
        /// Get or sets the <c>VerticalTextAlignment</c> property for this <see cref="IBaseControl">control</see>.
        /// </summary>
        [DataMember]
        public VerticalAlignment VerticalTextAlignment { get; set; }

        /// <summary>
        /// Gets the <c>ControlKind</c> of this <see cref="IBaseControl">control</see>.
        /// </summary>
        /// <value>
        /// <c>ControlKind.ErrorText(201603)</c>.
        /// </value>
        public override ControlKind201603 Kind
        {
            // The kind is fixed by the type, so every instance of this class reports ErrorText
            // regardless of what was deserialized.
            get { return ControlKind201603.ErrorText; }
        }

        /// <summary>
        /// Gets the array of <c>ErrorKindFilter</c> for this <see cref="IBaseControl">control</see>.
        /// </summary>
        [DataMember]
        public ErrorKindFilter[] ErrorKindFilter { get; set; }


        /// <summary>
        /// Get or sets the <c>Reference</c> property for this <see cref="IBaseControl">control</see>.
        /// </summary>
        [DataMember]
        public DataValueReference Reference { get; set; }

        /// <summary>
        /// Get or sets the <c>Font</c> property for this <see cref="IBaseControl">control</see>.
        /// </summary>
        [DataMember]
        public FontInfo Font { get; set; }

        /// <summary>
        /// Get or sets the <c>AnswerInfoText</c> property for this <see cref="IBaseControl">control</see>.
        /// </summary>
        [DataMember]
        public string AnswerInfoText { get; set; }

        /// <summary>
        /// Get or sets the <c>RouteErrorText</c> property for this <see cref="IBaseControl">control</see>.
        /// </summary>
        [DataMember]
        public string RouteErrorText { get; set; }

        /// <summary>
        /// Returns the control's text.
        /// </summary>
        /// <returns><c>Text</c></returns>
        public IRichText GetText() { return Text; }

        /// <summary>
        /// Maximize the control.
        /// </summary>
        public override void Maximize()
        {
            // The base part is maximized first, then the text; a missing Text is skipped so a
            // control without text can still be maximized.
            base.Maximize();
            // Text is optional in the contract, so null is tolerated here rather than treated as
            // an error.
            if (Text != null) Text.Maximize();
        }
        #region IHasGetHorizontalTextAlignment

        /// <inheritDoc />
        public Layout.Types.HorizontalAlignment? GetHorizontalTextAlignment()
        {
            // The stored value is always returned, so this version never reports an undefined
            // horizontal alignment, unlike the newer version that reads it from a property style.
            return HorizontalTextAlignment;
        }

        /// <inheritDoc />
        public void SetHorizontalTextAlignment(Layout.Types.HorizontalAlignment value)
        {
            // The value is written straight to the serialized member, so it travels with the
            // control on the next serialization.
            HorizontalTextAlignment = value;
        }

        #endregion
        #region IHasGetDataValueReference

        /// <inheritDoc />
        public IDataValueReference GetDataValueReference()
        {
            // Returns the serialized reference as stored; callers get null when the control is
            // bound to no data value.
            return Reference;
        }

        #endregion
        #region IHasVerticalTextAlignment

        /// <inheritDoc />
        public bool VerticalTextAlignmentDefined(out Layout.Types.VerticalAlignment alignment)
        {
            // The enum member always holds some value, so the alignment is reported as defined
            // even when it was never set and only the default applies.
            alignment = VerticalTextAlignment;
            // Callers cannot tell a deliberate alignment from the default one in this version.
            return true;
        }

        #endregion
    }
}
