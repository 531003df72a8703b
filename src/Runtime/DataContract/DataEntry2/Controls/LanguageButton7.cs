/*
 * Language button on BindableButton7 that serializes a LanguageReference2 and reports the
 * ControlKind5 LanguageButton value under its own namespace constant.
 */
using System.Runtime.Serialization;

using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    #region Class LanguageButton7
    [DataContract(Namespace = Constants.NAMESPACE_DATA_ENTRY_2014_12)]
    public class LanguageButton7
        : BindableButton7, ILanguageButton5
    {
        /// <summary>
        /// The kind comes from ControlKind5 here. Only the getter is overridden, so reading Kind
        /// always gives LanguageButton.
        /// </summary>
        public override ControlKind5 Kind
        {
            get { return ControlKind5.LanguageButton; }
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
