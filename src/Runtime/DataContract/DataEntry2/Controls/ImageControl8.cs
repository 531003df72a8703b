/*
 * Image control for the Blaise201506Css namespace, reporting ControlKind8.ImageControl. It adds a
 * source string, opacity, stretch mode and pixel height and width to UriControl8, all serialized.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using System.Runtime.Serialization;

    using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
    using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

    [DataContract(Namespace = Css.Blaise201506Css.BlaiseNamespace)]
    public class ImageControl8 : UriControl8, IImageControlExplicit, IHasSource, IHasOpacity, IHasStretch, IHasPixelDimensions
    {
        public override ControlKind8 Kind
        {
            get
            {
                return ControlKind8.ImageControl;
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
