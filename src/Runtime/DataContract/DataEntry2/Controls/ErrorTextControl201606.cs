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
    /// Represents a <see cref="IBaseControl">control</see> containing a error text.
    /// </summary>
    [DataContract(Namespace = NamespaceUri.Name201606)]
    public class ErrorTextControl201606 : BaseControl201606, IErrorTextControl, IHasVerticalTextAlignmentDefined, IHasFontName
    {
        /// <summary>
        /// Get or sets the <c>Text</c> property for this <see cref="IBaseControl">control</see>.
        /// </summary>
        [DataMember]
        public RichText201606 Text { get; set; }

        ///<inheritdoc />
        [DataMember]
        public override ControlKind201606 Kind { get { return ControlKind201606.ErrorText; } set{} }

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
        /// Get or sets the <c>RouteErrorText</c> property for this 
        /// <see cref="IBaseControl">control</see>.
        /// </summary>
        [DataMember]
        public string RouteErrorText { get; set; }

        /// <summary>
        /// Get or sets the <c>FontName</c> property for this <see cref="IBaseControl">control</see>.
        /// </summary>
        [DataMember]
        public string FontName { get; set; }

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
            // The base part is maximized before the text, matching the order used by the earlier
            // version.
            base.Maximize();
            // Text is optional, so a control without text is maximized without touching it.
            if (Text != null) Text.Maximize();
        }

        #region IHasGetDataValueReference

        /// <inheritDoc />
        public DataContract.DataEntry.IDataValueReference GetDataValueReference()
        {
            // Returns the serialized reference unchanged, which is null when no data value is
            // bound.
            return Reference;
        }

        #endregion
        #region IHasGetHorizontalTextAlignment

        /// <inheritDoc />
        public Layout.Types.HorizontalAlignment? GetHorizontalTextAlignment()
        {
            // In this version alignment is no longer a plain member; it is looked up among the
            // control's property styles by its built-in name.
            PropertyStyle property = GetProperty(PritaNor.Blaise.Constants.ControlPropertyNames.HorizontalTextAlignmentName);
            if (property != null)
            {
                // A property of the right name but another value type is treated as if it were
                // absent.
                HorizontalAlignmentPropertyValue201606 value = property.Value as HorizontalAlignmentPropertyValue201606;
                if (value != null)
                {
                    return value.Value;
                }
            }
            // Null means no alignment was given, letting callers fall back to an inherited or
            // default value.
            return null;
        }

        #endregion
        #region IVerticalTextAlignment

        ///<inheritDoc />
        public bool VerticalTextAlignmentDefined(out Layout.Types.VerticalAlignment alignment)
        {
            // Vertical alignment is likewise read from the property styles rather than from a
            // stored member.
            PropertyStyle property = GetProperty(PritaNor.Blaise.Constants.ControlPropertyNames.VerticalTextAlignmentName);
            if (property != null)
            {
                // A value of an unexpected type falls through to the undefined result below.
                VerticalAlignmentPropertyValue201606 value = property.Value as VerticalAlignmentPropertyValue201606;
                if (value != null)
                {
                    alignment = value.Value;
                    return true;
                }
            }
            // The out parameter must be assigned on every path; Top is only a placeholder and the
            // false result tells callers to ignore it.
            alignment = VerticalAlignment.Top;
            return false;
        }

        #endregion
    }
}
