using System.Runtime.Serialization;
using BaseEngineCommon = PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using Expressions = PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using Instrument = PritaNor.Blaise.Runtime.DataContract.Common.Instrument;
using LayoutFormatInfo = PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using TextMarkup = PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using Layout = PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// RouteItemsSuppressButton control for Release 3.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2016/06")]
    [KnownType(typeof(GroupSuppressButton201606))]
    [KnownType(typeof(PageSuppressButton201606))]    
    public abstract class RouteItemsSuppressButton201606 : BindableButton201606, IRouteItemsSuppressButton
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
