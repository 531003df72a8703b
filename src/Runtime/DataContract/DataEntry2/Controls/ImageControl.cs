/*
 * Image control for the Blaise201303Css namespace that takes everything from UriControl and only
 * pins its kind to ImageControl.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using System.Runtime.Serialization;

    using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

    [DataContract(Namespace = Css.Blaise201303Css.BlaiseNamespace)]
    public class ImageControl : UriControl, IImageControlExplicit
    {
        [DataMember]
        public override ControlKind Kind
        {
            get
            {
                return ControlKind.ImageControl;
            }

            // The empty setter keeps Kind serialized while discarding any value read back.
            set
            {
            }
        }
    }
}
