/*
 * Data contract for an index item button in the 2015/11 namespace. It inherits
 * BindableButton201511 and hides Reference with a SectionReference2 through `new`. Code that holds
 * the object as the base type therefore reaches the base Reference, not this one.
 */
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using System.Runtime.Serialization;
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// <see cref="IIndexItemButtonExplicit"/>
    /// </summary>
    [DataContract(Namespace = "http://www.surveyforms.example/dataentry/2015/11")]
    public class IndexItemButton201511 : BindableButton201511, IIndexItemButton5, IIndexItemButtonExplicit
    {
        #region IIndexItemButton201511
        /// <see cref="IBaseControl.Kind"/>
        public override ControlKind201511 Kind
        {
            // With no setter here, every instance reports IndexItemButton from ControlKind201511.
            get { return ControlKind201511.IndexItemButton; }
        }
        /// <see cref="IBindableButton5.Reference"/>
        [DataMember]
        public new SectionReference2 Reference { get; set; }
        #endregion IIndexItemButton201511
    }
}
