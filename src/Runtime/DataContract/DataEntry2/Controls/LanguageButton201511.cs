/*
 * Language button whose data contract adds a serialized LanguageReference2 to
 * BindableButton201511. It reports its kind as LanguageButton and has its own namespace constant.
 */
using System.Runtime.Serialization;

using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    #region Class LanguageButton201511
    [DataContract(Namespace = Constants.NAMESPACE_DATA_ENTRY_2015_11)]
    public class LanguageButton201511
        : BindableButton201511, ILanguageButton5
    {
        /// <summary>
        /// Only the getter is overridden, so reading Kind always gives LanguageButton, whatever
        /// else happens to the control.
        /// </summary>
        public override ControlKind201511 Kind
        {
            get { return ControlKind201511.LanguageButton; }
        }

        /// <summary>
        /// Gets or sets the language switch reference.
        /// </summary>
        #region IHasReference Members
        [DataMember]
        public LanguageReference2 Reference { get; set; }
        #endregion
    }
    #endregion
}
