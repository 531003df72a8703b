using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// The namespace identifies this schema generation; only the group and page subtypes listed
    /// below can be deserialized through this base.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2015/06")]
    [KnownType(typeof(GroupSuppressButton8))]
    [KnownType(typeof(PageSuppressButton8))]
    public abstract class RouteItemsSuppressButton8 : BindableButton8, IRouteItemsSuppressButtonExplicit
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
