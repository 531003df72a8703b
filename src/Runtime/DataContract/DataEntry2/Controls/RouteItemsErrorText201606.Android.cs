using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.Instrument;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using ErrorElement = PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;
using BaseEngineCommon = PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Resource;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// RouteItemsErrorText control for Release 3.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2016/06")]
    [KnownType(typeof(GroupErrorText201606))]
    [KnownType(typeof(PageErrorText201606))]    
    public abstract class RouteItemsErrorText201606 : BaseControl201606, IRouteItemsErrorText, IHasFontName
    {
        /// <summary>
        /// Provides the text markup to use for the control.
        /// </summary>
        [DataMember]
        public RichText201606 Text { get; set; }

        /// <summary>
        /// Provides the error kind filter for the error 
        /// </summary>
        [DataMember]
        public ErrorElement.ErrorKindFilter[] ErrorKindFilter { get; set; }

        /// <summary>
        /// Provides the font colour, size and style for text displayed in the control
        /// </summary>       
        [DataMember]
        public FontInfo Font { get; set; }

        /// <summary>
        /// Provides the name of the font for text displayed in the control
        /// </summary>       
        [DataMember]
        public string FontName { get; set; }
        
        /// <summary>
        /// Provides the Error Description of the ErrorText to be displayed
        /// </summary>   
        [DataMember]
        public string RouteErrorText { get; set; }

        /// <summary>
        /// Provides the ability to inlcude group errors in the result, should be set during initialisation based on control namespace.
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

            // Text may be null when the stored layout left it out, so GetText can still return
            // null after this call.
            if (Text != null)
                Text.Maximize();
        }
        /// <summary>
        /// In this schema the alignment is held as a computable property, not as a member; null
        /// means the property is missing or holds a value of another type.
        /// </summary>
        public HorizontalAlignment? GetHorizontalTextAlignment()
        {
            var horizontalAlignment = GetProperty("HorizontalTextAlignment");
            if (horizontalAlignment != null)
            {
                // A property with a non-matching value type is treated as undefined instead of
                // throwing.
                var typedValue = horizontalAlignment.Value as HorizontalAlignmentPropertyValue201606;
                if (typedValue != null)
                    return typedValue.Value;
            }
            return null;
        }

        /// <summary>
        /// Returns false, with the enum default in the out value, when the property is missing or
        /// its value is not a vertical alignment value.
        /// </summary>
        public bool VerticalTextAlignmentDefined(out VerticalAlignment alignment)
        {
            var verticalAlignment = GetProperty("VerticalTextAlignment");
            if (verticalAlignment != null)
            {
                var typedValue = verticalAlignment.Value as VerticalAlignmentPropertyValue201606;
                if (typedValue != null)
                {
                    alignment = typedValue.Value;
                    return true;
                }
            }

            // An out parameter must be assigned on every path, so the default is written even
            // though callers should ignore it.
            alignment = default(VerticalAlignment);
            return false;
        }
    }
}
