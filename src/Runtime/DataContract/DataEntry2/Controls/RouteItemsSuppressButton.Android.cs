using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.Common.Instrument;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;

using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

using Layout = PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using BaseEngineCommon = PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// The data contract namespace fixes the serialized schema; the KnownType list lets a stored
    /// group or page button be read back as its concrete type.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/12")]
    [KnownType(typeof(GroupSuppressButton))]
    [KnownType(typeof(PageSuppressButton))]
    public abstract class RouteItemsSuppressButton : BindableButton7, IRouteItemsSuppressButtonExplicit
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
