/*
 * Language button on BindableButton5 that implements ILanguageButton5, serializes a
 * LanguageReference2 and reports its kind through ControlKind4.
 */
using System.Runtime.Serialization;

using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    #region Class LanguageButton5
    [DataContract(Namespace = Constants.NAMESPACE_DATA_ENTRY_2014_06)]
    public class LanguageButton5
        : BindableButton5, ILanguageButton5
    {
        /// <summary>
        /// The kind comes from ControlKind4 even though the base is BindableButton5. The getter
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
