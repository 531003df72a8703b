/*
 * Language button on BindableButton8 that serializes a LanguageReference2 and reports the
 * ControlKind8 LanguageButton value under its own namespace constant.
 */
using System.Runtime.Serialization;

using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    #region Class LanguageButton8
    [DataContract(Namespace = Constants.NAMESPACE_DATA_ENTRY_2015_06)]
    public class LanguageButton8
        : BindableButton8, ILanguageButton5
    {
        /// <summary>
        /// The kind comes from ControlKind8. Only the getter is overridden, so reading Kind always
        /// gives LanguageButton.
        /// </summary>
        public override ControlKind8 Kind
        {
            get { return ControlKind8.LanguageButton; }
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
