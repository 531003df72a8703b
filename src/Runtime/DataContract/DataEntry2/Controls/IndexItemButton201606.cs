using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using System.Runtime.Serialization;
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// <see cref="IIndexItemButton"/>
    /// </summary>
    [DataContract(Namespace = "http://www.surveyforms.example/dataentry/2016/06")]
    public class IndexItemButton201606 : BindableButton201606, IIndexItemButton
    {
        #region IIndexItemButton201606
        /// <see cref="IBaseControl.Kind"/>
        [DataMember]
        public override ControlKind201606 Kind
        { get { return ControlKind201606.IndexItemButton; } set { } }
        /// <see cref="IBindableButton5.Reference"/>
        [DataMember]
        public new SectionReference2 Reference { get; set; }
        #endregion IIndexItemButton201606
    }
}
