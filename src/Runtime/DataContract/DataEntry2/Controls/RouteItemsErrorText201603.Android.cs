using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.Instrument;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using BaseEngineCommon = PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using ErrorElement = PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// Error text control specifically used for the routeItems feature
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2016/03")]
    [KnownType(typeof(GroupErrorText201603))]
    [KnownType(typeof(PageErrorText201603))]    
    public abstract class RouteItemsErrorText201603 : BaseControl201603, IRouteItemsErrorTextExplicit
    {
        /// <summary>
        /// Provides the text markup to use in the text control
        /// </summary>
        [DataMember]
        public RichText201603 Text { get; set; }

        /// <summary>
        /// Provides the horizontal alignment for the text displayed in the control.
        /// </summary>
        [DataMember]
        public HorizontalAlignment HorizontalTextAlignment { get; set; }

        /// <summary>
        /// Provides the vertical alignment for the text displayed in the control.
        /// </summary>
        [DataMember]
        public VerticalAlignment VerticalTextAlignment { get; set; }

        /// <summary>
        /// Provides the error kind filter for the error 
        /// </summary>
        [DataMember]
        public ErrorKindFilter[] ErrorKindFilter { get; set; }

        /// <summary>
        /// Provides the font colour, size and style for text displayed in the control
        /// </summary>       
        [DataMember]
        public FontInfo Font { get; set; }

        /// <summary>
        /// Provides the Error Description of the ErrorText to be displayed
        /// </summary>   
        [DataMember]
        public string RouteErrorText { get; set; }

        /// <summary>
        /// Provides the ability to inlcude group errors in the result
        /// </summary>   
        [DataMember]
        public bool IncludeGroupErrors { get; set; }

        /// <summary>
        /// Gets the rich text object defined for this label based on event / definition
        /// </summary>
        public IRichText GetText()
        {
            return Text;
        }

        /// <summary>
        /// Ensure class fields are not null and use defaults where not set.
        /// </summary>
        public override void Maximize()
        {
            // The base class runs first so its own defaults are in place before the nested text is
            // expanded.
            base.Maximize();

            // Text may be null when the stored layout left it out; it is skipped rather than given
            // a default, so GetText can still return null.
            if (Text != null)
                Text.Maximize();
        }
        /// <summary>
        /// Always returns a value, because in this schema the alignment is a plain enum member;
        /// callers written for later schemas must still accept null.
        /// </summary>
        public HorizontalAlignment? GetHorizontalTextAlignment()
        {
            return HorizontalTextAlignment;
        }

        public void SetHorizontalTextAlignment(HorizontalAlignment value)
        {
            HorizontalTextAlignment = value;
        }

        /// <summary>
        /// Always reports the alignment as defined, so an unset member reads as the enum's default
        /// value rather than as absent.
        /// </summary>
        public bool VerticalTextAlignmentDefined(out VerticalAlignment alignment)
        {
            alignment = VerticalTextAlignment;
            return true;
        }
    }
}
