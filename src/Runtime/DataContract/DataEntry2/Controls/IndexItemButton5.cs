/*
 * Data contract for an index item button in the 2014/06 namespace, on BindableButton5. It hides
 * Reference with a SectionReference2 through `new`, so code that holds the object as
 * BindableButton5 reaches the base Reference instead.
 */
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using System.Runtime.Serialization;
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// <see cref="IIndexItemButtonExplicit"/>
    /// </summary>
    [DataContract(Namespace = "http://www.surveyforms.example/dataentry/2014/06")]
    public class IndexItemButton5 : BindableButton5, IIndexItemButton5, IIndexItemButtonExplicit
    {
        #region IIndexItemButton5
        /// <see cref="IBaseControl.Kind"/>
        public override ControlKind4 Kind
        {
            // Kind comes from ControlKind4, not a newer enum, and is fixed to IndexItemButton.
            get { return ControlKind4.IndexItemButton; }
        }
        /// <see cref="IBindableButton4.Reference"/>
        [DataMember]
        public new SectionReference2 Reference { get; set; }

        #endregion IIndexItemButton5
    }
}
