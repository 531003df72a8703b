/*
 * Language button on BindableButton4 that implements ILanguageButtonExplicit, serializes a
 * LanguageReference2 and reports the ControlKind4 LanguageButton value.
 */
using System.Runtime.Serialization;

using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    #region Class LanguageButton4
    [DataContract(Namespace = Constants.NAMESPACE_DATA_ENTRY_2014_03)]
    public class LanguageButton4
        : BindableButton4, ILanguageButtonExplicit
    {
        /// <summary>
        /// Only the getter is overridden, so reading Kind always gives LanguageButton for this
        /// class.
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
