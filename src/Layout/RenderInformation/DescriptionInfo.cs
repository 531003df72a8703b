using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>
    /// Abstract base class for various descriptioninfo items of other information.
    /// </summary>
    public abstract class DescriptionInfo : BaseInfo
    {
        public string Description { get; set; }
        /// <summary>
        /// Text is just Description and stays null until a description is set.
        /// </summary>
        public string Text { get { return Description; } }
    }
}
