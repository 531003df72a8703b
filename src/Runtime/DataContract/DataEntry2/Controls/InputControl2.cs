/*
 * Abstract base for input controls in the 2013/09 data-entry contract, on BaseControl2. It carries
 * the bound field reference, a keyed set of system texts and font info, all serialized. Subclasses
 * pass the field reference to callers through GetDataValueReference.
 */
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using System.Collections.Generic;
using System.Runtime.Serialization;
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// <see cref="IInputControlExplicit"/>
    /// </summary>
    [DataContract(Namespace = "http://www.surveyforms.example/dataentry/2013/09")]
    public abstract class InputControl2 : BaseControl2, IInputControlExplicit, IHasFont, IHasGetDataValueReference, IHasFieldReference
    {
        #region IInputControl
        /// <see cref="IHasFieldReference.Reference"/>
        [DataMember]
        public FieldReference Reference { get; set; }
        /// <summary>
        /// A dictionary of strings associated with the control by key.
        /// </summary>
        [DataMember]
        public Dictionary<string, string> SystemTexts { get; set; }
        /// <see cref="IHasFont.Font"/>
        [DataMember]
        public FontInfo Font { get; set; }
        #endregion IInputControl
        #region IInputControl Members
        /// <summary>
        /// Returns the Reference instance itself typed as IDataValueReference, so the caller gets
        /// null when Reference is unset and sees the same object otherwise.
        /// </summary>
        public IDataValueReference GetDataValueReference() { return Reference; }
        #endregion IInputControl Members
    }
}
