/*
 * Image control for the Blaise201409Css namespace, reporting ControlKind4.ImageControl. It adds a
 * source string, opacity, stretch mode and pixel height and width to UriControl6, all serialized.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using System.Runtime.Serialization;

    using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
    using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

    [DataContract(Namespace = Css.Blaise201409Css.BlaiseNamespace)]
    public class ImageControl6 : UriControl6, IImageControlExplicit, IHasSource, IHasOpacity, IHasStretch, IHasPixelDimensions
    {
        public override ControlKind4 Kind
        {
            get
            {
                return ControlKind4.ImageControl;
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
