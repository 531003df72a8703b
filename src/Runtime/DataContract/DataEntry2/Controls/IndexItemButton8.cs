/*
 * Data contract for an index item button in the 2015/06 namespace, on BindableButton8. It hides
 * Reference with a SectionReference2 through `new`, so code that holds the object as
 * BindableButton8 reaches the base Reference instead.
 */
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using System.Runtime.Serialization;
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// <see cref="IIndexItemButtonExplicit"/>
    /// </summary>
    [DataContract(Namespace = "http://www.surveyforms.example/dataentry/2015/06")]
    public class IndexItemButton8 : BindableButton8, IIndexItemButton5, IIndexItemButtonExplicit
    {
        #region IIndexItemButton8
        /// <see cref="IBaseControl.Kind"/>
        public override ControlKind8 Kind
        {
            // Kind comes from ControlKind8 and is fixed to IndexItemButton, with no setter.
            get { return ControlKind8.IndexItemButton; }
        }
        /// <see cref="IBindableButton5.Reference"/>
        [DataMember]
        public new SectionReference2 Reference { get; set; }
        #endregion IIndexItemButton8
    }
}
