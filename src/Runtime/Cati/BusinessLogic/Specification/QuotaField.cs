/*
 * Plain data for one quota field: its name and its number of labels.
 */
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification
{
    #region Using Directives

    using System.Xml.Serialization;

    #endregion
    public class QuotaField
    {
        public string Name { get; set; }
        
        public int NrOfLabels { get; set; }
    }
}
