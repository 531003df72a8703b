/*
 * Data contract for an index item button in the 2014/03 namespace, on BindableButton4. It hides
 * Reference with a SectionReference2 through `new`, so code that holds the object as
 * BindableButton4 reaches the base Reference instead.
 */
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using System.Runtime.Serialization;
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// <see cref="IIndexItemButtonExplicit"/>
    /// </summary>
    [DataContract(Namespace = "http://www.surveyforms.example/dataentry/2014/03")]
    public class IndexItemButton4 : BindableButton4, IIndexItemButton4, IIndexItemButtonExplicit
    {
        #region IIndexItemButton4
        /// <see cref="IBaseControl.Kind"/>
        public override ControlKind4 Kind
        {
            // With no setter here, every instance reports IndexItemButton from ControlKind4.
            get { return ControlKind4.IndexItemButton; }
        }
        /// <see cref="IBindableButton4.Reference"/>
        [DataMember]
        public new SectionReference2 Reference { get; set; }
        #endregion IIndexItemButton4
    }
}
