/*
 * Image control for the Blaise201406Css namespace that adds a serialized source string, opacity
 * and stretch mode to UriControl5.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using System.Runtime.Serialization;

    using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
    using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

    [DataContract(Namespace = Css.Blaise201406Css.BlaiseNamespace)]
    public class ImageControl5 : UriControl5, IImageControlExplicit, IHasSource, IHasOpacity, IHasStretch
    {
        /// <summary>
        /// Get-only and returns ControlKind4.ImageControl, the same kind enum as ImageControl4.
        /// </summary>
        public override ControlKind4 Kind
        {
            get
            {
                return ControlKind4.ImageControl;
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
