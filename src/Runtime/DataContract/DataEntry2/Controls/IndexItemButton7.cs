/*
 * Data contract for an index item button in the 2014/12 namespace, on BindableButton7. It hides
 * Reference with a SectionReference2 through `new`, so code that holds the object as
 * BindableButton7 reaches the base Reference instead.
 */
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using System.Runtime.Serialization;
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// <see cref="IIndexItemButtonExplicit"/>
    /// </summary>
    [DataContract(Namespace = "http://www.surveyforms.example/dataentry/2014/12")]
    public class IndexItemButton7 : BindableButton7, IIndexItemButton5, IIndexItemButtonExplicit
    {
        #region IIndexItemButton7
        /// <see cref="IBaseControl.Kind"/>
        public override ControlKind5 Kind
        {
            // Kind comes from ControlKind5 and is fixed to IndexItemButton, with no setter.
            get { return ControlKind5.IndexItemButton; }
        }
        /// <see cref="IBindableButton5.Reference"/>
        [DataMember]
        public new SectionReference2 Reference { get; set; }
        #endregion IIndexItemButton7
    }
}
