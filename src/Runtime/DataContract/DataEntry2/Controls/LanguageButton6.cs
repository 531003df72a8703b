/*
 * Language button on BindableButton6 that serializes a LanguageReference2 and reports its kind
 * through ControlKind4, under its own namespace constant.
 */
using System.Runtime.Serialization;

using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    #region Class LanguageButton6
    [DataContract(Namespace = Constants.NAMESPACE_DATA_ENTRY_2014_09)]
    public class LanguageButton6
        : BindableButton6, ILanguageButton5
    {
        /// <summary>
        /// The kind comes from ControlKind4 even though the base is BindableButton6. The getter
        /// always returns LanguageButton.
        /// </summary>
        public override ControlKind4 Kind
        {
            get { return ControlKind4.LanguageButton; }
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
