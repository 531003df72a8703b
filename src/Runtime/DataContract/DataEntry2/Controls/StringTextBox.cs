namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using System.Runtime.Serialization;
    using PritaNor.Blaise.Runtime.DataContract.DataEntry;

    /// <summary>
    /// Full StringTextBox control, with all text type, display and other related properties
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2013/03")]
    public class StringTextBox : InputControl, IStringTextBoxExplicit
    {
        /// <summary>
        /// Gets controlKind.
        /// </summary>
        [DataMember]
        public override ControlKind Kind
        {
            // The kind is fixed by the class, so the stored value never changes what this returns.
            get { return ControlKind.StringTextBox; }
            set
            {
                // An empty setter lets the DataMember be read back in while keeping the kind fixed
                // for this type.
                ;
            }
        }
    }
}
