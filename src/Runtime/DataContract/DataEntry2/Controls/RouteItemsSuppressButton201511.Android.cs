using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.Common.Instrument;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using BaseEngineCommon = PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using Layout = PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// The namespace identifies this schema generation, so stored layouts written with it still
    /// deserialize; the group and page subtypes must stay listed as known types.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2015/11")]
    [KnownType(typeof(GroupSuppressButton201511))]
    [KnownType(typeof(PageSuppressButton201511))]
    public abstract class RouteItemsSuppressButton201511 : BindableButton201511, IRouteItemsSuppressButtonExplicit
    {
        /// <summary>
        /// Provides the name of the page or group to suppress from result
        /// </summary>
        [DataMember]
        public string CheckName { get; set; }

        /// <summary>
        /// Provides the ability to inlcude group errors within the current routeStep, should be set during initialisation
        /// based on control namespace.
        /// </summary>   
        [DataMember]
        public bool IncludeGroupErrors { get; set; }
    }
}
