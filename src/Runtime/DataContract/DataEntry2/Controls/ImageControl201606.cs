/*
 * Serializable description of an image control for the 2016/06 data-entry contract, built on
 * UriControl201606 and adding an image source, opacity, stretch mode and pixel size. None of the
 * added values are checked here, so a PixelWidth of 0 or an Opacity above 1 is stored as given.
 */
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using System.Runtime.Serialization;
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// Serialized members are matched by this namespace, so changing it stops data written under
    /// the old namespace from reading back into this type.
    /// </summary>
    [DataContract(Namespace = "http://www.surveyforms.example/dataentry/2016/06")]
    public class ImageControl201606 : UriControl201606, IImageControl, IUriControl, IHasBackgroundDefined, IHasGetOnClick, IHasURI, IHasSource, IHasOpacity, IHasStretch, IHasPixelDimensions
    {
        #region IImageControl
        /// <summary>
        /// The setter discards its value, so a deserialized Kind still reads ImageControl.
        /// </summary>
        [DataMember]
        public override ControlKind201606 Kind
        { get { return ControlKind201606.ImageControl; } set { } }
        [DataMember]
        public string Source { get; set; }
        [DataMember]
        public double Opacity { get; set; }
        [DataMember]
        public Stretch Stretch { get; set; }
        #endregion IImageControl
        #region IHasPixelDimensions
        /// <summary>
        /// An unset PixelHeight or PixelWidth stays at the int default of 0.
        /// </summary>
        [DataMember]
        public int PixelHeight { get; set; }
        [DataMember]
        public int PixelWidth { get; set; }
        #endregion IHasPixelDimensions
    }
}
