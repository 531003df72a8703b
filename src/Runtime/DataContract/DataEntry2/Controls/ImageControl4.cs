/*
 * Image control for the Blaise201403Css namespace that adds a serialized source string, opacity
 * and stretch mode to UriControl4.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using System.Runtime.Serialization;

    using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
    using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

    [DataContract(Namespace = Css.Blaise201403Css.BlaiseNamespace)]
    public class ImageControl4 : UriControl4, IImageControlExplicit, IHasSource, IHasOpacity, IHasStretch
    {
        /// <summary>
        /// Get-only here and always ControlKind4.ImageControl.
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
