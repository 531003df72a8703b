/*
 * Image control for the Blaise201603Css namespace with ControlKind201603. It adds a source string,
 * opacity, stretch mode and pixel height and width to UriControl201603, all serialized.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;


namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    [DataContract(Namespace = Css.Blaise201603Css.BlaiseNamespace)]
    public class ImageControl201603 : UriControl201603, IImageControlExplicit, IHasSource, IHasOpacity, IHasStretch, IHasPixelDimensions
    {
        public override ControlKind201603 Kind
        {
            get
            {
                return ControlKind201603.ImageControl;
            }
        }

        [DataMember]
        public string Source { get; set; }
        [DataMember]
        public double Opacity { get; set; }
        [DataMember]
        public Stretch Stretch { get; set; }
        /// <summary>
        /// The pixel sizes are plain ints with no checks here, so zero or negative values pass
        /// through as stored.
        /// </summary>
        [DataMember]
        public int PixelHeight { get; set; }
        [DataMember]
        public int PixelWidth { get; set; }
    }
}
