using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>
    /// Scaling, resource set and style settings of one layout set.
    /// </summary>
    public class LayoutSettings
    {
        /// <summary>
        /// The information (available information on clients screen) used for scaling. 
        /// </summary>
        public ScaleInfo ScaleInfo { get; set; }

        /// <summary>
        /// Name of resource set. This name can be used in expressions to control what texts are shown.
        /// When empty, the root resource set (name specified in the configuration file) will be used.
        /// </summary>
        [XmlAttribute]
        public string ResourceSetName { get; set; }

        /// <summary>
        /// Name of the layout style. This can be empty - if the layout does not have a style name, may be applicable for any
        /// layout style.
        /// </summary>
        [XmlAttribute]
        public string StyleName
        {
            get;
            set;
        }
    }
}
