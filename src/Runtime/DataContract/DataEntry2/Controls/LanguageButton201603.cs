/*
 * Language button on BindableButton201603 that serializes a LanguageReference2 and reports the
 * ControlKind201603 LanguageButton value under its own namespace constant.
 */
using System.Runtime.Serialization;

using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    #region Class LanguageButton201603
    [DataContract(Namespace = Constants.NAMESPACE_DATA_ENTRY_2016_03)]
    public class LanguageButton201603
        : BindableButton201603, ILanguageButton5
    {
        /// <summary>
        /// Only the getter is overridden, so reading Kind always gives LanguageButton for this
        /// class.
        /// </summary>
        public override ControlKind201603 Kind
        {
            get { return ControlKind201603.LanguageButton; }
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
