/*
 * Image control for the Blaise201309Css namespace that adds a serialized source string, opacity
 * and stretch mode to UriControl2.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using System.Runtime.Serialization;

    using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
    using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

    [DataContract(Namespace = Css.Blaise201309Css.BlaiseNamespace)]
    public class ImageControl2 : UriControl2, IImageControlExplicit, IHasSource, IHasOpacity, IHasStretch
    {
        /// <summary>
        /// Get-only here and always ImageControl.
        /// </summary>
        public override ControlKind2 Kind
        {
            get
            {
                return ControlKind2.ImageControl;
            }
        }

        [DataMember]
        public string Source { get; set; }

        /// <summary>
        /// A plain double with no range check applied in this class.
        /// </summary>
        [DataMember]
        public double Opacity { get; set; }

        [DataMember]
        public Stretch Stretch { get; set; }
    }
}
